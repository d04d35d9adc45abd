// Stand-in for the AiBei (爱贝) payment SDK bridge AiBei_IAP, headless: every purchase answers unpaid.
using System;

public static class AiBei_IAP
{
    static Action<bool, string> s_BuyCall;

    public static void init(string appId, string appvKey, string platpKey, string other)
    {
    }

    //付款未完成
    public static void BuyProduct(int id, Action<bool, string> buyCall)
    {
        s_BuyCall = buyCall;
        buyCall(false, id.ToString());
    }

    /// <summary>
    /// 只供测试调用: 对最近一次购买回答已付款
    /// </summary>
    public static void DeliverPaid(int id)
    {
        s_BuyCall(true, id.ToString());
    }
}
