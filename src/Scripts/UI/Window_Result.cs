/*
 * Shows the end-of-mission result. Success and Failed pick which result panel is visible. Success
 * stores the next mission index as reached progress and hides Next on the final mission. Failed
 * counts failures and shows an interstitial ad on every third one. The buttons restart the
 * mission, start the next one, return to start or open links, including the link for the randomly
 * chosen ad sprite shown on open.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Result : WindowBase
{
    /// <summary>
    /// 无图广告
    /// </summary>
    public Image m_MedAd;
    /// <summary>
    /// 下一关Go
    /// </summary>
    public GameObject m_NextGo;
    /// <summary>
    /// 更多游戏Go
    /// </summary>
    public GameObject m_MoreGameGo;
    /// <summary>
    /// 成功/失败画面区
    /// </summary>
    public GameObject[] m_ResultGos;

    /// <summary>
    /// 游戏关卡上限数
    /// </summary>
    private int m_MaxMissionIndex;
    /// <summary>
    /// 其他(返回main)按钮
    /// </summary>
    public GameObject m_OtherButton;
    /// <summary>
    /// 广告索引
    /// </summary>
    private int m_AdIndex = -1;
    public override void Init(WindowName Name)
    {
        base.Init(Name);
        // The number of MissionName values, used as the mission count when deciding whether a next
        // mission exists.
        m_MaxMissionIndex = System.Enum.GetValues(typeof(MissionName)).Length;
    }
    public override void Open()
    {
        base.Open();
        UIRoot.Instance.m_LoadingBg.raycastTarget = false;
        AdManager.Instance.HideBannerAd();
        AdManager.Instance.ShowClueAd(false);
        m_AdIndex = new System.Random().Next(0, AdManager.Instance.m_CenterBannerSprite.Length);
        m_MedAd.sprite = AdManager.Instance.m_CenterBannerSprite[m_AdIndex];
        // The Other button stays hidden while the stored progress is 0.
        if (GameDataManager.Mission == 0)
        {
            m_OtherButton.SetActive(false);
        }
        else
        {
            m_OtherButton.SetActive(true);
        }
    }
    public override void Close()
    {
        base.Close();
        AdManager.Instance.HideClueAd();
    }
    /// <summary>
    /// 成功
    /// </summary>
    public void Success()
    {
        // Progress only grows: finishing the mission with enum value 2 stores 3 unless the stored
        // value is already higher.
        int index = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;

        if (index > GameDataManager.Mission)
            GameDataManager.Mission = index;

        m_ResultGos[0].SetActive(true);
        m_ResultGos[1].SetActive(false);

        // With 8 MissionName values, the mission with value 7 gives 8 >= 8, so Next is hidden and
        // More Games is shown instead.
        if ((int)MissionManager.Instance.m_MissionNow.m_MissionName + 1 >= m_MaxMissionIndex)
        {
            m_NextGo.SetActive(false);
            m_MoreGameGo.SetActive(true);
        }
        else
        {
            m_NextGo.SetActive(true);
            m_MoreGameGo.SetActive(false);
        }

        SoundManager.Instance.PlayEffect(SoundName.effect_success);
    }
    /// <summary>
    /// 失败
    /// </summary>
    public void Failed()
    {
        m_ResultGos[1].SetActive(true);
        m_ResultGos[0].SetActive(false);
        SoundManager.Instance.PlayEffect(SoundName.effect_failed);
        
        if (MissionManager.Instance.m_MissionNow.m_MissionName != MissionName.MissionBegin)
        {
            // Failures in MissionBegin aren't counted. Otherwise, the third counted failure resets
            // the count to 0 and shows an interstitial.
            GameDataManager.failureCount++;
            if (GameDataManager.failureCount >= 3)
            {
                GameDataManager.failureCount = 0;
                AdManager.Instance.ShowInterstitialAd(false);
            }
        }
    }
    /// <summary>
    /// 更多游戏按钮
    /// </summary>
    public void Btn_MoreGame()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        Application.OpenURL(AppConst.MoreGameUrl);
    }
    /// <summary>
    /// 评价按钮
    /// </summary>
    public void Btn_Like()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        Application.OpenURL(AppConst.LikeUrl);
    }
    /// <summary>
    /// 重玩按钮
    /// </summary>
    public void Btn_Restart()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        Close();

        // Mission4 in its fight state and Mission7 after m_Die restart in place. Every other case
        // restarts the whole mission through GameManager.
        if (MissionManager.Instance.m_MissionNow.m_MissionName == MissionName.Mission4)
        {
            Mission4 mission = (Mission4)MissionManager.Instance.m_MissionNow;

            if (mission.m_Fight)
            {
                mission.FightRestart();
                return;
            }
        }
        else if (MissionManager.Instance.m_MissionNow.m_MissionName == MissionName.Mission7)
        {
            Mission7 mission = (Mission7)MissionManager.Instance.m_MissionNow;

            if (mission.m_Die)
            {
                mission.Restart();
                return;
            }
        }

        GameManager.Instance.StartMission(MissionManager.Instance.m_MissionNow.m_MissionName);
    }
    /// <summary>
    /// 下一关按钮
    /// </summary>
    public void Btn_Next()
    {
        Close();

        SoundManager.Instance.PlayEffect(SoundName.effect_button);

        // The next mission is the current enum value plus 1. The interstitial is shown after the
        // new mission has been started.
        int index = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
        GameManager.Instance.StartMission((MissionName)index);
        if (index > 0)
        {
            AdManager.Instance.ShowInterstitialAd(false);
        }
    }
    /// <summary>
    /// 其他按钮
    /// </summary>
    public void Btn_Other()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        GameManager.Instance.BackToStart();
        Close();
    }
    public void Btn_AdClick()
    {

        SoundManager.Instance.PlayEffect(SoundName.effect_button);
      
        // m_AdIndex was set in Open, so the URL matches the ad sprite being displayed.
        Application.OpenURL(AppConst.AdUrls[m_AdIndex]);
    }
}
