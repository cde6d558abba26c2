/// <summary>
/// 类操作
/// </summary>
public static class MyClass
{
    /// <summary>
    /// 类名
    /// </summary>
    public static string GetName<T>()
    {
        return typeof(T).Name;
    }
}
