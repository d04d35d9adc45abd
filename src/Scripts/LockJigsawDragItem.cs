/*
 * Forwards the Unity drag events of one jigsaw piece to its owning LockJigsawBase. It also holds
 * that piece's target position and drag range, which default to ±265 on each axis.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
/// <summary>
/// Lock jigsaw dragitem. 挂载到需要拖动的部件
/// </summary>
public class LockJigsawDragItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
	private LockJigsawBase m_Lock;
	///松手则如果重叠弹回到指定位置
	public Vector2 m_TargetPos;
	///最大拖动位置
	public Vector2 m_MaxPos = new Vector2(265,265);
	///最小拖动位置
	public Vector2 m_MinPos = new Vector2(-265,-265);
	
	public void Init(LockJigsawBase Lock)
	{
		// Init must run before any drag, or the event handlers have no lock to call.
		m_Lock = Lock;
	}
		
	public void OnBeginDrag(PointerEventData eventData)
	{
		///将拖动的对象传给LockJigsawBase进行设置
		m_Lock.DragBegin (this);
	}
	
	public void OnDrag(PointerEventData eventData)
	{
		m_Lock.DragMove (this, eventData.delta);
	}
	
	public void OnEndDrag(PointerEventData eventData)
	{
		///计算拖动对象和指定位置的距离，如果在指定范围内则吸附到指定位置
		m_Lock.DragEnd (this);
	}
}
