/// <summary>
/// 内购类型
/// </summary>
public enum IAPTYPE
{
    None,
    /// <summary>
    /// Google Play 和 App Store (Unity IAP)
    /// </summary>
    GoogleAndIos,
    /// <summary>
    /// 中国区 爱贝
    /// </summary>
    AiBei
}
