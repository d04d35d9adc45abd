/*
 * Tests the ad, purchase and notification code. With no ad ready, the game's own banner and clue
 * images show and open a store page, and reward ads answer false. Purchases only answer true when
 * the test delivers payment through UnityPurchasing.DeliverPaid or AiBei_IAP.DeliverPaid. Purchase
 * tests switch backend by setting m_IAPtype and running IAPManager.Init again. Results are read
 * from StandIn.Logs, StandIn.Exceptions and widget state after time is advanced with StandIn.Run.
 */
using System;
using System.Collections.Generic;
using Norvario.SDK;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class SdkTests : GameTest
{
    /// <summary>
    /// This is the expected log prefix for opening a store page. The clicked sprite's name and a
    /// suffix complete it, so each banner sprite leads to its own page.
    /// </summary>
    const string Store = "OpenURL https://play.google.com/store/apps/details?id=com.norvario.";

    static void ClickOpensItsStore(Image image)
    {
        Assert.True(image.gameObject.activeSelf);
        Assert.Contains(image.sprite, AdManager.Instance.m_BottmBannerSprite);
        // The logs are cleared first so that a matching entry can only come from this click.
        StandIn.Logs.Clear();
        Click(image);
        Assert.Contains(Store + image.sprite.name + ".ggplay", StandIn.Logs);
    }

    static void UseIAP(IAPTYPE type)
    {
        NorvarioSDK.Instance.m_IAPtype = type;
        // Init runs again so that IAPManager works with the newly set type.
        IAPManager.Instance.Init();
    }

    [Fact]
    public void BannerAndClueWithNoAdReadyShowOwnImagesThatOpenTheirStore()
    {
        AdManager ad = AdManager.Instance;
        ClickOpensItsStore(ad.selfBannerAd_Image);
        ad.HideBannerAd();
        Assert.False(ad.selfBannerAd_Image.gameObject.activeSelf);

        ad.ShowClueAd();
        Assert.True(ad.selfClueObj.gameObject.activeSelf);
        ClickOpensItsStore(ad.selfClueAd_Image);
        Click(ad.selfClueObj);
        // Clicking the clue object closes both the object and its image.
        Assert.False(ad.selfClueObj.gameObject.activeSelf);
        Assert.False(ad.selfClueAd_Image.gameObject.activeSelf);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void InterstitialWithNoneReadyLeavesTheGameRunning()
    {
        StandIn.Logs.Clear();
        GameManager.Instance.Btn_Start();
        StandIn.Run(1);
        Assert.Contains("插页全部未准备好", StandIn.Logs);
        // Starting the game with no interstitial ready logs the not-ready line, leaves time
        // running at scale 1, and never marks an interstitial as showing.
        Assert.Equal(1, Time.timeScale);
        Assert.False(AdManager.Instance.m_IsInterstitial);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void RewardAdFromAdConfirmAnswersFalseAndAddsNoTips()
    {
        bool? answer = null;
        AdManager.Instance.ShowRewardAd(isSucc => answer = isSucc);
        // The callback ran before ShowRewardAd returned and answered false. A null answer would
        // fail this assertion too.
        Assert.False(answer);
        Window_CW cw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
        cw.ShowADConfirm();
        cw.Btn_CWYes();
        StandIn.Run(0.5f);
        // Confirming an ad from Window_CW, with no ad to watch, adds neither tips nor ad count.
        Assert.Equal(0, GameDataManager.TipCount);
        Assert.Equal(0, GameDataManager.AdCount);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void IAPManagerReadsConfigAndKeepsInstallTimeAcrossRuns()
    {
        Assert.DoesNotContain(StandIn.Logs, l => l.Contains("存档损坏"));
        Assert.Equal(45, IAPManager.Instance.GetBuyNumByID(3));
        // Product 3 grants 45, and an unknown ID gives -1.
        Assert.Equal(-1, IAPManager.Instance.GetBuyNumByID(9));
        long install = long.Parse(IAPManager.GetIAPSetttingData("InstallTime"));
        // The install time written at first boot is within 5 seconds of now.
        Assert.InRange(Tools.Timestamp() - install, 0, 5);
        IAPManager.SaveIAPSetting("InstallTime", "1000");

        // The test reboots on the same data path so that it can check the saved install time
        // survives.
        StandIn.Reset();
        Application.persistentDataPath = m_DataPath;
        Program.Boot();
        StandIn.Run(0.5f);
        Assert.Equal("1000", IAPManager.GetIAPSetttingData("InstallTime"));
        UseIAP(IAPTYPE.AiBei);
        // The same product shows "12" under AiBei and "$1.99" under GoogleAndIos.
        Assert.Equal("12", IAPManager.Instance.GetProdectPrice2(3));
        UseIAP(IAPTYPE.GoogleAndIos);
        Assert.Equal("$1.99", IAPManager.Instance.GetProdectPrice2(3));
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void PurchasesAnswerUnpaidUntilTheTestPays()
    {
        List<string> answers = new List<string>();
        Action<bool, IAPResult> pay = (paid, r) => answers.Add(paid + " " + r.BuyNum);
        IAPManager.Instance.BuyProduct(1, pay);
        StandIn.Run(31);
        // Under the starting backend, a purchase gets no answer at all within 31 seconds.
        Assert.Empty(answers);

        UseIAP(IAPTYPE.GoogleAndIos);
        IAPManager.Instance.BuyProduct(1, pay);
        // The loading icon shows during a purchase and is gone 0.1 seconds later.
        Assert.True(IAPLoading.Instance.loadingIcon.gameObject.activeSelf);
        StandIn.Run(0.1f);
        Assert.False(IAPLoading.Instance.loadingIcon.gameObject.activeSelf);
        IAPManager.Instance.BuyProduct(1, pay);
        UnityPurchasing.DeliverPaid("cat_coin1");
        StandIn.Run(31);
        IAPManager.Instance.RestoreTransaction();
        StandIn.Run(16);

        UseIAP(IAPTYPE.AiBei);
        IAPManager.Instance.BuyProduct(2, pay);
        AiBei_IAP.DeliverPaid(2);
        // Each answer records the paid flag and BuyNum: product 1 reports 20 and product 2 reports
        // 40. The two True entries line up with the two DeliverPaid calls.
        Assert.Equal(new[] { "False 20", "True 20", "False 20", "False 40", "True 40" }, answers);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void StoreItemsShowTitleAndPriceAndPromotionHidesAfterFourHours()
    {
        UseIAP(IAPTYPE.AiBei);
        // Install time is set 10 seconds short of four hours ago, so the promotion countdown
        // starts under 10 seconds, as the 00:00:0 prefix checks.
        IAPManager.SaveIAPSetting("InstallTime", (Tools.Timestamp() - 4 * 3600 + 10).ToString());
        Window_Store store = WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        StandIn.Run(0.5f);
        Transform item = store.m_StoreItems[2].transform;
        Assert.Equal("购买45个金币", item.Find("TitleText").GetComponent<Text>().text);
        Assert.Equal("12元", item.Find("MoneyText").GetComponent<Text>().text);
        Transform promotion = store.m_StoreItems[1].transform;
        Assert.StartsWith("00:00:0", promotion.Find("TimeText").GetComponent<Text>().text);
        StandIn.Run(10);
        // Ten seconds later, the promotion item has hidden itself and the other item is still
        // showing.
        Assert.False(promotion.gameObject.activeSelf);
        Assert.True(item.gameObject.activeSelf);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void StorePricesRefreshOnceUnityIAPIsSetUp()
    {
        UseIAP(IAPTYPE.AiBei);
        Window_Store store = WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        StandIn.Run(0.1f);
        Text price = store.m_StoreItems[2].transform.Find("MoneyText").GetComponent<Text>();
        Assert.Equal("12元", price.text);
        UseIAP(IAPTYPE.GoogleAndIos);
        //商店不知道价格
        Assert.Equal("元", price.text);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void NotificationCenterCallsTheObserversOfANameUntilRemoved()
    {
        List<string> calls = new List<string>();
        object a = new object(), b = new object();
        NotificationCenter center = NotificationCenter.Instance;
        // 通知途中自己退订，后面的照样收到
        center.addObserver(arg => { calls.Add("a" + arg); center.RemoveObserver(a); }, a, NotificationName.RefreshLanguage);
        center.addObserver(arg => calls.Add("b" + arg), b, NotificationName.RefreshLanguage);
        center.addObserver(arg => calls.Add("p" + arg), a, NotificationName.RefreshPrice);
        center.DoNotificationCenter(NotificationName.RefreshLanguage, 1);
        center.RemoveObserver(a);
        center.DoNotificationCenter(NotificationName.RefreshLanguage, 2);
        center.DoNotificationCenter(NotificationName.RefreshPrice, 3);
        center.RemoveObserver(b);
        center.DoNotificationCenter(NotificationName.RefreshLanguage, 4);
        // Notification 1 reaches a and then b. Notification 2 reaches only b. Notification 3
        // reaches nobody, because removing a dropped its RefreshPrice registration as well.
        // Notification 4 reaches nobody once b is removed.
        Assert.Equal(new[] { "a1", "b1", "b2" }, calls);
    }
}
