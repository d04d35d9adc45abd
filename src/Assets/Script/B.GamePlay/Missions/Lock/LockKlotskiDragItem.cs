/*
 * Forwards the pointer drag events of one block to the lock that owns it. m_Lock is set only by
 * Init, which LockKlotskiBase.Init calls, so a drag before that throws on the null reference.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 拖拽物体本身组件
/// </summary>
public class LockKlotskiDragItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    //组件
    private LockKlotskiBase m_Lock;
    //占任意格子
    public int m_PosX;
    /// <summary>
    /// Origin cell of the block, counted from the left and from the top.
    /// </summary>
    public int m_PosY;
    //尺寸
    public int m_SizeX;
    public int m_SizeY;
    //拖动方式
    public int m_MoveType;

    public void Init(LockKlotskiBase Lock)
    {
        m_Lock = Lock;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        m_Lock.DragBegin(this);
    }

    public void OnDrag(PointerEventData eventData)
    {
        m_Lock.DragMove(this, eventData.delta);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        m_Lock.DragEnd(this);
    }
}
