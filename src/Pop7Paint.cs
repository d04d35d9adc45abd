/*
 * Turns drag gestures into direction codes and matches them against a key. Pop7PaintDrag and the
 * matching Pop7RockerDrag lock the dragged element to the axis of its first movement and clamp it
 * near its start. On release they report 0 up, 1 right, 2 down or 3 left to Pop7Paint or Pop7Desk,
 * then snap back. A completed painting sequence frees the nail and slides it down, and closing the
 * popup afterwards calls the mission's OpenPaint.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Pop7Paint : PopBase
{
    public Image m_Paint;
    public Image m_Nail;
    public string m_Key;
    private string m_MyKey;

    public Mission7 m_Mission;

    public void Move(int index)
    {
        m_MyKey += index;
        // The entered moves must remain a substring of m_Key. For example, with key 0213, the
        // moves 0,2 keep matching, and a following 3 fails and restarts the entry as "3".
        if (m_Key.Contains(m_MyKey))
        {
            // If the entry still fits inside the key and has reached the key's length, the whole
            // key has been entered.
            if (m_MyKey.Length>=m_Key.Length)
            {
                m_Paint.raycastTarget = false;
                m_Nail.raycastTarget = true;
                m_Nail.rectTransform.DOAnchorPosY(-240, 0.25f);
                m_Mission.isOverPaint = true;
            }
        }
        else
        {
            m_MyKey = index.ToString();
        }
    }

    public override void Close()
    {
        base.Close();
        // isOverPaint delays OpenPaint until the popup closes, and clearing it means each
        // completion triggers OpenPaint only once.
        if (m_Mission.isOverPaint)
        {
            m_Mission.OpenPaint();
            m_Mission.isOverPaint = false;
        }
    }
}

public class Pop7PaintDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public int m_MaxDistance;

    bool m_IsVertical;//方向初始化

    Vector2 m_RegionPos;
    RectTransform m_Trans;
    public Pop7Paint m_Pop;
    private void Start()
    {
        m_Trans = GetComponent<RectTransform>();
        // The rest position is captured once, and all clamping and direction tests are measured
        // from it.
        m_RegionPos = m_Trans.anchoredPosition;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // The axis is chosen from the first drag delta alone, and a tie counts as horizontal.
        if (Mathf.Abs(eventData.delta.x) >= Mathf.Abs(eventData.delta.y))
        {
            m_IsVertical = false;
        }
        else
        {
            m_IsVertical = true;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (m_IsVertical)
        {
            float y = m_Trans.anchoredPosition.y + eventData.delta.y;
            // The position is clamped to within m_MaxDistance of the rest position, and the other
            // coordinate is pinned so the element moves on one axis only.
            y = Mathf.Clamp(y, m_RegionPos.y - m_MaxDistance, m_RegionPos.y + m_MaxDistance);
            m_Trans.anchoredPosition = new Vector2(m_RegionPos.x, y);
        }
        else
        {
            float x = m_Trans.anchoredPosition.x + eventData.delta.x;
            x = Mathf.Clamp(x, m_RegionPos.x - m_MaxDistance, m_RegionPos.x + m_MaxDistance);
            m_Trans.anchoredPosition = new Vector2(x, m_RegionPos.y);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (m_IsVertical)
        {
            // Only the sign of the offset matters. Any upward offset reports 0, and a drag
            // released exactly at the start reports 2 (or 3 on the horizontal axis).
            if (m_Trans.anchoredPosition.y - m_RegionPos.y > 0)
            {
                m_Pop.Move(0);
            }
            else
            {
                m_Pop.Move(2);
            }
        }
        else
        {
            if (m_Trans.anchoredPosition.x - m_RegionPos.x > 0)
            {
                m_Pop.Move(1);
            }
            else
            {
                m_Pop.Move(3);
            }
        }
        m_Trans.anchoredPosition = m_RegionPos;
    }
}

/// <summary>
/// Uses the same gesture handling as Pop7PaintDrag, but the moves go to Pop7Desk.
/// </summary>
public class Pop7RockerDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public int m_MaxDistance;

    bool m_IsVertical;//方向初始化

    Vector2 m_RegionPos;
    RectTransform m_Trans;
    public Pop7Desk m_Pop;
    private void Start()
    {
        m_Trans = GetComponent<RectTransform>();
        m_RegionPos = m_Trans.anchoredPosition;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (Mathf.Abs(eventData.delta.x) >= Mathf.Abs(eventData.delta.y))
        {
            m_IsVertical = false;
        }
        else
        {
            m_IsVertical = true;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (m_IsVertical)
        {
            float y = m_Trans.anchoredPosition.y + eventData.delta.y;
            y = Mathf.Clamp(y, m_RegionPos.y - m_MaxDistance, m_RegionPos.y + m_MaxDistance);
            m_Trans.anchoredPosition = new Vector2(m_RegionPos.x, y);
        }
        else
        {
           float x = m_Trans.anchoredPosition.x + eventData.delta.x;
            x = Mathf.Clamp(x, m_RegionPos.x - m_MaxDistance, m_RegionPos.x + m_MaxDistance);
            m_Trans.anchoredPosition = new Vector2(x, m_RegionPos.y);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (m_IsVertical)
        {
            if (m_Trans.anchoredPosition.y - m_RegionPos.y > 0)
            {
                m_Pop.Move(0);
            }else
            {
                m_Pop.Move(2);
            }
            
        }
        else
        {
            if (m_Trans.anchoredPosition.x - m_RegionPos.x > 0)
            {
                m_Pop.Move(1);
            }
            else
            {
                m_Pop.Move(3);
            }
        }
        m_Trans.anchoredPosition = m_RegionPos;
    }
}
