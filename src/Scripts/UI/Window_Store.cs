/*
 * Store window. Init makes each store item report purchases here, and a successful buy grants as
 * many tips as IAPManager gives for the item's id. Open hides the review entry once the player has
 * reviewed. The ad button chooses which Window_CW prompt to show, and Close runs a one-shot
 * callback.
 */
using System;
using UnityEngine;

public class Window_Store : WindowBase
{
    /// <summary>
    /// 看广告次数上限
    /// </summary>
    private const int AdMaxCount = 5;
    /// <summary>
    /// 关闭时的回调(调用一次后清空)
    /// </summary>
    public Action m_CloseCallBack;
    /// <summary>
    /// 评价入口
    /// </summary>
    public GameObject m_EvaluateGo;
    /// <summary>
    /// 商品
    /// </summary>
    public StoreItemTest[] m_StoreItems;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        for (int i = 0; i < m_StoreItems.Length; i++)
        {
            // The handler is assigned, not added, so running Init again doesn't stack calls.
            m_StoreItems[i].OnBuyCallBack = OnBuy;
        }
    }

    public override void Open()
    {
        base.Open();
        // Checked on each Open, so the entry disappears the next time the store opens after
        // IsApprise is saved.
        m_EvaluateGo.SetActive(!GameDataManager.IsApprise);
    }

    public override void Close()
    {
        base.Close();
        Action callBack = m_CloseCallBack;
        // Cleared before the call, so the old callback never runs twice. A callback that sets a
        // new one, for example by reopening the store, keeps it.
        m_CloseCallBack = null;
        if (callBack != null)
        {
            callBack();
        }
    }

    private void OnBuy(bool IsSucc, StoreItemTest Item)
    {
        // A failed purchase grants and shows nothing here.
        if (IsSucc)
        {
            GameDataManager.RewardTip(IAPManager.Instance.GetBuyNumByID(Item.m_ID));
        }
    }

    public void Btn_Evaluate()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowAppraiseConfirm();
    }

    public void Btn_WatchAd()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        Window_CW cw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
        // The cap comes first: with AdCount at 5 or more, the limit prompt shows even if an ad is
        // ready.
        if (GameDataManager.AdCount >= AdMaxCount)
        {
            cw.ShowADMaxConfirm();
        }
        else if (!AdManager.Instance.IsRewardAdOk())
        {
            cw.ShowAdNotReady();
        }
        else
        {
            cw.ShowADConfirm();
        }
    }

    public void Btn_Close()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        Close();
    }
}
