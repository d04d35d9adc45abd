/// <summary>
/// 扩展方法
/// </summary>
public static class ExtendClass
{
    /// <summary>
    /// 字符串是否为空
    /// </summary>
    public static bool IsNull(this string str)
    {
        return string.IsNullOrEmpty(str);
    }
}
