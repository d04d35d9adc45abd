/*
 * Pops a paw up at Pos and, unless clicked, shrinks it away after 1.75 s and reports it to the
 * panel through Finsh. A click kills that timeout, so only CatPawClick reaches the panel, and the
 * paw shrinks after 0.5 s.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class CatPawItem : MonoBehaviour, IPointerClickHandler {

	public Image m_Trigger;
	public PlayFrameBySprites m_Anim;

	Panel4Fight m_Panel;

	public void Init(Panel4Fight Panel, Vector2 Pos) {
		m_Panel = Panel;
		RectTransform trans = GetComponent<RectTransform>();
		// Killing first stops a reused paw's pending shrink from an earlier Init from calling
		// Finsh early.
		trans.DOKill();
		trans.anchoredPosition = Pos;
		trans.localScale = Vector3.zero;
		m_Trigger.raycastTarget = true;
		trans.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
		// 停留太久：缩回并算失败
		trans.DOScale(Vector3.zero, 0.25f).SetDelay(1.5f).OnComplete(() => {
			m_Panel.Finsh(this);
		});
	}

	public void OnPointerClick(PointerEventData eventData) {
		RectTransform trans = GetComponent<RectTransform>();
		trans.DOKill();
		m_Panel.CatPawClick(this);
		trans.DOScale(Vector3.zero, 0.25f).SetDelay(0.5f);
	}
}
