using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    const string Interstitial = "-----------显示插页广告-------------";

    static MissionBase Now
    {
        get { return MissionManager.Instance.m_MissionNow; }
    }

    static void ClickStart()
    {
        Click(Now.transform.Find("Btn_Start").GetComponent<Button>());
        StandIn.Run(0.1f);
    }

    static PopBase Pop(string name, bool bg)
    {
        PopBase pop = new GameObject(name).AddComponent<PopBase>();
        pop.m_ShowBG = bg;
        pop.transform.SetParent(Now.transform, false);
        return pop;
    }

    static T Top<T>() where T : Component
    {
        Transform panel = UIRoot.Instance.m_PopPanel;
        return panel.GetChild(panel.childCount - 1).GetComponent<T>();
    }

    [Fact]
    public void StartShowsTheStartScreenAndBtnStartOpensTheFurthestMission()
    {
        Assert.Same(GameManager.Instance.GetComponent<UIRoot>(), UIRoot.Instance);
        Assert.Equal(MissionName.MissionBegin, Now.m_MissionName);
        Assert.Same(UIRoot.Instance.m_MissionPanel, Now.transform.parent);
        Assert.True(Bag.gameObject.activeInHierarchy && AdManager.Instance.selfBannerAd_Image.gameObject.activeSelf);
        Assert.Same(UIRoot.Instance.m_WindowPanels[Bag.m_Depth], Bag.transform.parent);
        MissionBase begin = Now;
        ClickStart();
        Assert.Equal(MissionName.Mission1, Now.m_MissionName);
        Assert.True(begin == null);
        GameDataManager.Mission = 5;
        GameManager.Instance.BackToStart();
        ClickStart();
        Assert.Equal(MissionName.Mission5, Now.m_MissionName);
        GameDataManager.Mission = 9;
        GameManager.Instance.BackToStart();
        ClickStart();
        Assert.Equal(MissionName.Mission8, Now.m_MissionName);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void PopsStackOnThePopPanelAndBagPopsAreKeptUntilDeleted()
    {
        UIRoot ui = UIRoot.Instance;
        PopBase a = Pop("PopA", true), b = Pop("PopB", false);
        a.Btn_Open();
        Assert.Same(ui.m_PopPanel, a.transform.parent);
        Assert.True(ui.m_PopCloseMask.enabled && ui.m_PopBGTrans.gameObject.activeSelf);
        b.Btn_Open();
        Assert.False(ui.m_PopBGTrans.gameObject.activeSelf);
        Assert.Same(b, Top<PopBase>());
        ui.Btn_ClosePop();
        Assert.False(b.gameObject.activeSelf);
        Assert.True(ui.m_PopCloseMask.enabled && ui.m_PopBGTrans.gameObject.activeSelf);
        Assert.Same(a, Top<PopBase>());
        b.Btn_Open();
        MissionManager.Instance.CloseAllPop();
        Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf || ui.m_PopCloseMask.enabled);

        StandIn.Prefab("M6Control", typeof(BagPopBase));
        BagItem item = Bag.GetItem(GameDataManager.GetItemInfo("M6Control"), false);
        Click(item);
        BagPopBase pop = Top<BagPopBase>();
        Assert.Equal("M6Control", pop.m_BagItemName);
        Assert.True(pop.gameObject.activeSelf && ui.m_PopCloseMask.enabled);
        Assert.Same(item, Bag.m_SelectedItem);
        ui.Btn_ClosePop();
        Assert.False(pop.gameObject.activeSelf);
        Assert.Null(Bag.m_SelectedItem);
        Click(item);
        Assert.Same(pop, Top<BagPopBase>());
        typeof(BagPopBase).GetField("m_IsDelete", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pop, true);
        ui.Btn_ClosePop();
        Assert.False(Bag.ConatinsItem("M6Control"));
        Assert.True(pop == null);

        a.Btn_Open();
        Bag.GetItem(GameDataManager.GetItemInfo("M6Control"), false);
        MissionManager.Instance.OpenBagPop("M6Control");
        pop = Top<BagPopBase>();
        GameManager.Instance.StartMission(MissionName.Mission2);
        Assert.True(a == null && b == null && pop == null);
        Assert.False(ui.m_PopCloseMask.enabled);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void ResultWindowUnlocksAndLeadsToTheNextMissionOrBackToStart()
    {
        GameManager.Instance.StartMission(MissionName.Mission5);
        ((Mission5)Now).Btn_Next();
        StandIn.Run(4.9f);
        Assert.Null(Window<Window_Result>(WindowName.Window_Result));
        StandIn.Run(0.2f);
        Window_Result result = Window<Window_Result>(WindowName.Window_Result);
        Assert.True(result.gameObject.activeSelf && result.m_ResultGos[0].activeSelf && result.m_NextGo.activeSelf);
        Assert.False(result.m_ResultGos[1].activeSelf || result.m_MoreGameGo.activeSelf || result.m_OtherButton.activeSelf);
        Assert.Equal(6, GameDataManager.Mission);
        result.Btn_Next();
        StandIn.Run(0.1f);
        Assert.Equal(MissionName.Mission6, Now.m_MissionName);
        Assert.False(result.gameObject.activeSelf);

        GameManager.Instance.StartMission(MissionName.Mission8);
        ((Mission8)Now).Btn_Finish3();
        StandIn.Run(0.1f);
        Assert.True(result.m_MoreGameGo.activeSelf && result.m_OtherButton.activeSelf);
        Assert.False(result.m_NextGo.activeSelf);
        Assert.Equal(9, GameDataManager.Mission);
        result.Btn_MoreGame();
        Assert.Contains("OpenURL " + AppConst.MoreGameUrl, StandIn.Logs);
        result.Btn_Other();
        StandIn.Run(0.1f);
        Assert.Equal(MissionName.MissionBegin, Now.m_MissionName);
        Assert.False(result.gameObject.activeSelf);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void EveryThirdFailureAsksForAnInterstitialAndRestartReplaysTheMission()
    {
        Resources.Load<GameObject>("Mission4").GetComponent<Mission4>().m_Cat2[0].gameObject.AddComponent<PlayFrameBySprites>();
        GameManager.Instance.StartMission(MissionName.Mission4);
        for (int i = 1; i <= 3; i++)
        {
            MissionBase mission = Now;
            StandIn.Logs.Clear();
            ((Mission4)mission).Drop2();
            StandIn.Run(1.6f);
            Window_Result result = Window<Window_Result>(WindowName.Window_Result);
            Assert.True(result.gameObject.activeSelf && result.m_ResultGos[1].activeSelf);
            Assert.False(result.m_ResultGos[0].activeSelf);
            Assert.Equal(i % 3, GameDataManager.failureCount);
            Assert.Equal(i == 3, StandIn.Logs.Contains(Interstitial));
            result.Btn_Restart();
            StandIn.Run(0.1f);
            Assert.Equal(MissionName.Mission4, Now.m_MissionName);
            Assert.True(mission == null && !result.gameObject.activeSelf);
        }
        Assert.Equal(0, GameDataManager.Mission);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void UIRootTopTextFloatingTextBlackFadeAndLoadingRunWithTheFrames()
    {
        UIRoot ui = UIRoot.Instance;
        ui.ShowTop("10065");
        Assert.Equal(LanguageManager.Instance.GetText("10065"), ui.m_TopText.text);
        StandIn.Run(2.9f);
        ui.ShowTop(TextID.Ok);
        StandIn.Run(2.9f);
        Assert.True(ui.m_TopText.enabled && ui.m_TopMaskBg.enabled);
        StandIn.Run(0.2f);
        Assert.False(ui.m_TopText.enabled || ui.m_TopMaskBg.enabled);

        ui.ShowFloatingText("Hi");
        Assert.Equal(ui.m_FloatingText.preferredHeight + 50, ui.m_FloatingBg.rectTransform.sizeDelta.y);
        StandIn.Run(3.1f);
        Assert.Equal(0, ui.m_FloatingText.color.a);
        Assert.Equal(200, ui.m_FloatingBg.transform.localPosition.y, 1);
        ui.ShowFloatingText(TextID.Ok);
        StandIn.Step();
        Assert.True(ui.m_FloatingText.color.a > 0.9f && ui.m_FloatingBg.transform.localPosition.y < 10);

        int shown = 0, hidden = 0;
        ui.ShowBlack(false, () => shown++);
        Assert.True(ui.m_LoadingBg.raycastTarget);
        StandIn.Run(0.45f);
        Assert.Equal(0, shown);
        StandIn.Run(0.1f);
        Assert.Equal(1, shown);
        Assert.Equal(1, ui.m_LoadingBg.color.a);
        ui.HideBlack(false, () => hidden++);
        Assert.False(ui.m_LoadingBg.raycastTarget);
        StandIn.Run(0.55f);
        Assert.Equal(0, ui.m_LoadingBg.color.a);
        ui.ShowBlack(true, () => shown++);
        Assert.True(shown == 2 && hidden == 1 && ui.m_LoadingBg.color == Color.black);

        ui.CloseLoading();
        Assert.False(ui.m_LoadingSign.enabled || ui.m_LoadingBg.raycastTarget);
        Assert.Equal(Color.clear, ui.m_LoadingBg.color);
        ui.ShowLoading();
        StandIn.Run(0.5f);
        Assert.True(ui.m_LoadingSign.enabled && ui.m_LoadingBg.raycastTarget);
        Assert.NotEqual(0, ui.m_LoadingSign.transform.localEulerAngles.z);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void PauseStopsTheGameClockAndClosingResumesItAndTheBanner()
    {
        GameObject banner = AdManager.Instance.selfBannerAd_Image.gameObject;
        UIRoot.Instance.ShowTop(TextID.Ok);
        WindowManager.Instance.OpenWindow<Window_Pause>(WindowName.Window_Pause);
        Assert.Equal(0, Time.timeScale);
        Assert.False(banner.activeSelf);
        StandIn.Run(4);
        Assert.True(UIRoot.Instance.m_TopText.enabled);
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
        StandIn.Pause(true);
        StandIn.Pause(false);
        Window_Pause pause = Window<Window_Pause>(WindowName.Window_Pause);
        Assert.True(pause.gameObject.activeSelf);
        pause.Close();
        NorvarioSDK.Instance.m_IAPtype = IAPTYPE.GoogleAndIos;
        IAPManager.Instance.Init();
        IAPManager.Instance.BuyProduct(1, (paid, r) => { });
        StandIn.Pause(true);
        Assert.False(pause.gameObject.activeSelf);
        StandIn.Run(0.1f);
        StandIn.Pause(true);
        Assert.True(pause.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Empty(StandIn.Exceptions);
    }
}
