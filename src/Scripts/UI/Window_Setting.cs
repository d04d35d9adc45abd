/*
 * Handles the start settings screen: a sound toggle that writes GameDataManager.IsOpenSound and
 * starts or stops SoundManager, and a button that cycles the language setting and refreshes all
 * texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Setting : WindowBase
{
    /// <summary>
    /// 用于开关声音的Image
    /// </summary>
    public Image m_Sound;
    /// <summary>
    /// 支持的语言文本
    /// </summary>
    public Text m_LanguageText;
    /// <summary>
    /// 声音的Sprite
    /// </summary>
    public Sprite[] m_SoundSprites;
    
    public override void Init(WindowName Name)
    {
        base.Init(Name);

        m_LanguageText.text = LanguageManager.Instance.GetText("10000");
    }

    public void Btn_SoundClick()
    {
        if (GameDataManager.IsOpenSound)
        {
            GameDataManager.IsOpenSound = false;
            m_Sound.sprite = m_SoundSprites[1];
            SoundManager.Instance.StopSound();
        }
        else
        {
            GameDataManager.IsOpenSound = true;
            m_Sound.sprite = m_SoundSprites[0];
            SoundManager.Instance.StartSound();
            SoundManager.Instance.PlayEffect(SoundName.effect_button);
        }
    }

    public void Btn_LanguageClick()
    {
        // Cycles through the values 1 to 7: 3 becomes 4, and 7 becomes 8 % 8 = 0, which the clamp
        // raises back to 1.
        GameDataManager.Language = Mathf.Clamp((GameDataManager.Language + 1) % 8, 1, 7);

        // Texts are refreshed after the language changes; the label is then fetched again in the
        // new language.
        LanguageManager.Instance.RefreshTexts();

        m_LanguageText.text = LanguageManager.Instance.GetText("10000");
    }
}
