// Stand-in for the Pangle (穿山甲) ad wrapper TTAdsMgr, headless: it initialises, but no reward ad ever loads.
using System;

public class TTAdsMgr
{
    private static TTAdsMgr m_Instance;
    public static TTAdsMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new TTAdsMgr();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 激励广告结果回调
    /// </summary>
    public Action<bool> OnAdRewarded;

    public bool IsInitOk { get; private set; }

    public void Init()
    {
        IsInitOk = true;
    }

    public bool IsRewardAdLoadReady()
    {
        return false;
    }

    //没有广告可播: 回答未奖励
    public void ShowRewardAd()
    {
        if (OnAdRewarded != null)
        {
            OnAdRewarded(false);
        }
    }
}
