/*
 * UI helpers. Some show or hide an Image, at once or by a 0.5 s fade, and switch its click target
 * with it. Others set text by TextID so LanguageManager can refresh it, or type dialogue over a
 * time that grows with its length.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class Extension
{
    /// <summary>
    /// 显示并可点击
    /// </summary>
    public static void Visiable(this Image Image)
    {
        Color color = Image.color;
        color.a = 1;
        Image.color = color;
        Image.raycastTarget = true;
    }
    /// <summary>
    /// 隐藏并不可点击
    /// </summary>
    public static void InVisiable(this Image Image)
    {
        Color color = Image.color;
        color.a = 0;
        Image.color = color;
        Image.raycastTarget = false;
    }
    /// <summary>
    /// 淡入
    /// </summary>
    public static Tweener Show(this Image Image)
    {
        // raycastTarget changes at once, not when the fade ends, so a fading-in image takes clicks
        // straight away.
        Image.raycastTarget = true;
        return Image.DOFade(1, 0.5f);
    }
    /// <summary>
    /// 淡出
    /// </summary>
    public static Tweener Hide(this Image Image)
    {
        // A fading-out image stops taking clicks at once.
        Image.raycastTarget = false;
        return Image.DOFade(0, 0.5f);
    }

    public static void SetActive(this Image Image, bool Active)
    {
        Image.gameObject.SetActive(Active);
    }

    /// <summary>
    /// 按id设置文本，切换语言时刷新
    /// </summary>
    public static void SetText(this Text Text, TextID ID)
    {
        // The indexer adds or replaces, so a Text set twice is refreshed with only its last id.
        LanguageManager.Instance.m_TextIDs[Text] = ID;
        Text.text = LanguageManager.Instance.GetText(((int)ID).ToString());
    }

    /// <summary>
    /// 打字机效果显示对话
    /// </summary>
    public static void SetChatText(this Text Text, string Content, float Time)
    {
        // Clearing first makes DOText type over an empty string rather than over the previous
        // line.
        Text.text = string.Empty;
        Text.DOText(Content, Time);
    }
    /// <summary>
    /// 按id显示对话，返回用时
    /// </summary>
    public static float SetChatText(this Text Text, string ID)
    {
        string content = LanguageManager.Instance.GetText(ID);
        // Time is length times ChatSpeed: a 20-character line would take 1 s if ChatSpeed were
        // 0.05.
        float time = content.Length * AppConst.ChatSpeed;
        Text.SetChatText(content, time);
        return time;
    }
}
