/*
 * Drives the game through its start screen, pop-up stack, result window, failure counter, UIRoot
 * effects and pause handling, checking each step against the singletons' state. The tests act
 * through Play scripts, direct button methods and StandIn calls. Where an outcome is timed, they
 * call StandIn.Run or StandIn.Step before checking it. Each test ends by asserting that
 * StandIn.Exceptions is empty, so no step threw. Current reads MissionManager's live mission on
 * every use, so a reference saved before a mission switch can be compared with null afterwards,
 * since Unity's overloaded == treats destroyed objects as null.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    /// <summary>
    /// The log line expected only when a third failure asks for an interstitial; it is matched as a
    /// whole entry of StandIn.Logs.
    /// </summary>
    const string Interstitial = "-----------显示插页广告-------------";

    /// <summary>
    /// Read fresh on every use rather than stored, because starting a mission replaces
    /// m_MissionNow.
    /// </summary>
    static MissionBase Current
    {
        get { return MissionManager.Instance.m_MissionNow; }
    }

    /// <summary>
    /// The short wait after the click gives the mission switch time to finish before the caller
    /// checks Current.
    /// </summary>
    static void ClickStart()
    {
        Play("click Btn_Start", "wait 0.1");
    }

    [Fact]
    public void StartShowsTheStartScreenAndBtnStartOpensTheFurthestMission()
    {
        Assert.Same(GameManager.Instance.GetComponent<UIRoot>(), UIRoot.Instance);
        Assert.Equal(MissionName.MissionBegin, Current.m_MissionName);
        Assert.Same(UIRoot.Instance.m_MissionPanel, Current.transform.parent);
        // On the start screen both the bag and the self banner ad image are expected to be
        // visible.
        Assert.True(Bag.gameObject.activeInHierarchy && AdManager.Instance.selfBannerAd_Image.gameObject.activeSelf);
        // The bag hangs under the window panel picked by its own m_Depth.
        Assert.Same(UIRoot.Instance.m_WindowPanels[Bag.m_Depth], Bag.transform.parent);
        MissionBase begin = Current;
        ClickStart();
        Assert.Equal(MissionName.Mission1, Current.m_MissionName);
        // begin compares equal to null because the start mission object was destroyed when
        // Mission1 opened.
        Assert.True(begin == null);
        GameDataManager.Mission = 5;
        GameManager.Instance.BackToStart();
        ClickStart();
        Assert.Equal(MissionName.Mission5, Current.m_MissionName);
        Play("wait 10");
        // With saved progress 9, Btn_Start still opens Mission8, so the mission it opens is capped
        // at 8, while progress 5 opens Mission5 unchanged.
        GameDataManager.Mission = 9;
        GameManager.Instance.BackToStart();
        ClickStart();
        Assert.Equal(MissionName.Mission8, Current.m_MissionName);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void PopsStackOnThePopPanelTheMaskClosesTheTopOneAndANewMissionDropsThem()
    {
        UIRoot ui = UIRoot.Instance;
        GameDataManager.Mission = 5;
        Play("click Btn_Start", "wait 10", "click Robocon");
        PopBase robocon = Top<Pop5Robocon>();
        Assert.Same(ui.m_PopPanel, robocon.transform.parent);
        Assert.True(ui.m_PopCloseMask.enabled && ui.m_PopBGTrans.gameObject.activeSelf);
        // A turnip and then a hole trigger open a second pop above the robocon pop, and the shared
        // background is hidden while that second pop is on top.
        Play("click m_Turnips[0]", "click m_HoleTriggers[0]");
        PopBase hole = Top<PopBase>();
        Assert.False(ui.m_PopBGTrans.gameObject.activeSelf);
        // The mask closes only the top pop, after which the robocon pop is on top again and the
        // mask and background return.
        Play("click m_PopCloseMask");
        Assert.False(hole.gameObject.activeSelf);
        Assert.True(ui.m_PopCloseMask.enabled && ui.m_PopBGTrans.gameObject.activeSelf);
        Assert.Same(robocon, Top<PopBase>());
        Play("click m_HoleTriggers[0]");
        // CloseAllPop clears the whole stack and leaves the mask disabled.
        MissionManager.Instance.CloseAllPop();
        Assert.False(robocon.gameObject.activeSelf || hole.gameObject.activeSelf || ui.m_PopCloseMask.enabled);

        // 开着弹窗点关卡里的东西，点在遮罩上，关掉弹窗
        Play("click Robocon", "click GetM5Iron2");
        // The item click never reaches GetM5Iron2, so the bag does not gain M5Iron2.
        Assert.False(robocon.gameObject.activeSelf || ui.m_PopCloseMask.enabled || Bag.ContainsItem("M5Iron2"));
        Play("click Robocon");
        // M6Control is granted directly so that clicking it opens a BagPopBase above the robocon
        // pop.
        Bag.GetItem(GameDataManager.GetItemInfo("M6Control"), false);
        Play("click M6Control");
        BagPopBase control = Top<BagPopBase>();
        // Starting another mission destroys every open pop, the bag's one included, and turns the
        // mask off.
        GameManager.Instance.StartMission(MissionName.Mission2);
        Assert.True(robocon == null && hole == null && control == null);
        Assert.False(ui.m_PopCloseMask.enabled);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void ResultWindowUnlocksAndLeadsToTheNextMissionOrBackToStart()
    {
        GameManager.Instance.StartMission(MissionName.Mission5);
        ((Mission5)Current).Btn_Next();
        StandIn.Run(4.9f);
        Assert.Null(Window<Window_Result>(WindowName.Window_Result));
        StandIn.Run(0.2f);
        Window_Result result = Window<Window_Result>(WindowName.Window_Result);
        Assert.True(result.gameObject.activeSelf && result.m_ResultGos[0].activeSelf && result.m_NextGo.activeSelf);
        Assert.False(result.m_ResultGos[1].activeSelf || result.m_MoreGameGo.activeSelf || result.m_OtherButton.activeSelf);
        // Winning Mission5 raises saved progress to 6.
        Assert.Equal(6, GameDataManager.Mission);
        result.Btn_Next();
        StandIn.Run(0.1f);
        Assert.Equal(MissionName.Mission6, Current.m_MissionName);
        Assert.False(result.gameObject.activeSelf);

        GameManager.Instance.StartMission(MissionName.Mission8);
        ((Mission8)Current).Btn_Finish3();
        StandIn.Run(0.1f);
        Assert.True(result.m_MoreGameGo.activeSelf && result.m_OtherButton.activeSelf);
        Assert.False(result.m_NextGo.activeSelf);
        Assert.Equal(9, GameDataManager.Mission);
        result.Btn_MoreGame();
        Assert.Contains("OpenURL " + AppConst.MoreGameUrl, StandIn.Logs);
        // Btn_Other returns to MissionBegin and hides the result window.
        result.Btn_Other();
        StandIn.Run(0.1f);
        Assert.Equal(MissionName.MissionBegin, Current.m_MissionName);
        Assert.False(result.gameObject.activeSelf);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void EveryThirdFailureAsksForAnInterstitialAndRestartReplaysTheMission()
    {
        GameManager.Instance.StartMission(MissionName.Mission4);
        // Mission4 fails three times in a row, so failureCount reads 1, 2 and then 0 (i % 3), and
        // only the third pass logs the interstitial line.
        for (int i = 1; i <= 3; i++)
        {
            MissionBase mission = Current;
            // Logs are cleared on each pass so that the interstitial check sees only this failure.
            StandIn.Logs.Clear();
            ((Mission4)mission).Drop2();
            // Drop2 fails the mission, and the failure result shows within 1.6 s.
            StandIn.Run(1.6f);
            Window_Result result = Window<Window_Result>(WindowName.Window_Result);
            Assert.True(result.gameObject.activeSelf && result.m_ResultGos[1].activeSelf);
            Assert.False(result.m_ResultGos[0].activeSelf);
            Assert.Equal(i % 3, GameDataManager.failureCount);
            Assert.Equal(i == 3, StandIn.Logs.Contains(Interstitial));
            result.Btn_Restart();
            StandIn.Run(0.1f);
            Assert.Equal(MissionName.Mission4, Current.m_MissionName);
            // Restart builds a fresh Mission4 and destroys the old one.
            Assert.True(mission == null && !result.gameObject.activeSelf);
        }
        // Failures never raise saved progress, so it stays 0.
        Assert.Equal(0, GameDataManager.Mission);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void UIRootTopTextFloatingTextBlackFadeAndLoadingRunWithTheFrames()
    {
        UIRoot ui = UIRoot.Instance;
        // ShowTop also takes a raw text id string and shows its text through LanguageManager.
        ui.ShowTop("10065");
        Assert.Equal(LanguageManager.Instance.GetText("10065"), ui.m_TopText.text);
        StandIn.Run(2.9f);
        // A second ShowTop at 2.9 s restarts the timer: the text is still on 2.9 s later and off
        // by 3.1 s.
        ui.ShowTop(TextID.Ok);
        StandIn.Run(2.9f);
        Assert.True(ui.m_TopText.enabled && ui.m_TopMaskBg.enabled);
        StandIn.Run(0.2f);
        Assert.False(ui.m_TopText.enabled || ui.m_TopMaskBg.enabled);

        ui.ShowFloatingText("Hi");
        // The background height follows the text as preferredHeight + 50.
        Assert.Equal(ui.m_FloatingText.preferredHeight + 50, ui.m_FloatingBg.rectTransform.sizeDelta.y);
        StandIn.Run(3.1f);
        Assert.Equal(0, ui.m_FloatingText.color.a);
        // After 3.1 s the floating text has faded to alpha 0 and risen to y ≈ 200, checked to one
        // decimal place.
        Assert.Equal(200, ui.m_FloatingBg.transform.localPosition.y, 1);
        // A new floating text resets its alpha and position within one frame.
        ui.ShowFloatingText(TextID.Ok);
        StandIn.Step();
        Assert.True(ui.m_FloatingText.color.a > 0.9f && ui.m_FloatingBg.transform.localPosition.y < 10);

        int shown = 0, hidden = 0;
        // ShowBlack(false) blocks input at once and fades in: the callback has not run at 0.45 s
        // and has run once by 0.55 s.
        ui.ShowBlack(false, () => shown++);
        Assert.True(ui.m_LoadingBg.raycastTarget);
        StandIn.Run(0.45f);
        Assert.Equal(0, shown);
        StandIn.Run(0.1f);
        Assert.Equal(1, shown);
        Assert.Equal(1, ui.m_LoadingBg.color.a);
        // HideBlack releases input at once, and the alpha reaches 0 within 0.55 s.
        ui.HideBlack(false, () => hidden++);
        Assert.False(ui.m_LoadingBg.raycastTarget);
        StandIn.Run(0.55f);
        Assert.Equal(0, ui.m_LoadingBg.color.a);
        // ShowBlack(true) is instant, so its callback and full black both happen inside the call.
        ui.ShowBlack(true, () => shown++);
        Assert.True(shown == 2 && hidden == 1 && ui.m_LoadingBg.color == Color.black);

        ui.CloseLoading(true);
        Assert.False(ui.m_LoadingSign.enabled || ui.m_LoadingBg.raycastTarget);
        Assert.Equal(Color.clear, ui.m_LoadingBg.color);
        ui.ShowLoading();
        StandIn.Run(0.5f);
        Assert.True(ui.m_LoadingSign.enabled && ui.m_LoadingBg.raycastTarget);
        // A non-zero z angle after 0.5 s shows that the loading sign is turning.
        Assert.NotEqual(0, ui.m_LoadingSign.transform.localEulerAngles.z);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void PauseStopsTheGameClockAndClosingResumesItAndTheBanner()
    {
        GameObject banner = AdManager.Instance.selfBannerAd_Image.gameObject;
        UIRoot.Instance.ShowTop(TextID.Ok);
        // Opening Window_Pause sets timeScale to 0 and hides the banner.
        WindowManager.Instance.OpenWindow<Window_Pause>(WindowName.Window_Pause);
        Assert.Equal(0, Time.timeScale);
        Assert.False(banner.activeSelf);
        // The top text shown before the pause is still on after 4 s, so its timer does not run
        // while timeScale is 0.
        StandIn.Run(4);
        Assert.True(UIRoot.Instance.m_TopText.enabled);
        // Closing restores timeScale 1 and the banner, and the top text's remaining time then ends
        // within 3.1 s.
        WindowManager.Instance.CloseWindow(WindowName.Window_Pause);
        Assert.Equal(1, Time.timeScale);
        Assert.True(banner.activeSelf);
        StandIn.Run(3.1f);
        Assert.False(UIRoot.Instance.m_TopText.enabled);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void TheAppPausedOpensThePauseWindowButNotDuringAPurchase()
    {
        // A pause followed by a resume of the app opens Window_Pause.
        StandIn.Pause(true);
        StandIn.Pause(false);
        Window_Pause pause = Window<Window_Pause>(WindowName.Window_Pause);
        Assert.True(pause.gameObject.activeSelf);
        pause.Close();
        // While a purchase started through the initialised IAP is in progress, an app pause does
        // not open the pause window.
        NorvarioSDK.Instance.m_IAPtype = IAPTYPE.GoogleAndIos;
        IAPManager.Instance.Init();
        IAPManager.Instance.BuyProduct(1, (paid, r) => { });
        StandIn.Pause(true);
        Assert.False(pause.gameObject.activeSelf);
        // By 0.1 s later the purchase no longer blocks, so pausing opens the window and stops
        // time.
        StandIn.Run(0.1f);
        StandIn.Pause(true);
        Assert.True(pause.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Empty(StandIn.Exceptions);
    }
}
