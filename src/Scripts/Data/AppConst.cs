/// <summary>
/// 常量
/// </summary>
public static class AppConst
{
    /// <summary>
    /// 对话每个字的时间
    /// </summary>
    public const float ChatSpeed = 0.05f;
    /// <summary>
    /// 看一次广告奖励的提示数
    /// </summary>
    public const int AdReward = 1;

    /// <summary>
    /// As a const, this value is copied into each compiled caller, so callers need rebuilding after
    /// a change.
    /// </summary>
    public const string MoreGameUrl = "https://play.google.com/store/apps/developer?id=Norvario";
    /// <summary>
    /// The same const rule applies here, while AdUrls below is static readonly and is read at run
    /// time.
    /// </summary>
    public const string LikeUrl = "https://play.google.com/store/apps/details?id=com.norvario.beattheescape.ggplay";
    /// <summary>
    /// 自家推广的商店地址
    /// </summary>
    public static readonly string[] AdUrls = new string[]
    {
        "https://play.google.com/store/apps/details?id=com.norvario.room17.ggplay",
        "https://play.google.com/store/apps/details?id=com.norvario.room14.ggplay",
        "https://play.google.com/store/apps/details?id=com.norvario.room12.ggplay",
    };
}
