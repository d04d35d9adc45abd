// Stand-in for the Vungle Unity plugin, headless: it initialises, but no ad ever loads, so none is ever available.
using System;

public class AdFinishedEventArgs : EventArgs
{
    public bool IsCompletedView;
    public double TimeWatched;
    public bool WasCallToActionClicked;
}

public class Vungle
{
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action onInitializeEvent;

    public static void init(string appId, string[] placements)
    {
        if (onInitializeEvent != null)
        {
            onInitializeEvent();
        }
    }

    //没有网络: 什么也加载不到
    public static void loadAd(string placementId)
    {
    }

    public static bool isAdvertAvailable(string placementId)
    {
        return false;
    }

    //没有广告可播
    public static void playAd(string placementId)
    {
    }
}
