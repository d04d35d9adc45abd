/*
 * Puts several ad networks behind one component: AdMob banners, interstitials and rewarded video,
 * Unity Ads, Vungle, and the GDTAdsMgr and TTAdsMgr managers. Init must run first, because it
 * loads the purchase setting that IsBuyAd reads and starts every network. After that, the Show
 * methods pick the first ready network, in an order that depends on whether the system language is
 * Simplified Chinese. Showing an ad sets AdManager flags (and pauses time for interstitials), and
 * each network's close, finish or reward events clear them again. The pending reward callback in
 * handleFinished is shared by every reward path, and SDK event handlers push follow-up work onto
 * callbackQueue, which Update drains before running the interstitial cooldown.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine.Advertisements;

/// <summary>
/// 广告入口管理类
/// </summary>
public class AdUtil : MonoBehaviour
{
    /// <summary>
    /// Set lazily by Instance; a component added any other way is not recorded here.
    /// </summary>
    static AdUtil m_Instance;

    /// <summary>
    /// Persisted ad settings keyed by string. InitAdBuyData builds them, so the dictionary stays
    /// null until Init runs, and the IsBuyAd setter needs it to be non-null.
    /// </summary>
    private static Dictionary<string, string> m_AdSettingDic { get; set; }

    /// <summary>
    /// Set by ShowRewardAd and cleared by the completion handlers after they call it; every reward
    /// network reports through this one field.
    /// </summary>
    private Action<bool> handleFinished;//奖励 播完是否继续游戏 （true继续   false 不继续）
    /// <summary>
    /// Only the Unity Ads reward paths set it; HandleShowResult runs it on a Failed result so that
    /// Vungle is tried next.
    /// </summary>
    private Action handleFailed;//处理失败  继续其他类型的广告

    /// <summary>
    /// 插页广告（zankai）
    /// </summary>
    InterstitialAd m_MobInterstitial;
    /// <summary>
    /// 中间方形广告（zankai）
    /// </summary>
    internal BannerView m_MobRectBanner;
    /// <summary>
    /// 底部banner广告（不展开）
    /// </summary>
    internal BannerView m_MobBannerView;
    /// <summary>
    /// 视频广告
    /// </summary>
    RewardBasedVideoAd m_AdmobRewardAd;

    AdSize m_MobRectSize;
    /// <summary>
    /// Reset before each rect banner load and set only by that banner's loaded event.
    /// </summary>
    internal bool m_MobRectLoaded = false;
    /// <summary>
    /// True only between the AdMob rewarded loaded event and the next close, failure or reward;
    /// every AdMob readiness check requires it in addition to IsLoaded.
    /// </summary>
    private bool isLoadAdmobVideoAd;

    /// <summary>
    /// Opened by Update once the cooldown drops below zero, and closed when an interstitial is
    /// shown; only ShowInterstitialAd_WaitTime checks it.
    /// </summary>
    public bool interstitialOK = false;  //插页是否加载完成
    public static AdUtil Instance
    {
        get
        {
            // Attaches to the NorvarioSDK object on first access, so that object must exist before
            // Instance is read.
            if (m_Instance == null)
            {
                m_Instance = NorvarioSDK.Instance.gameObject.AddComponent<AdUtil>();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Remaining interstitial cooldown; Update counts it down and ShowInterAd restarts it from
    /// AdConst.NormalAdCd.
    /// </summary>
    public float attackTimer = AdConst.NormalAdCd;

    /// <summary>
    /// 普通banner是否加载完成
    /// </summary>
    public bool IsBottomBannerInitOk = false;
    /// <summary>
    /// 方形banner是否加载完成
    /// </summary>
    public bool IsCenterBannerInitOk = false;
    /// <summary>
    /// 激励广告是否有广告
    /// </summary>
    public bool IsAdmobRewardAdInitOk = false;
    /// <summary>
    /// Work posted by ad SDK event handlers, drained at the start of each Update; the concurrent
    /// queue lets handlers enqueue from any thread while Update runs the work on the main thread.
    /// </summary>
    ConcurrentQueue<Action> callbackQueue = new ConcurrentQueue<Action>();

    /// <summary>
    /// admob或广点通底部banner是否可用
    /// </summary>
    public bool IsBannerAdReady()
    {
        bool isReady = false;
        if (IsBottomBannerInitOk)
        {
            isReady = true;
        }
        if (GDTAdsMgr.Instance.IsBannerLoadReady())
        {
            isReady = true;
        }
        return isReady;
    }

    /// <summary>
    /// admob或广点通方形广告是否可用
    /// </summary>
    public bool IsCubeAdReady()
    {
        bool isReady = false;
        if (IsCenterBannerInitOk)
        {
            isReady = true;
        }
        if (GDTAdsMgr.Instance.IsCubeAdLoadReady())
        {
            isReady = true;
        }
        return isReady;
    }

    /// <summary>
    /// 是否有可用的插页广告
    /// </summary>
    public bool IsinterstitialReady()
    {
        bool isReady = false;
        // Checks GDTAdsMgr, AdMob, Unity Ads, then Vungle's first placement; any one being ready
        // is enough, whatever the language or cooldown.
        if (GDTAdsMgr.Instance.IsInterstitialLoadReady())
        {
            isReady = true;
        }
        else if (m_MobInterstitial != null && m_MobInterstitial.IsLoaded())
        {
            isReady = true;
        }
        else if (Advertisement.IsReady())
        {
            isReady = true;
        }
        else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[0]))
        {
            isReady = true;
        }
        return isReady;
    }

    // Update is called once per frame
    void Update()
    {
        // Queued SDK follow-ups run first, even when ads are bought, so reloads and close handling
        // still happen.
        while (callbackQueue.TryDequeue(out Action callback))
        {
            callback.Invoke();
        }

        // With ads removed, the cooldown freezes and this method never opens the interstitial
        // gate.
        if (AdUtil.IsBuyAd)
            return;

        if (attackTimer > 0)
        {
            attackTimer -= Time.deltaTime;
        }

        // Example: with 0.01 left and a 0.016 frame, the timer reaches -0.006, is clamped to 0 and
        // the interstitial gate opens.
        if (attackTimer < 0)
        {
            attackTimer = 0;
            interstitialOK = true;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Must come before anything reads IsBuyAd, which returns false while the settings
        // dictionary is null.
        InitAdBuyData();
        // Unity Ads is initialized in non-test mode, and only on supported platforms that have a
        // configured id.
        if (Advertisement.isSupported && !AdConst.UnityAdId.IsNull())
        {
            Advertisement.Initialize(AdConst.UnityAdId, false);
            Debug.Log("UnityAd 初始化");
        }
        else
        {
            Debug.Log("UnityAd 初始化失败");
        }

        MobileAds.Initialize(AdConst.AdMobAppId);

        m_MobRectSize = AdSize.MediumRectangle;// Banner;

        float deviceScale = Screen.dpi / 160f;

        // Overrides the size set just above: a 600x500 canvas box is scaled by the canvas scale
        // factor and divided by Screen.dpi/160; with scaleFactor 1 and dpi 320, deviceScale is 2
        // and the size is 300x250.
        m_MobRectSize = new AdSize((int)(600 * NorvarioSDK.Instance.m_RootCanvas.scaleFactor / deviceScale), (int)(500 * NorvarioSDK.Instance.m_RootCanvas.scaleFactor / deviceScale));

        // Each AdMob loader returns early when its id is null, which leaves that format unready.
        LoadAdmobRectBanner();

        LoadAdmobInter();

        LoadAdmobBanner();

        LoadAdmobRewardAd();

        // The handlers are attached before Vungle.init so that the initialize event, which loads
        // both placements, is handled.
        Vungle.onAdFinishedEvent += onVungleInterFinishedEvent;
        Vungle.onInitializeEvent += onVungleInitializeEvent;

        Vungle.init(AdConst.VungleId, AdConst.VungleAdIds);

        GDTAdsMgr.Instance.Init();
        // These handlers are assigned, which replaces any previous one: the GDTAdsMgr interstitial
        // close restores the time scale, and the TTAdsMgr reward result settles the pending reward
        // callback.
        GDTAdsMgr.Instance.OnInterestitialClose = OnGDTInterestitialClose;

        TTAdsMgr.Instance.Init();
        TTAdsMgr.Instance.OnAdRewarded = OnTTAdRewarded;
    }

    /// <summary>
    /// 初始化购买的广告信息
    /// </summary>
    private void InitAdBuyData()
    {
        Dictionary<string, string> initSettingDic = null;

        // A missing or unreadable file, or JSON that fails to parse, is logged and treated as no
        // saved settings.
        try
        {
            initSettingDic = JsonUtility.FromJson<Dictionary<string, string>>(FileUtils.ReadFile("AdSetting"));
        }
        catch (Exception exception)
        {
            Debug.LogError("存档损坏！" + exception.ToString());
        }


        // Null covers both the exception path and a parse that yields nothing, so the dictionary
        // is never left null after this.
        if (initSettingDic == null)
        {
            m_AdSettingDic = new Dictionary<string, string>();
        }
        else
        {
            m_AdSettingDic = initSettingDic;
        }
    }

    /// <summary>
    /// 是否已经购买广告去除
    /// </summary>
    public static bool IsBuyAd
    {
        get
        {
            string buyAdStr;
            if (m_AdSettingDic != null)
            {
                if (m_AdSettingDic.TryGetValue("BuyAd", out buyAdStr))
                {
                    // Any non-empty value counts as bought; the setter writes either the string
                    // form of true or an empty string.
                    return !string.IsNullOrEmpty(buyAdStr);
                }
            }
            return false;
        }
        set
        {
            // Throws if Init has not built the dictionary; every assignment, true or false,
            // rewrites the AdSetting file.
            if (m_AdSettingDic.ContainsKey("BuyAd"))
            {
                m_AdSettingDic["BuyAd"] = value ? value.ToString() : string.Empty;
            }
            else
            {
                m_AdSettingDic.Add("BuyAd", value ? value.ToString() : string.Empty);
            }
            // Serializes a copy of the settings and overwrites the stored file.
            string saveJsonStr = JsonUtility.ToJson(new Dictionary<string, string>(m_AdSettingDic));

            FileUtils.WriteFile("AdSetting", saveJsonStr);
        }
    }

    /// <summary>
    /// 底部显示方形广告
    /// </summary>
    public void ShowRectBanner()
    {
        ShowCenterRectBanner();
    }

    AdRequest CreateAdRequest()
    {
        // Every request registers the simulator and the listed devices as test devices, so those
        // devices receive test ads.
        return new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("f27f153c5d53624c5ca55907e6422fec").AddTestDevice("03EAB0D870C9694377727AD6BACA2C56").AddTestDevice("D19F9824023383198F1304944F1F7E1C").Build();
    }

    #region Banner

    /// <summary>
    /// 加载模块横幅
    /// </summary>
    public void LoadAdmobRectBanner()
    {
        if (AdConst.MobRectBannderId.IsNull())
        {
            Debug.Log("AdMob 方形banner ID 为空 跳过初始化");
            return;
        }

        Debug.Log("AdMob 方形banner 初始化加载");

        // Cleared before reloading; only OnMobRectBannerLoaded sets it again.
        m_MobRectLoaded = false;

        // The old view is destroyed before it is replaced, so two center banners never coexist.
        if (null != m_MobRectBanner)
        {
            m_MobRectBanner.Destroy();
        }

        m_MobRectBanner = new BannerView(AdConst.MobRectBannderId, AdSize.MediumRectangle, AdPosition.Center);//AdSize.IABMediumRectangle

        m_MobRectBanner.OnAdLoaded += OnMobRectBannerLoaded;
        m_MobRectBanner.OnAdFailedToLoad += OnMobRectBannerFailedToLoad;

        m_MobRectBanner.LoadAd(CreateAdRequest());

        // Hidden right after the request so the banner appears only through ShowCenterRectBanner.
        m_MobRectBanner.Hide();
    }

    /// <summary>
    /// 加载插页式广告
    /// </summary>
    void LoadAdmobInter()
    {
        if (AdConst.MobInterstitialId.IsNull())
        {
            Debug.Log("AdMob 插页 ID 为空 跳过初始化");
            return;
        }

        Debug.Log("AdMob 插页 初始化加载");

        // Each interstitial object serves one load; after a close or failure, a new one is created
        // here and the old one is destroyed.
        if (null != m_MobInterstitial)
        {
            m_MobInterstitial.Destroy();
        }

        m_MobInterstitial = new InterstitialAd(AdConst.MobInterstitialId);

        m_MobInterstitial.OnAdClosed += OnMobInterClosed;
        m_MobInterstitial.OnAdFailedToLoad += OnMobInterFailed;
        m_MobInterstitial.OnAdLoaded += OnMobInterLoaded;

        m_MobInterstitial.LoadAd(CreateAdRequest());
    }

    /// <summary>
    /// 加载模块横幅
    /// </summary>
    void LoadAdmobBanner()
    {
        if (AdConst.MobBannderId.IsNull())
        {
            Debug.Log("AdMob 普通banner ID 为空 跳过初始化");
            return;
        }

        Debug.Log("AdMob 普通banner 初始化加载");

        // Created once from Init with no destroy step; retries after a failure reuse this view
        // through LoadAd.
        m_MobBannerView = new BannerView(AdConst.MobBannderId, AdSize.Banner, AdPosition.Bottom);

        m_MobBannerView.OnAdLoaded += OnMobBannerLoaded;
        m_MobBannerView.OnAdFailedToLoad += OnMobBannerFailedToLoad;

        m_MobBannerView.LoadAd(CreateAdRequest());

        m_MobBannerView.Hide();
    }

    /// <summary>
    /// 加载视频广告
    /// </summary>
    void LoadAdmobRewardAd()
    {
        if (AdConst.MobRewardAdId.IsNull())
        {
            Debug.Log("AdMob 激励广告 ID 为空 跳过初始化");
            return;
        }

        Debug.Log("AdMob 激励广告 初始化加载");
        // RewardBasedVideoAd.Instance is a shared singleton, so the handlers are attached once
        // here and later reloads go through RequestRewardBasedVideo; calling this method again
        // would attach them twice.
        m_AdmobRewardAd = RewardBasedVideoAd.Instance;

        m_AdmobRewardAd.OnAdLoaded += HandleRewardBasedVideoLoaded;
        m_AdmobRewardAd.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        m_AdmobRewardAd.OnAdRewarded += HandleRewardBasedVideoRewarded;
        m_AdmobRewardAd.OnAdClosed += HandleMobRewardClosed;

        RequestRewardBasedVideo();
    }

    /// <summary>
    /// 请求admob激励视频广告
    /// </summary>
    void RequestRewardBasedVideo()
    {
        AdRequest adRequest = CreateAdRequest();
        // Success is reported through HandleRewardBasedVideoLoaded, which sets isLoadAdmobVideoAd.
        m_AdmobRewardAd.LoadAd(adRequest, AdConst.MobRewardAdId);

    }
    /// <summary>
    /// 显示底部banner
    /// </summary>
    private void ShowBottomBanner()
    {
        // Does nothing until the AdMob bottom banner has loaded; showing it hides the center
        // rectangle so the two AdMob views don't overlap.
        if (IsBottomBannerInitOk)
        {
            m_MobBannerView.Show();

            if (m_MobRectBanner != null)
                m_MobRectBanner.Hide();
        }
    }

    public void ShowBannerAd()
    {
        // Simplified Chinese prefers the GDTAdsMgr banner and falls back to AdMob; other languages
        // use the reverse order, and nothing is shown if neither is ready.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            if (GDTAdsMgr.Instance.IsBannerLoadReady())
            {
                GDTAdsMgr.Instance.ShowBannerAd();
            }
            else
            {
                if (Instance.IsBottomBannerInitOk)
                {
                    Instance.ShowBottomBanner();
                }
            }
        }
        else
        {
            if (Instance.IsBottomBannerInitOk)
            {
                Instance.ShowBottomBanner();
            }
            else
            {
                if (GDTAdsMgr.Instance.IsBannerLoadReady())
                {
                    GDTAdsMgr.Instance.ShowBannerAd();
                }
            }
        }
    }

    /// <summary>
    /// 隐藏 admob和 广点通 底部banner
    /// </summary>
    public void HiddenBottomBanner()
    {
        // Hides both networks' banners, whichever one is showing.
        if (m_MobBannerView != null)
            m_MobBannerView.Hide();
        GDTAdsMgr.Instance.HideBannerAd();
    }

    /// <summary>
    /// 显示中间矩形banner
    /// </summary>
    private void ShowCenterRectBanner()
    {
        // When the rectangle has not loaded, an existing view is hidden instead of shown.
        if (IsCenterBannerInitOk)
        {
            if (m_MobBannerView != null)
                m_MobBannerView.Hide();

            m_MobRectBanner.Show();
        }
        else if (m_MobRectBanner != null)
        {
            //方形banner 没准备好直接隐藏处理
            m_MobRectBanner.Hide();
        }
    }

    /// <summary>
    /// 后台等进行中游戏的时候 显示方形广告 1017 前期判断是否已经成功加载
    /// </summary>
    public void ShowCubeAd()
    {
        // Uses the same language-based order as ShowBannerAd, with the GDTAdsMgr cube ad and the
        // AdMob center rectangle.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            if (GDTAdsMgr.Instance.IsCubeAdLoadReady())
            {
                GDTAdsMgr.Instance.ShowCubeAd();
            }
            else
            {
                if (Instance.IsCenterBannerInitOk)
                {
                    Instance.ShowCenterRectBanner();
                }
            }
        }
        else
        {
            if (Instance.IsCenterBannerInitOk)
            {
                Instance.ShowCenterRectBanner();
            }
            else
            {
                if (GDTAdsMgr.Instance.IsCubeAdLoadReady())
                {
                    GDTAdsMgr.Instance.ShowCubeAd();
                }
            }
        }
    }

    /// <summary>
    /// 隐藏 admob和 广点通 中间方形banner
    /// </summary>
    public void HiddenCenterBanner()
    {
        if (m_MobRectBanner != null)
            m_MobRectBanner.Hide();
        GDTAdsMgr.Instance.HideCubeAd();
    }
    #endregion

    #region Interstitital 
    /// <summary>
    /// 显示插页广告 -- 下滑菜单中的跳过按钮或者关闭按钮
    /// </summary>
    public void ShowInterstitialAd_WaitTime()
    {
        // Honors the cooldown gate; calls made before Update opens it only log the remaining time.
        if (interstitialOK)
        {
            handleFinished = null;
            handleFailed = null;

            ShowInterAd();
        }
        else
        {
            Debug.Log("插页显示的时间未到->" + attackTimer);
        }
    }

    /// <summary>
    /// 显示插页广告 -- 暂停按钮 游戏结束按钮
    /// </summary>
    public void ShowInterstitialAd()
    {
        // Ignores the cooldown, though a shown ad still restarts it; clearing the reward handlers
        // drops any pending reward callback.
        handleFinished = null;
        handleFailed = null;

        ShowInterAd();

    }
    /// <summary>
    /// 显示插页广告 显示优先级为
    /// 简体中文：广点通、admob、Unity、Vungle
    /// 其他语言：admob、Unity、Vungle、广点通
    /// </summary>
    void ShowInterAd()
    {
        Debug.Log("-----------显示插页广告-------------");
        // In Simplified Chinese the order is GDTAdsMgr, AdMob, Unity Ads, Vungle; other languages
        // move GDTAdsMgr to the end.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            if (GDTAdsMgr.Instance.IsInterstitialLoadReady())
            {
                // ShowInterstitialing sets Time.timeScale to 0; each network's close path must
                // reach CloseInterstitial to set it back.
                ShowInterstitialing();
                GDTAdsMgr.Instance.ShowIntertertalAd();
            }
            else if (m_MobInterstitial != null && m_MobInterstitial.IsLoaded())
            {
                ShowInterstitialing();
                m_MobInterstitial.Show();
            }
            else if (Advertisement.IsReady())
            {
                ShowInterstitialing();
                // Shows the default Unity Ads placement; UnityAdShowResult resumes the game for
                // any result.
                Advertisement.Show(new ShowOptions
                {
                    resultCallback = UnityAdShowResult
                });

            }
            else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[0]))
            {
                ShowInterstitialing();
                Vungle.playAd(AdConst.VungleAdIds[0]);
            }
            else
            {
                // Returning here leaves the gate and the timer untouched, so a later call can try
                // again right away.
                Debug.Log("插页全部未准备好");
                return;
            }
        }
        else
        {
            if (m_MobInterstitial != null && m_MobInterstitial.IsLoaded())
            {
                ShowInterstitialing();
                m_MobInterstitial.Show();
            }
            else if (Advertisement.IsReady())
            {
                ShowInterstitialing();
                Advertisement.Show(new ShowOptions
                {
                    resultCallback = UnityAdShowResult
                });

            }
            else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[0]))
            {
                ShowInterstitialing();
                Vungle.playAd(AdConst.VungleAdIds[0]);
            }
            else if (GDTAdsMgr.Instance.IsInterstitialLoadReady())
            {
                ShowInterstitialing();
                GDTAdsMgr.Instance.ShowIntertertalAd();
                Debug.Log("插页全部未准备好 -- 显示广点通广告");
            }
            else
            {
                Debug.Log("插页全部未准备好");
                return;
            }
        }
        // Reached only after some network was asked to show: it closes the gate and restarts the
        // cooldown.
        interstitialOK = false;
        attackTimer = AdConst.NormalAdCd;
    }

    #endregion



    #region 视频广告
    public bool IsRewardAdOk()
    {
        // Checks the Unity Ads reward placement, Vungle's reward placement, then AdMob; true if
        // any is ready, with no dependence on language.
        if (Advertisement.IsReady(AdConst.UnityRewardPlaceId))
        {
            return true;
        }
        else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[1]))
        {
            return true;
        }
        else if (isLoadAdmobVideoAd && m_AdmobRewardAd != null && m_AdmobRewardAd.IsLoaded())//加载admob广告
        {
            return true;
        }
        return false;

    }/// <summary>
     /// 显示视频广告
     /// </summary>
    public void ShowRewardAd(Action<bool> Finished = null)
    {
        // Replaces any earlier pending callback; handleFailed is reset here and set again only on
        // the Unity Ads path.
        handleFinished = Finished;
        handleFailed = null;

        // In Simplified Chinese the order is TTAdsMgr, Unity Ads, Vungle, AdMob; other languages
        // use AdMob, Unity Ads, Vungle, TTAdsMgr.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            if (TTAdsMgr.Instance.IsRewardAdLoadReady())
            {
                ShowRewardAding();
                TTAdsMgr.Instance.ShowRewardAd();
            }
            else if (Advertisement.IsReady(AdConst.UnityRewardPlaceId))
            {
                ShowRewardAding();
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleShowResult;
                // If Unity Ads reports Failed, HandleShowResult runs this to try Vungle's reward
                // placement instead.
                handleFailed = () =>
                {
                    RewardUnityFailed();
                };
                Advertisement.Show(AdConst.UnityRewardPlaceId, options);
            }
            else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[1]))
            {
                ShowRewardAding();
                Vungle.playAd(AdConst.VungleAdIds[1]);
            }
            else if (isLoadAdmobVideoAd && m_AdmobRewardAd != null && m_AdmobRewardAd.IsLoaded())//加载admob广告
            {
                ShowRewardAding();
                m_AdmobRewardAd.Show();
            }
            else
            {
                // With nothing ready, the callback gets false at once; it is not cleared here, so
                // it stays stored.
                if (handleFinished != null)
                {
                    handleFinished(false);
                }
            }
        }
        else
        {
            if (isLoadAdmobVideoAd && m_AdmobRewardAd != null && m_AdmobRewardAd.IsLoaded())//加载admob广告
            {
                ShowRewardAding();
                m_AdmobRewardAd.Show();
            }
            else if (Advertisement.IsReady(AdConst.UnityRewardPlaceId))
            {
                ShowRewardAding();
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleShowResult;
                handleFailed = () =>
                {
                    RewardUnityFailed();
                };
                Advertisement.Show(AdConst.UnityRewardPlaceId, options);
            }
            else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[1]))
            {
                ShowRewardAding();
                Vungle.playAd(AdConst.VungleAdIds[1]);
            }
            else if (TTAdsMgr.Instance.IsRewardAdLoadReady())
            {
                ShowRewardAding();
                TTAdsMgr.Instance.ShowRewardAd();
            }
            else
            {
                if (handleFinished != null)
                {
                    handleFinished(false);
                }
            }
        }
    }


    /// <summary>
    /// 显示视频广告 失败用插页广告替代
    /// </summary>
    public void ShowRewardAd2()
    {
        // Uses the same network order as ShowRewardAd but keeps whatever callback handleFinished
        // already holds; with nothing ready it shows an interstitial, and ShowInterstitialAd
        // clears the reward handlers.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            if (TTAdsMgr.Instance.IsRewardAdLoadReady())
            {
                ShowRewardAding();
                TTAdsMgr.Instance.ShowRewardAd();
            }
            else if (Advertisement.IsReady(AdConst.UnityRewardPlaceId))
            {
                ShowRewardAding();
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleShowResult;
                handleFailed = () =>
                {
                    RewardUnityFailed();
                };
                Advertisement.Show(AdConst.UnityRewardPlaceId, options);
            }
            else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[1]))
            {
                ShowRewardAding();
                Vungle.playAd(AdConst.VungleAdIds[1]);
            }
            else if (isLoadAdmobVideoAd && m_AdmobRewardAd != null && m_AdmobRewardAd.IsLoaded())//加载admob广告
            {
                ShowRewardAding();
                m_AdmobRewardAd.Show();
            }
            else
            {
                ShowInterstitialAd();
            }
        }
        else
        {
            if (isLoadAdmobVideoAd && m_AdmobRewardAd != null && m_AdmobRewardAd.IsLoaded())//加载admob广告
            {
                ShowRewardAding();
                m_AdmobRewardAd.Show();
            }
            else if (Advertisement.IsReady(AdConst.UnityRewardPlaceId))
            {
                ShowRewardAding();
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleShowResult;
                handleFailed = () =>
                {
                    RewardUnityFailed();
                };
                Advertisement.Show(AdConst.UnityRewardPlaceId, options);
            }
            else if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[1]))
            {
                ShowRewardAding();
                Vungle.playAd(AdConst.VungleAdIds[1]);
            }
            else if (TTAdsMgr.Instance.IsRewardAdLoadReady())
            {
                ShowRewardAding();
                TTAdsMgr.Instance.ShowRewardAd();
            }
            else
            {
                ShowInterstitialAd();
            }
        }
    }

    /// <summary>
    /// Returns whether Vungle took over; with no Vungle ad, it ends the reward state and reports
    /// false to the pending callback.
    /// </summary>
    private bool RewardUnityFailed()
    {
        //unity 加载失败后，继续Vungle
        if (Vungle.isAdvertAvailable(AdConst.VungleAdIds[1]))
        {
            ShowRewardAding();
            Vungle.playAd(AdConst.VungleAdIds[1]);
            return true;
        }
        else
        {
            CloseRewardAd();
            if (handleFinished != null)
            {
                handleFinished(false);
            }
        }
        return false;
    }

    private void HandleShowResult(ShowResult result)
    {
        // The reward flag is cleared for every result before any callback runs.
        CloseRewardAd();
        switch (result)
        {
            case ShowResult.Finished:
                //finish
                if (handleFinished != null)
                {
                    handleFinished(true);
                }
                handleFinished = null;
                break;
            // A skip reports nothing and leaves handleFinished set; the next show call or
            // completion event replaces or clears it.
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                // Failed runs the fallback that the Unity Ads reward path stored, which is
                // RewardUnityFailed.
                if (handleFailed != null)
                {
                    handleFailed();
                }
                handleFailed = null;
                break;
        }
    }

    private void UnityAdShowResult(ShowResult result)
    {
        // Used only for interstitial-style Unity Ads shows; every result, failure included,
        // resumes the game.
        CloseInterstitial();
    }




    /// <summary>
    /// 插页广告加载完成
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    public void OnMobInterLoaded(object sender, EventArgs args)
    {
        Debug.Log("admob插页加载成功");
    }

    /// <summary>
    /// 关闭插页广告
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    public void OnMobInterClosed(object sender, EventArgs args)
    {
        Debug.Log("admob插页关闭");

        // Close handling is queued so the reload timer and the time-scale reset run from Update;
        // the new interstitial is requested after DelayStart(10).
        callbackQueue.Enqueue(() =>
        {
            CoroutineManager.Instance.DelayStart(10, () =>
            {
                LoadAdmobInter();
            });
            CloseInterstitial();
        });

    }

    /// <summary>
    /// 插页加载失败
    /// </summary>
    public void OnMobInterFailed(object sender, EventArgs args)
    {
        Debug.Log("admob插页加载失败");

        // Retries with a freshly built interstitial after DelayStart(10), and does so again on
        // every failure.
        callbackQueue.Enqueue(() =>
        {
            CoroutineManager.Instance.DelayStart(10, () =>
            {
                //重新加载广告
                LoadAdmobInter();
            });
        });
    }
    /// <summary>
    /// 方形banner加载成功
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    public void OnMobRectBannerLoaded(object sender, EventArgs args)
    {
        Debug.Log("admob方形banner加载成功");
        // Sets both loaded flags; the view stays hidden until ShowCenterRectBanner reveals it.
        m_MobRectLoaded = true;
        IsCenterBannerInitOk = true;
        m_MobRectBanner.Hide();
    }

    public void OnMobRectBannerFailedToLoad(object sender, EventArgs args)
    {
        m_MobRectBanner.Hide();

        // Retries on the same view after DelayStart(15); IsCenterBannerInitOk stays false until a
        // later load succeeds.
        callbackQueue.Enqueue(() =>
        {
            CoroutineManager.Instance.DelayStart(15, () =>
            {
                //重新加载广告
                m_MobRectBanner.LoadAd(CreateAdRequest());
            });
        });
        IsCenterBannerInitOk = false;
        Debug.Log("admob方形banner加载失败");
    }

    public void OnMobBannerLoaded(object sender, EventArgs args)
    {
        IsBottomBannerInitOk = true;
        // Kept hidden after loading; only ShowBottomBanner reveals it.
        m_MobBannerView.Hide();
        Debug.Log("admob  普通banner加载成功");
    }

    public void OnMobBannerFailedToLoad(object sender, EventArgs args)
    {
        m_MobBannerView.Hide();

        IsBottomBannerInitOk = false;

        // Retries on the same view after DelayStart(20), and does so again on each failure.
        callbackQueue.Enqueue(() =>
        {
            CoroutineManager.Instance.DelayStart(20, () =>
            {
                //重新加载广告
                m_MobBannerView.LoadAd(CreateAdRequest());
            });
        });
        Debug.Log("admob 普通banner加载失败");
    }


    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        // Set straight from the SDK event; the readiness checks combine it with IsLoaded.
        isLoadAdmobVideoAd = true;
    }
    /// <summary>
    /// 激励 关闭 加载新的 激励
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    public void HandleMobRewardClosed(object sender, EventArgs args)
    {
        Debug.Log("=============admob 激励 关闭=================");
        // Cleared at once so no readiness check offers the used ad. Closing without a reward never
        // reports false; the pending callback is dropped when the delayed reload starts.
        isLoadAdmobVideoAd = false;
        callbackQueue.Enqueue(() =>
        {
            CoroutineManager.Instance.DelayStart(10, () =>
            {
                handleFinished = null;
                RequestRewardBasedVideo();
            });
            CloseRewardAd();
        });
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("=============admob 激励 加载失败=================");
        // A failed load drops the pending callback and requests again after DelayStart(10), and
        // does so again on each failure.
        isLoadAdmobVideoAd = false;
        callbackQueue.Enqueue(() =>
        {
            CoroutineManager.Instance.DelayStart(10, () =>
            {
                handleFinished = null;
                RequestRewardBasedVideo();
            });
        });
    }
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        Debug.Log("=============admob 激励 奖励=================");
        // Runs the reward callback with true from Update, clears it, ends the reward state and
        // reloads after DelayStart(10).
        callbackQueue.Enqueue(() =>
        {
            Debug.Log("rewarded");
            isLoadAdmobVideoAd = false;
            if (handleFinished != null)
            {
                handleFinished(true);
            }
            handleFinished = null;
            CoroutineManager.Instance.DelayStart(10, () =>
            {
                RequestRewardBasedVideo();
            });
            CloseRewardAd();
        });
    }


    /// <summary>
    /// Vungle初始化回调
    /// </summary>
    public void onVungleInitializeEvent()
    {
        // Loads both placements: index 0 is played as the interstitial, and index 1 as the
        // rewarded video.
        Vungle.loadAd(AdConst.VungleAdIds[0]);
        Vungle.loadAd(AdConst.VungleAdIds[1]);
        Debug.Log("----------------Vungle 广告初始化成功!");
    }

    /// <summary>
    /// Vungle 播放完成后回调（失败或者退出都会执行）
    /// </summary>
    public void onVungleInterFinishedEvent(string placeId, AdFinishedEventArgs arg)
    {
        Debug.Log(placeId + " onVungleInterFinishedEvent event received." + "IsCompletedView:" + arg.IsCompletedView + "TimeWatched:" + arg.TimeWatched + "WasCallToActionClicked:" + arg.WasCallToActionClicked);
        // Placement 0 is treated as an interstitial; any other placement counts as a rewarded view
        // and reports true whatever the value of IsCompletedView.
        if (placeId == AdConst.VungleAdIds[0])
        {
            CloseInterstitial();
        }
        else
        {
            if (handleFinished != null)
                handleFinished(true);
            CloseRewardAd();
        }
        // Reloads the same placement through the queue so it is ready for the next show.
        callbackQueue.Enqueue(() =>
        {
            Vungle.loadAd(placeId);
        });
        // Cleared in both branches, so a pending reward callback does not survive a Vungle
        // interstitial finish.
        handleFinished = null;
    }

    /// <summary>
    /// 穿山甲奖励完成回调
    /// </summary>
    public void OnTTAdRewarded(bool isSuc)
    {
        // Only success invokes and clears the callback; on failure the callback stays pending,
        // though the reward flag is still cleared.
        if (isSuc)
        {
            Debug.Log("============穿山甲 奖励回调====================true");
            if (handleFinished != null)
                handleFinished(true);
            handleFinished = null;
        }
        else
        {
            Debug.Log("============穿山甲 奖励回调====================false");
        }
        CloseRewardAd();
    }
    private void OnGDTInterestitialClose()
    {
        CloseInterstitial();
    }


    void ShowInterstitialing()
    {
        // Pauses time-scaled game logic while an interstitial is on screen; CloseInterstitial sets
        // the scale back to 1.
        Time.timeScale = 0;
        AdManager.Instance.m_IsInterstitial = true;
    }
    void CloseInterstitial()
    {
        Time.timeScale = 1;
        AdManager.Instance.m_IsInterstitial = false;
    }
    void ShowRewardAding()
    {
        Debug.Log("---------------------播放视频广告-----------------");
        // Reward shows set only the AdManager flag and leave Time.timeScale unchanged.
        AdManager.Instance.m_IsRewardRing = true;
    }

    private void CloseRewardAd()
    {
        AdManager.Instance.m_IsRewardRing = false;
    }
    #endregion
}
