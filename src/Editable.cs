using UnityEngine;
/// <summary>
/// 编辑状态中可用
/// </summary>
public class  Editable:MonoBehaviour
{

	/// <summary>
	/// Empty hook for subclasses to override.
	/// </summary>
	protected virtual void Refresh()
	{
	}
}
