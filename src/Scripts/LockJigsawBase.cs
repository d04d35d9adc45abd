/*
 * Jigsaw lock whose triggers are draggable pieces. It moves the dragged piece, clamped to that
 * piece's range, and snaps it to its target when dropped within tolerance. It opens once no piece
 * still takes clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class LockJigsawBase : LockBase {
	///丢失精度计算值
	public float m_Tolerance;

	private RectTransform m_DragItemTrans;
	public override void Init (params string[] itemName)
	{
		base.Init (itemName);
		for (int i = 0; i < m_Triggers.Length; i++) {
			//脚本添加
			m_Triggers[i].GetComponent<LockJigsawDragItem>().Init(this);
		}
	}

	public void DragBegin(LockJigsawDragItem Item)
	{
		m_DragItemTrans =Item.GetComponent<RectTransform> ();
		m_DragItemTrans.SetAsLastSibling ();
	}
	public void DragMove(LockJigsawDragItem Item, Vector2 Delta)
	{
		// Only half the pointer delta is applied, so the piece moves at half the pointer's speed,
		// then it is clamped to the item's min and max.
		m_DragItemTrans.anchoredPosition += (Delta/2);
		Vector2 rPos = m_DragItemTrans.anchoredPosition;
		rPos.x = Mathf.Clamp (rPos.x, Item.m_MinPos.x, Item.m_MaxPos.x);
		rPos.y = Mathf.Clamp(rPos.y, Item.m_MinPos.y, Item.m_MaxPos.y);
		m_DragItemTrans.anchoredPosition = rPos;
	}
	public void DragEnd(LockJigsawDragItem Item)
	{
		Vector2 rPos = m_DragItemTrans.anchoredPosition-Item.m_TargetPos;
		// Per-axis check, for example with a tolerance of 10: (105, -3) against the target (100,
		// 0) gives an offset of (5, -3) and snaps. A piece dropped further away stays where it was
		// dropped.
		if (Mathf.Abs (rPos.x) <= m_Tolerance && Mathf.Abs (rPos.y) <= m_Tolerance) {
			Item.GetComponent<Image> ().raycastTarget = false;
			///回弹到指定位置
			m_DragItemTrans.DOAnchorPos (Item.m_TargetPos, 0.25f)
				.OnComplete(()=>{
					for(int i=0;i<m_Triggers.Length;i++)
					{
						// Placed pieces have raycastTarget off, so any piece still on means the
						// puzzle is unfinished.
						if(m_Triggers[i].raycastTarget)
						{
							return;
						}
					}
					LockOpen();
				});
		}
	}
}
