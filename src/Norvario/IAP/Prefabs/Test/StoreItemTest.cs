/*
 * Drives one shop button. It finds its title, price and optional countdown texts among its
 * children, fills them from IAPManager, and starts a purchase on click, then passes the result to
 * OnBuyCallBack. It listens for RefreshPrice and RefreshLanguage through NotificationCenter and
 * unregisters when destroyed. A button with a TimeText child is a promotion that hides when the
 * countdown from the saved InstallTime ends or a BuyPromotion flag is set.
 */
using System;
using Norvario.SDK;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 测试 商店物品
/// </summary>
public class StoreItemTest : MonoBehaviour
{

    /// <summary>
    /// 购买ID
    /// </summary>
    public int m_ID;


    /// <summary>
    /// 数量的话
    /// </summary>
    private Text mTitle;
    private Text mPrice;

    /// <summary>
    /// 倒计时
    /// </summary>
    private Text mTimeText;
    /// <summary>
    /// 倒计时 剩余 时间
    /// </summary>
    private float m_TimeLeft;



    /// <summary>
    /// 物品
    /// </summary>
    [HideInInspector]
    public IAPItem iapItem;

    /// <summary>
    /// 购买回调
    /// </summary>
    public System.Action<bool,StoreItemTest> OnBuyCallBack;


    private void Start()
    {
        //尝试找到对应的文本
        if (transform.Find("TitleText") != null)
        {
            mTitle = transform.Find("TitleText").gameObject.GetComponent<Text>();
        }
        else if (transform.Find("NumText") != null)
        {
            mTitle = transform.Find("NumText").gameObject.GetComponent<Text>();
        }

        //找价格显示
        if (transform.Find("MoneyText") != null)
        {
            mPrice = transform.Find("MoneyText").gameObject.GetComponent<Text>();
        }

        //倒计时
        Transform _timeText = transform.Find("TimeText");
        if (_timeText != null)
        {
            mTimeText = _timeText.gameObject.GetComponent<Text>();

            long _beginTime = Norvario.SDK.Tools.Timestamp();
            string _saveTime = IAPManager.GetIAPSetttingData("InstallTime");
            // Needs IAPManager.Init to have stored InstallTime first, because long.Parse throws on
            // an empty value.
            long _InstallTime = long.Parse(_saveTime);  
            // The remaining promotion time is 4 * 3600 minus the timestamp difference: a
            // difference of 3600 leaves 14400 - 3600 = 10800.
            m_TimeLeft = 4 * 3600 - (_beginTime - _InstallTime);

            if (m_TimeLeft < 0 || IAPManager.GetIAPSettting("BuyPromotion"))
            {
                // Deactivating does not stop the rest of Start, so the click listener and the
                // observers are still attached.
                gameObject.SetActive(false);
            }
        }

        //优惠购买
        if (IAPManager.GetIAPSettting("BuyPromotion2"))
        {
            gameObject.SetActive(false);
        }


        gameObject.GetComponent<Button>().onClick.AddListener(BuyProduct);
        LanguageTitle();
        RefreshPrice(null);

        iapItem = IAPManager.Instance.GetIAPItemByID(m_ID);

        NotificationCenter.Instance.addObserver(RefreshPrice, this, NotificationName.RefreshPrice);
        NotificationCenter.Instance.addObserver(RefreshLanganger, this, NotificationName.RefreshLanguage);
    }

    private void OnDestroy()
    {
        NotificationCenter.Instance.RemoveObserver(this);
    }

    private void RefreshLanganger(object obj)
    {
        LanguageTitle();
    }

    private void LanguageTitle()
    {
        string LanguageBuynum = "购买[num]个金币";
        int num = IAPManager.Instance.GetBuyNumByID(m_ID);
        mTitle.text = LanguageBuynum.Replace("[num]", num.ToString());
    }

    public void RefreshPrice(object obj)
    {
        // An empty price shows only the 元 suffix; the RefreshPrice notification sent after the
        // store initializes redraws it.
        mPrice.text = IAPManager.Instance.GetProdectPrice(m_ID) + "元";
    }

    private void FixedUpdate()
    {
        if (mTimeText != null && gameObject.activeInHierarchy)
        {
            // Subtracts the seconds since app startup, so the countdown runs from launch. With
            // m_TimeLeft at 10800, 60 seconds after startup it shows 10740, formatted as 02:59:00.
            int _leftTime = (int)(m_TimeLeft - Time.realtimeSinceStartup);

            if (m_TimeLeft > 0 && _leftTime > 0)
            {
                TimeSpan timeSpan = new TimeSpan(0, 0, 0, _leftTime);
                mTimeText.text = string.Format("{0:hh\\:mm\\:ss}", timeSpan);
            }
            else
            {
                //隐藏促销商品
                gameObject.SetActive(false);
            }
        }
    }


    private void BuyProduct()
    {
        IAPManager.Instance.BuyProduct(m_ID, (bool isSuss, IAPResult iapItem) =>
        {
            BuyResult(m_ID, isSuss, iapItem);
        });
    }

    private void BuyResult(int ID, bool isSuss, IAPResult m_iapItem)
    {
        if (OnBuyCallBack != null)
        {
            // Passes this component rather than the IAPResult, so the receiver reads m_ID or
            // iapItem to learn what was bought.
            OnBuyCallBack(isSuss,this);
        }
        else
        {
            Debug.LogError("-----------请设置 OnBuyCallBack 回调!---------------");
        }
    }
}
