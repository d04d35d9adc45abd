/*
 * Tutorial overlay that moves and sizes a square highlight button, shows text by id, and runs a
 * stored callback once when the button is pressed. Init must run before this to wire the button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新手引导：高亮一处，点击后回调
/// </summary>
public class Guide : MonoBehaviour
{
    /// <summary>
    /// 高亮的点击区
    /// </summary>
    public Button m_Highlight;
    /// <summary>
    /// 引导文本
    /// </summary>
    public Text m_Text;

    private Action m_OnClick;

    public void Init()
    {
        m_Highlight.onClick.AddListener(Btn_Click);
        gameObject.SetActive(false);
    }

    public void InitClick(Vector2 Position, float Size, string TextID, Action OnClick)
    {
        RectTransform trans = m_Highlight.GetComponent<RectTransform>();
        trans.anchoredPosition = Position;
        trans.sizeDelta = new Vector2(Size, Size);
        m_Text.text = LanguageManager.Instance.GetText(TextID);
        m_OnClick = OnClick;
    }

    public void Btn_Click()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_button);
        // The callback is cleared before it runs. A second press then does nothing, and a callback
        // that calls InitClick for the next step keeps the new callback.
        Action onClick = m_OnClick;
        m_OnClick = null;
        if (onClick != null)
        {
            onClick();
        }
    }
}
