/*
 * Clicking a turnip raises it 90 units over 1 s and enables its hole. Clicking hole 0 shows the
 * iron, while other holes hide it, before opening the hole popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Pop5Robocon : PopBase {

	public Image[] m_Turnips;
	public Image[] m_HoleTriggers;
	public Image m_Iron;
	public PopBase m_Hole;

	public void Btn_TurnipClick(int index) {
		m_Turnips[index].raycastTarget = false;
		m_HoleTriggers[index].raycastTarget = true;
		m_Turnips[index].rectTransform.DOAnchorPosY(m_Turnips[index].rectTransform.anchoredPosition.y + 90, 1);
	}

	public void Btn_HoleClick(int index) {
		if (index == 0) {
			m_Iron.enabled = true;
		} else {
			m_Iron.enabled = false;
		}
		m_Hole.Btn_Open();
	}
}
