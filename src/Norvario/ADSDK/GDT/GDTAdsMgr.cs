/*
 * Exposes the banner, interstitial and cube ad calls as instance methods on a singleton that
 * survives scene loads, and forwards each call through GDTAD to GDT_AD_Android. The static
 * constructor creates the GameObject that hosts it. Init passes the ids from AdConst to
 * GDTAD.init, then preloads all three ad kinds one second later.
 */
using UnityEngine;

public class GDTAdsMgr : MonoBehaviour
{

    static GDTAdsMgr()
    {
        try
        {
            // If Unity refuses to create objects at this point it throws UnityException. The
            // exception is caught and logged so the type still loads, and m_Instance stays null.
            GameObject gameObject = new GameObject("GDTAdsMgr");
            m_Instance = gameObject.AddComponent<GDTAdsMgr>();
            DontDestroyOnLoad(gameObject);
        }
        catch (UnityEngine.UnityException)
        {
            Debug.LogWarning("It looks like you have the GDTAdsMgr on a GameObject in your scene. Please remove the script from your scene.");
        }
    }

    private static GDTAdsMgr m_Instance;
    public static GDTAdsMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Only warns; callers still receive null.
                Debug.LogWarning(" GDTAdsMgr is NUll");
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 插屏广告关闭 回调
    /// </summary>
    public System.Action OnInterestitialClose;

    void OnDestroy()
    {
        // Clearing the field makes Instance report null after the object is destroyed, instead of
        // handing out a destroyed component.
        m_Instance = null;
    }

    void Start()
    {

    }

    public void Init()
    {
        // Nothing is initialized or loaded when ExtendClass.IsNull reports the app id.
        if (!ExtendClass.IsNull(AdConst.GDT_AppId))
        {
            GDTAD.init(AdConst.GDT_AppId, AdConst.GDT_BannerAdId, AdConst.GDT_CubeAdId, AdConst.GDT_InterestitialId);
            // The loads run through CoroutineManager one second after init rather than at once, in
            // the order interstitial, cube, banner.
            CoroutineManager.Instance.DelayStart(1f, () =>
            {
                LoadInterteristalAd();
                LoadCubeAd();
                LoadBannerAd();
            });
        }
    }

    public void LoadBannerAd()
    {
        GDTAD.LoadBannerAd();
    }

    /// <summary>
    /// 显示Banner 广告
    /// </summary>
    public void ShowBannerAd()
    {
        GDTAD.ShowBannerAd();
    }

    /// <summary>
    /// 隐藏Banner 广告
    /// </summary>
    public void HideBannerAd()
    {
        GDTAD.HideBannerAd();
    }

    /// <summary>
    /// 展示插屏广告
    /// </summary>
    public void ShowIntertertalAd()
    {
        GDTAD.ShowIntertertalAd();
    }

    /// <summary>
    /// 加载插屏广告
    /// </summary>
    public void LoadInterteristalAd()
    {
        GDTAD.LoadInterteristalAd();
    }

    /// <summary>
    /// 打开格子广告
    /// </summary>
    public void ShowCubeAd()
    {
        GDTAD.ShowCubeAd();
    }

    /// <summary>
    /// 关闭格子广告
    /// </summary>
    public void HideCubeAd()
    {
        GDTAD.HideCubeAd();
    }

    /// <summary>
    /// 实例化格子广告
    /// </summary>
    public void LoadCubeAd()
    {
        GDTAD.LoadCubeAd();
    }
    /// <summary>
    /// 检查banner广告是否加载成功
    /// </summary>
    public bool IsBannerLoadReady()
    {
        return GDTAD.IsBannerLoadReady();
    }

    /// <summary>
    /// 检查插屏广告是否加载成功
    /// </summary>
    public bool IsInterstitialLoadReady()
    {
        return GDTAD.IsInterstitialLoadReady();
    }

    /// <summary>
    /// 检查格子广告是否加载成功
    /// </summary>
    public bool IsCubeAdLoadReady()
    {
        return GDTAD.IsCubeAdLoadReady();
    }

    /// <summary>
    /// 插屏广告关闭 回调
    /// </summary>
    void InterstitialClose()
    {
        if (OnInterestitialClose != null)
        {
            OnInterestitialClose();
        }
    }
}
