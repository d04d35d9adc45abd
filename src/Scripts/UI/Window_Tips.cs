/*
 * Shows the hint for the current mission step. Its id is built from the mission number and step. A
 * PlayerPrefs flag under that same key records whether it was unlocked. Unlocking goes through
 * Window_CW's ShowWatchTip, whose callback sets the flag and redraws.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Tips : WindowBase
{
    /// <summary>
    /// 提示文本
    /// </summary>
    public Text m_TipText;
    /// <summary>
    /// 付费查看按钮(没看过的提示)
    /// </summary>
    public GameObject m_WatchGo;
    /// <summary>
    /// 当前提示id：tip关卡_步骤，也是记录已看过的key
    /// </summary>
    private string m_TipID;

    public override void Open()
    {
        base.Open();
        MissionBase mission = MissionManager.Instance.m_MissionNow;
        // Mission3 at step 2 gives "tip3_2", since the enum counts MissionBegin as 0.
        m_TipID = "tip" + (int)mission.m_MissionName + "_" + mission.m_StepNow;
        Refresh();
    }

    private void Refresh()
    {
        bool seen = PlayerPrefs.GetInt(m_TipID, 0) == 1;
        m_WatchGo.SetActive(!seen);
        // The text is looked up only once seen, so an id missing from the table throws only then.
        m_TipText.text = seen ? LanguageManager.Instance.GetText(m_TipID) : string.Empty;
    }

    public void Btn_Watch()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowWatchTip(1, () =>
        {
            PlayerPrefs.SetInt(m_TipID, 1);
            Refresh();
        });
    }

    public void Btn_Close()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        Close();
    }
}
