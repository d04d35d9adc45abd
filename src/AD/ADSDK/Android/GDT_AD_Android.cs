/*
 * Bridges ad calls to a Java class on Android through Unity's JNI wrappers. The static constructor
 * binds the class once. initGDTArg passes the current activity and the app, banner, cube and
 * interstitial ids to the Java init method, and the other methods forward load, show, hide and
 * readiness calls by Java method name. Every method returns at once when not running on Android,
 * and there the readiness checks report false.
 */
using Norvario.SDK;
using UnityEngine;

public class GDT_AD_Android : MonoBehaviour
{
    /// <summary>
    /// Set only by the static constructor and only on Android; every method below checks the
    /// platform first, so it never reads this field anywhere else.
    /// </summary>
    static AndroidJavaClass androidCall;
    static GDT_AD_Android()
    {
        if (Application.platform != RuntimePlatform.Android) return;

        AndroidJavaObject currentActivity = AndroidJavaClassMgr.Instance.GetCurrentActivity();
        // The Java class is looked up by this fully qualified name, so it must name a class that
        // is present in the Android build.
        androidCall = new AndroidJavaClass("com.norvario.gdtad.GDT_AD");
        
    }


    /// <summary>
    /// 初始化 GDT_AD 参数
    /// </summary>
    /// <param name="APP_ID"></param>
    /// <param name="bannerAdId"></param>
    /// <param name="interestitialId"></param>
    public static void initGDTArg(string APP_ID, string bannerAdId, string cubeAdId, string interestitialId)
    {
        if (Application.platform != RuntimePlatform.Android) return;
        AndroidJavaObject currentActivity = AndroidJavaClassMgr.Instance.GetCurrentActivity();
        // Passes the activity first and then the four ids in this order; JNI matches arguments by
        // position, so the Java init must take the same order.
        androidCall.CallStatic("init", currentActivity, APP_ID, bannerAdId, cubeAdId, interestitialId);
    }

    /// <summary>
    /// 加载Banner 广告
    /// </summary>
    public static void LoadBannerAd()
    {
        if (Application.platform != RuntimePlatform.Android) return;
        androidCall.CallStatic("loadBannerAd");
    }

    /// <summary>
    /// 显示Banner 广告
    /// </summary>
    public static void ShowBannerAd()
    {

        if (Application.platform != RuntimePlatform.Android) return;
        androidCall.CallStatic("showBannerAd");
    }

    /// <summary>
    /// 隐藏Banner 广告
    /// </summary>
    public static void HideBannerAd()
    {

        if (Application.platform != RuntimePlatform.Android) return;
        androidCall.CallStatic("hideBannerAd");
    }

    /// <summary>
    /// 加载插屏广告
    /// </summary>
    public static void LoadInterteristalAd()
    {

        if (Application.platform != RuntimePlatform.Android) return;
        androidCall.CallStatic("loadInterteristalAd");
    }

    /// <summary>
    /// 展示插屏广告
    /// </summary>
    public static void ShowIntertertalAd()
    {
        if (Application.platform != RuntimePlatform.Android) return;
        // The string, not the C# method name, selects the Java method, so the two spellings need
        // not agree.
        androidCall.CallStatic("showInterteristalAd");
    }

    /// <summary>
    /// 实例化格子广告
    /// </summary>
    public static void LoadCubeAd()
    {

        if (Application.platform != RuntimePlatform.Android) return;
        androidCall.CallStatic("loadCubeAd");
    }

    /// <summary>
    /// 打开格子广告
    /// </summary>
    public static void ShowCubeAd()
    {

        if (Application.platform != RuntimePlatform.Android) return;
        androidCall.CallStatic("showCubeAd");
    }

    /// <summary>
    /// 关闭格子广告
    /// </summary>
    public static void HideCubeAd()
    {

        if (Application.platform != RuntimePlatform.Android) return;
        androidCall.CallStatic("hideCubeAd");
    }
    /// <summary>
    /// 检查检查banner广告是否加载成功
    /// </summary>
    public static bool IsBannerLoadReady()
    {
        bool a = false;
        if (Application.platform != RuntimePlatform.Android) return a;
        // CallStatic<bool> expects a static Java method that returns boolean under exactly this
        // name; the false preset is what other platforms get.
        a = androidCall.CallStatic<bool>("IsBannerLoadReady");
        return a;
    }
    /// <summary>
    /// 检查检查插屏广告是否加载成功
    /// </summary>
    public static bool IsInterstitialLoadReady()
    {
        bool a = false;
        if (Application.platform != RuntimePlatform.Android) return a;
        a = androidCall.CallStatic<bool>("IsInterstitialLoadReady");
        return a;
    }
    /// <summary>
    /// 检查格子广告是否加载成功
    /// </summary>
    public static bool IsCubeAdLoadReady()
    {
        bool a = false;
        if (Application.platform != RuntimePlatform.Android) return a;
        a = androidCall.CallStatic<bool>("IsCubeAdLoadReady");
        return a;
    }
}
