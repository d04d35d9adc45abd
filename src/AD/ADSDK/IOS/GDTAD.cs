using UnityEngine;

/// <summary>
/// Platform-neutral facade. Every call forwards to the Android bridge, which does nothing off
/// Android, so on iOS these calls have no effect and readiness checks return false.
/// </summary>
public class GDTAD
{
    public static void init(string APP_ID, string bannerAdId, string cubeAdId, string interestitialId)
    {
        // The arguments keep the bridge's order: app id, banner, cube, interstitial.
        GDT_AD_Android.initGDTArg(APP_ID, bannerAdId, cubeAdId, interestitialId);
    }

    /// <summary>
    /// 加载Banner 广告
    /// </summary>
    public static void LoadBannerAd()
    {
        GDT_AD_Android.LoadBannerAd();
    }
    /// <summary>
    /// 显示Banner 广告
    /// </summary>
    public static void ShowBannerAd()
    {
        GDT_AD_Android.ShowBannerAd();
    }

    /// <summary>
    /// 隐藏Banner 广告
    /// </summary>
    public static void HideBannerAd()
    {
        GDT_AD_Android.HideBannerAd();
    }

    /// <summary>
    /// 加载插屏广告
    /// </summary>
    public static void LoadInterteristalAd()
    {
        GDT_AD_Android.LoadInterteristalAd();
    }

    /// <summary>
    /// 展示插屏广告
    /// </summary>
    public static void ShowIntertertalAd()
    {
        GDT_AD_Android.ShowIntertertalAd();
    }

    /// <summary>
    /// 实例化格子广告
    /// </summary>
    public static void LoadCubeAd()
    {
        GDT_AD_Android.LoadCubeAd();
    }

    /// <summary>
    /// 打开格子广告
    /// </summary>
    public static void ShowCubeAd()
    {
        GDT_AD_Android.ShowCubeAd();
    }

    /// <summary>
    /// 关闭格子广告
    /// </summary>
    public static void HideCubeAd()
    {
        GDT_AD_Android.HideCubeAd();
    }
    /// <summary>
    /// 检查banner广告是否加载成功
    /// </summary>
    public static bool IsBannerLoadReady()
    {
        return GDT_AD_Android.IsBannerLoadReady();
    }

    /// <summary>
    /// 检查插屏广告是否加载成功
    /// </summary>
    public static bool IsInterstitialLoadReady()
    {
        return GDT_AD_Android.IsInterstitialLoadReady();
    }

    /// <summary>
    /// 检查格子广告是否加载成功
    /// </summary>
    public static bool IsCubeAdLoadReady()
    {
        return GDT_AD_Android.IsCubeAdLoadReady();
    }

}
