/// <summary>
/// 角色动作
/// </summary>
public enum ActionType
{
    Null,
    Idle,
    Move,
    Attack,
    End,
}
