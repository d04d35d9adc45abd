/*
 * Runs Handle on click, optionally only while m_SelectItemName is selected in the bag. Otherwise
 * it may show a can't-do text and briefly reveal a hint image.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OperationClick : OperationBase, IPointerClickHandler
{
    public string m_CantDoTopText;

    public string m_SelectItemTipName;

    public Image m_showHideImage;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!string.IsNullOrEmpty(m_SelectItemName))
        {
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            if (bag.IsSelect(m_SelectItemName))
            {
                Handle();
            }
            else
            {
                // When a tip item is set, the text appears only while that item is selected;
                // without one, any other selection, or none, shows it.
                if (!string.IsNullOrEmpty(m_SelectItemTipName))
                {
                    if (bag.IsSelect(m_SelectItemTipName))
                    {
                        if (!string.IsNullOrEmpty(m_CantDoTopText))
                        {
                            UIRoot.Instance.ShowTop(m_CantDoTopText);
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(m_CantDoTopText))
                    {
                        UIRoot.Instance.ShowTop(m_CantDoTopText);
                    }
                }
                if (m_showHideImage)
                {
                    m_showHideImage.Visiable();
                    // The callback given to DelayStart with 4 hides the hint image again.
                    CoroutineManager.Instance.DelayStart(4, () => {
                        m_showHideImage.InVisiable();
                    });
                }
            }
        }
        else
        {
            Handle();
        }
    }
}
