/*
 * Exercises the dialog, store, tips, result, pause and setting windows by calling their button
 * methods and checking their texts, active flags and GameDataManager values. AssertCW is the
 * shared check for Window_CW: the window is visible, its title and content match, and only one of
 * its two button layouts is on. CW and Store look up their window again on each read, so they
 * reflect a reopened window and return null when none is open. Each test ends by asserting that
 * StandIn.Exceptions is empty.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class WindowTests : GameTest
{
    static Window_CW CW { get { return Window<Window_CW>(WindowName.Window_CW); } }
    static Window_Store Store { get { return Window<Window_Store>(WindowName.Window_Store); } }

    /// <summary>
    /// YesNo picks the layout, so the yes/no group is on and the OK group off, or the other way
    /// round, and the confirm label of the active group must read the expected text.
    /// </summary>
    static void AssertCW(string Title, string Content, bool YesNo)
    {
        Assert.True(CW.gameObject.activeSelf);
        Assert.Equal(Title, CW.m_CWTitleText.text);
        Assert.Equal(Content, CW.m_CWContent.text);
        Assert.Equal(YesNo, CW.m_CWYNGo.activeSelf);
        Assert.Equal(!YesNo, CW.m_CWOkGo.activeSelf);
        Assert.Equal("确定", YesNo ? CW.m_CWYesText.text : CW.m_CWOKText.text);
    }

    [Fact]
    public void StoreFromBagUnpaidPurchaseAddsNothingAndPaidOneAddsTheProductTips()
    {
        NorvarioSDK.Instance.m_IAPtype = IAPTYPE.GoogleAndIos;
        IAPManager.Instance.Init();
        Bag.Btn_BuyTip();
        StandIn.Run(0.1f);
        Assert.True(Store.gameObject.activeSelf);
        // An item clicked without a paid delivery adds no tips and opens no dialog.
        Click(Store.m_StoreItems[0]);
        StandIn.Run(0.5f);
        Assert.Equal(0, GameDataManager.TipCount);
        Assert.Null(CW);
        Click(Store.m_StoreItems[1]);
        // DeliverPaid completes the purchase of this product id, which grants 40 tips, updates the
        // bag counter and shows a dialog with an empty title.
        UnityPurchasing.DeliverPaid("cat_gfitcoin");
        StandIn.Run(0.5f);
        Assert.Equal(40, GameDataManager.TipCount);
        Assert.Equal("40", Bag.m_TipCount.text);
        AssertCW("", "获得40个提示！", false);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void StoreCloseCallbackRunsShowSkipOnceAndIsCleared()
    {
        int yes = 0, cancel = 0;
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowSkip(3, () => yes++, () => cancel++);
        // With too few tips for a skip cost of 3, pressing yes turns into the not-enough-tips
        // prompt, and yes there opens the store.
        CW.Btn_CWYes();
        AssertCW("提示不足", "提示不足，是否前往商店购买？", true);
        CW.Btn_CWYes();
        Assert.True(Store.gameObject.activeSelf);
        Assert.False(CW.gameObject.activeSelf);
        // Closing the store runs its stored callback once, which reopens the skip prompt, and then
        // clears it.
        Store.Btn_Close();
        Assert.Null(Store.m_CloseCallBack);
        AssertCW("", "跳过需要消耗3个提示，是否跳过？", true);
        CW.Btn_CWCancel();
        Assert.Equal(1, cancel);
        Bag.Btn_BuyTip();
        // The store opened from the bag has no callback, so closing it opens no dialog and leaves
        // both counters as they were.
        Store.Btn_Close();
        Assert.False(CW.gameObject.activeSelf);
        Assert.Equal(0, yes);
        Assert.Equal(1, cancel);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void StoreAppraisingOpensTheLikeUrlAndHidesTheEntryAlsoOnReopening()
    {
        Bag.Btn_BuyTip();
        Assert.True(Store.m_EvaluateGo.activeSelf);
        Store.Btn_Evaluate();
        AssertCW("评价", "给我们好评，获得免费提示！", true);
        // Confirming logs the like URL, sets IsApprise and hides the evaluate entry at once.
        CW.Btn_CWYes();
        Assert.Contains("OpenURL " + AppConst.LikeUrl, StandIn.Logs);
        Assert.True(GameDataManager.IsApprise);
        Assert.False(Store.m_EvaluateGo.activeSelf);
        Assert.Empty(StandIn.Exceptions);
        // After a reset and a reboot on the same data path the entry stays hidden, so IsApprise is
        // restored from the saved data.
        StandIn.Reset();
        Application.persistentDataPath = m_DataPath;
        Program.Boot();
        StandIn.Run(0.5f);
        Bag.Btn_BuyTip();
        Assert.False(Store.m_EvaluateGo.activeSelf);
    }

    [Fact]
    public void StoreWatchAdSaysNotReadyThenAtTheLimitSaysNoMoreAds()
    {
        Bag.Btn_BuyTip();
        // With no ad loaded the store reports that it is still loading, and once AdCount is 5 it
        // reports the limit instead.
        Store.Btn_WatchAd();
        AssertCW("", "广告正在加载，请稍后再试。", false);
        CW.Btn_CWYes();
        GameDataManager.AdCount = 5;
        Store.Btn_WatchAd();
        AssertCW("", "今天的广告次数已用完，请明天再来。", false);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void TipsWindowChargesOneTipOnceForTheStepHintAndShowsItFreeOnReopening()
    {
        GameManager.Instance.StartMission(MissionName.Mission2);
        StandIn.Run(0.5f);
        // With two tips, confirming the watch costs one, and the hint stays unlocked, so reopening
        // shows it with no second charge.
        GameDataManager.TipCount = 2;
        Bag.Btn_Tip();
        Window_Tips tips = Window<Window_Tips>(WindowName.Window_Tips);
        Assert.True(tips.m_WatchGo.activeSelf);
        // The hint text stays empty until it is paid for.
        Assert.Equal("", tips.m_TipText.text);
        tips.Btn_Watch();
        AssertCW("提示", "查看提示需要消耗1个提示，是否查看？", true);
        CW.Btn_CWYes();
        Assert.Equal(1, GameDataManager.TipCount);
        Assert.Equal("找到毛线球和鱼骨头。", tips.m_TipText.text);
        Assert.False(tips.m_WatchGo.activeSelf);
        tips.Btn_Close();
        Bag.Btn_Tip();
        Assert.Equal("找到毛线球和鱼骨头。", tips.m_TipText.text);
        Assert.False(tips.m_WatchGo.activeSelf);
        Assert.Equal(1, GameDataManager.TipCount);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void DialogsOkPanelsShowTheirTexts()
    {
        Window_CW cw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
        cw.ShowConnectionFailed();
        AssertCW("连接失败", "网络连接失败，请稍后再试。", false);
        // Yes also closes an OK-style dialog.
        cw.Btn_CWYes();
        Assert.False(cw.gameObject.activeSelf);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void ResultAndPausePromotionsOpenTheStoreOfTheirPicture()
    {
        Window_Result result = WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result);
        Window_Pause pause = WindowManager.Instance.OpenWindow<Window_Pause>(WindowName.Window_Pause);
        result.Btn_AdClick();
        pause.Btn_AdClick();
        // Each promotion's sprite must be one of AdManager's centre banner sprites, and its click
        // must log a store link built from that sprite's name.
        foreach (Image ad in new[] { result.m_MedAd, pause.m_MedAd })
        {
            Assert.Contains(ad.sprite, AdManager.Instance.m_CenterBannerSprite);
            Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.norvario." + ad.sprite.name + ".ggplay", StandIn.Logs);
        }
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void DialogBackToStartConfirmYesGoesToTheStartScreen()
    {
        GameManager.Instance.StartMission(MissionName.Mission2);
        StandIn.Run(0.5f);
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).BackToStartConfirm();
        AssertCW("提示", "确定要返回主页吗？本关进度将会丢失。", true);
        // Confirming returns to MissionBegin within 0.5 s.
        CW.Btn_CWYes();
        StandIn.Run(0.5f);
        Assert.Equal(MissionName.MissionBegin, MissionManager.Instance.m_MissionNow.m_MissionName);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void SettingSoundTurnsOffAndOn()
    {
        Window_Setting setting = WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);
        // Each click toggles IsOpenSound, with sprite 1 meaning off and sprite 0 meaning on.
        setting.Btn_SoundClick();
        Assert.False(GameDataManager.IsOpenSound);
        Assert.Same(setting.m_SoundSprites[1], setting.m_Sound.sprite);
        setting.Btn_SoundClick();
        Assert.True(GameDataManager.IsOpenSound);
        Assert.Same(setting.m_SoundSprites[0], setting.m_Sound.sprite);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void SettingLanguageCyclesOneToSevenWrapsAndRefreshesTexts()
    {
        // The dialog is opened first so that the language change can be seen refreshing its title.
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowConnectionFailed();
        Window_Setting setting = WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);
        Assert.Equal("简体中文", setting.m_LanguageText.text);
        // Language ids run from 1 to 7 and each click adds one, so 7 wraps to 1, and the open
        // dialog re-localises its title on each change.
        setting.Btn_LanguageClick();
        Assert.Equal(2, GameDataManager.Language);
        Assert.Equal("English", setting.m_LanguageText.text);
        Assert.Equal("Connection failed", CW.m_CWTitleText.text);
        for (int i = 3; i <= 7; i++)
            setting.Btn_LanguageClick();
        Assert.Equal(7, GameDataManager.Language);
        Assert.Equal("Русский", setting.m_LanguageText.text);
        setting.Btn_LanguageClick();
        Assert.Equal(1, GameDataManager.Language);
        Assert.Equal("简体中文", setting.m_LanguageText.text);
        Assert.Equal("连接失败", CW.m_CWTitleText.text);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void SettingLanguageLeavesATitleSetDirectlySinceAsItIs()
    {
        GameDataManager.UseTip(1, true);
        Bag.Btn_Home();
        // On the language change the content is re-localised to English, while the title, which
        // reads empty here, is left unchanged.
        WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting).Btn_LanguageClick();
        Assert.Equal("", CW.m_CWTitleText.text);
        Assert.Equal("Back to the title screen? Progress in this level will be lost.", CW.m_CWContent.text);
        Assert.Empty(StandIn.Exceptions);
    }
}
