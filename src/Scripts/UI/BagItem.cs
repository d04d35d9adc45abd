/*
 * One pooled bag slot. Refresh shows an item's sprite and activates the slot. Clear deselects it,
 * forgets the item and hides it for reuse. A click passes the slot to the Window_Bag given to
 * Init, which must run first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 背包里的一个物品
/// </summary>
public class BagItem : MonoBehaviour, IPointerClickHandler
{
    public ItemInfo m_Info;
    public Image m_Icon;
    /// <summary>
    /// 点击区
    /// </summary>
    public Image m_Trigger;
    public RectTransform m_IconTrans;

    private Window_Bag m_Bag;

    public void Init(Window_Bag Bag)
    {
        m_Bag = Bag;
    }

    public void Refresh(ItemInfo Info)
    {
        m_Info = Info;
        m_Icon.sprite = Info.m_Sprite;
        gameObject.SetActive(true);
    }

    public void Select()
    {
        // Selection shows only as the icon at 1.2 scale; UnSelect puts it back to 1.
        m_IconTrans.localScale = Vector3.one * 1.2f;
    }

    public void UnSelect()
    {
        m_IconTrans.localScale = Vector3.one;
    }

    /// <summary>
    /// 回收到池里
    /// </summary>
    public void Clear()
    {
        UnSelect();
        m_Info = null;
        gameObject.SetActive(false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        m_Bag.SelectItem(this);
    }
}
