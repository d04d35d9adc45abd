/*
 * Pauses gameplay while shown: Open sets the game time scale to 0 and swaps the bag banner for a
 * clue ad, and Close reverses both. A random centre-banner sprite is shown, and its index is kept
 * so the ad button opens the URL at that index.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Window_Pause : WindowBase
{
    public Image m_MedAd;

    private int m_AdIndex = -1;
    public override void Init(WindowName Name)
    {
        base.Init(Name);
    }

    public override void Open()
    {
        base.Open();
        GameManager.Instance.GameTimeScale(0);
        AdManager.Instance.HideBannerAd();
        AdManager.Instance.ShowClueAd(false);
        // The range upper bound is exclusive, so the index is valid for m_CenterBannerSprite. The
        // same index then selects from AppConst.AdUrls in Btn_AdClick.
        m_AdIndex = new System.Random().Next(0, AdManager.Instance.m_CenterBannerSprite.Length);
        m_MedAd.sprite = AdManager.Instance.m_CenterBannerSprite[m_AdIndex];
    }
    public override void Close()
    {
        base.Close();
        GameManager.Instance.GameTimeScale(1);
        AdManager.Instance.HideClueAd();
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);

        // The banner is restored only if the bag window exists and is active.
        if (bag != null && bag.gameObject.activeInHierarchy)
        {
            bag.ShowBanner();
        }
    }
    public void Btn_AdClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);

        Application.OpenURL(AppConst.AdUrls[m_AdIndex]);
    }
    
}
