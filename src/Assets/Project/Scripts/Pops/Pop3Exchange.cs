/*
 * A swap puzzle that pairs four large fish images with four large drug images. `m_NowSelect`
 * records which side holds a pending pick: 0 means none, 1 means fish and -1 means drug.
 * `m_SelectIndex` records which slot is picked. Clicking the other side tries a match, where drug
 * slot i fits fish slot j when `m_DrugSort[i] == m_FishSort[j]`. When all four drug slots are
 * marked done, the mission is sent `TradeComplete` and the popup closes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Pop3Exchange : LockSpriteBase {

	public Image[] m_DrugsBig;
	public Image[] m_FishsBig;
	public Image[] m_Drugs;
	public Image[] m_Fishs;
	public Image m_SuitCaseTrigger;

	private int[] m_FishSort = new int[] { 0, 1, 2, 3 };
	/// <summary>
	/// For example, drug 0 has the value 1 and matches fish 1, while drug 1 has the value 3 and
	/// matches fish 3.
	/// </summary>
	private int[] m_DrugSort = new int[] { 1, 3, 2, 0 };
	/// <summary>
	/// Indexed by drug slot, this array is toggled on each swap rather than set. Swapping the same
	/// pair again swaps the sprites back and clears the flag.
	/// </summary>
	private bool[] m_Finish = new bool[4];

	private int m_SelectIndex = -1;
	private int m_NowSelect = 0;
	public bool isFish;

	public override void LockOpen() {
		base.LockOpen();

		// The loop is bounded by the fish array's length, so `m_DrugsBig` must have at least as
		// many entries.
		for (int i = 0; i < m_FishsBig.Length; i++) {
			// The loop variable is copied so each listener keeps its own index instead of sharing
			// the final value of `i`.
			int index = i;
			m_FishsBig[i].gameObject.AddComponent<Button>().onClick.AddListener(() => {
				Btn_FishClick(index);
			});
			m_DrugsBig[i].gameObject.AddComponent<Button>().onClick.AddListener(() => {
				Btn_DrugClick(index);
			});
		}

	}
	public void Btn_FishClick(int index) {
		// A fish is already pending. Clicking it again deselects it, while clicking another fish
		// moves the grey highlight to that one.
		if (m_NowSelect == 1) {
			if (m_SelectIndex == index) {
				m_FishsBig[m_SelectIndex].color = Color.white;
				m_NowSelect = 0;
				m_SelectIndex = -1;
			}
			else if (m_SelectIndex == -1) {
				m_FishsBig[index].color = Color.grey;
				m_SelectIndex = index;
			}
			else {
				m_FishsBig[m_SelectIndex].color = Color.white;
				m_FishsBig[index].color = Color.grey;
				m_SelectIndex = index;
			}
		}
		else if (m_NowSelect == 0) {
			m_FishsBig[index].color = Color.grey;
			m_NowSelect = 1;
			m_SelectIndex = index;
		}
		else {
			// A drug is pending, so this click tries to pair that drug with the clicked fish.
			if (m_DrugSort[m_SelectIndex] == m_FishSort[index]) {
				Sprite drugSprite = m_DrugsBig[m_SelectIndex].sprite;
				Sprite fishSprite = m_FishsBig[index].sprite;
				// The sprites are exchanged on both the large and small images, so the two views
				// stay in step.
				m_DrugsBig[m_SelectIndex].sprite = m_Drugs[m_SelectIndex].sprite = fishSprite;
				m_FishsBig[index].sprite = m_Fishs[index].sprite = drugSprite;
				m_Finish[m_SelectIndex] = !m_Finish[m_SelectIndex];
				m_DrugsBig[m_SelectIndex].color = Color.white;
				m_SelectIndex = -1;
				m_NowSelect = 0;
				for (int i = 0; i < m_Finish.Length; i++) {
					if (!m_Finish[i]) {
						return;
					}
				}
				m_SuitCaseTrigger.raycastTarget = false;
				// `DontRequireReceiver` makes the message a no-op if the current mission has no
				// `TradeComplete` method.
				MissionManager.Instance.m_MissionNow.SendMessage("TradeComplete", SendMessageOptions.DontRequireReceiver);
				Btn_Close();
			} else {
				// On a mismatch the drug stays selected, so the player can try another fish.
				UIRoot.Instance.ShowTop("10089");
			}
		}
	}

	public void SetM3Fish() {
		Debug.Log("SetM3Fish");
	}

	public override void Btn_Open() {
		base.Btn_Open();
		if (!isFish) {
			UIRoot.Instance.ShowTop("10070");
		} else if (m_LockOpend) {
			UIRoot.Instance.ShowTop("10088");
		}
	}


	public void Btn_DrugClick(int index) {
		// This mirrors `Btn_FishClick` with the roles reversed. The value -1 marks a pending drug
		// pick.
		if (m_NowSelect == -1) {
			if (m_SelectIndex == index) {
				m_DrugsBig[m_SelectIndex].color = Color.white;
				m_NowSelect = 0;
				m_SelectIndex = -1;
			}
			else if (m_SelectIndex == -1) {
				m_DrugsBig[index].color = Color.grey;
				m_SelectIndex = index;
			}
			else {
				m_DrugsBig[m_SelectIndex].color = Color.white;
				m_DrugsBig[index].color = Color.grey;
				m_SelectIndex = index;
			}
		}
		else if (m_NowSelect == 0) {
			m_DrugsBig[index].color = Color.grey;
			m_NowSelect = -1;
			m_SelectIndex = index;
		}
		else {
			if (m_DrugSort[index] == m_FishSort[m_SelectIndex]) {
				Sprite drugSprite = m_DrugsBig[index].sprite;
				Sprite fishSprite = m_FishsBig[m_SelectIndex].sprite;
				m_DrugsBig[index].sprite = m_Drugs[index].sprite = fishSprite;
				m_FishsBig[m_SelectIndex].sprite = m_Fishs[m_SelectIndex].sprite = drugSprite;
				m_Finish[index] = !m_Finish[index];
				m_FishsBig[m_SelectIndex].color = Color.white;
				m_SelectIndex = -1;
				m_NowSelect = 0;
				for (int i = 0; i < m_Finish.Length; i++) {
					if (!m_Finish[i]) {
						return;
					}
				}
				m_SuitCaseTrigger.raycastTarget = false;
				MissionManager.Instance.m_MissionNow.SendMessage("TradeComplete", SendMessageOptions.DontRequireReceiver);
				Btn_Close();
			} else {
				UIRoot.Instance.ShowTop("10089");
			}
		}
	}

}
