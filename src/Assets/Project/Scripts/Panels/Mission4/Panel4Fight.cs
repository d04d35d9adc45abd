/*
 * A 20-second tapping minigame. `Open` resets the state, slides the two cat heads toward each
 * other over 2 s, swaps to the fight view and starts the `Fight` coroutine. `Fight` spawns paws
 * from a pool at random positions, using a spawn interval read from a curve. A clicked paw goes
 * back to the pool after 1 s. A paw that runs out (`Finsh`) costs a heart. Five losses end the
 * game with failure, while surviving the timer ends it with success.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Panel4Fight : PanelBase {

	public Image[] m_Hearts;
	public Slider m_TimeSlider;
	public RectTransform[] m_CatHeadTrans;
	public RectTransform m_FighttingTrans;
	public GameObject[] m_FightGos;
	public GameObject m_CatPawPrefab;

	public RectTransform m_ParticleParent;
	public RectTransform m_ParticleTrans;
	public ParticleSystem m_Particle;

	public AnimationCurve m_Ease;
	public AnimationCurve m_CatPawCurve;

	float m_TimeNow = 20f;
	float m_TimeMax = 20f;

	float m_Timer = 0f;
	float m_CreateCD = 0f;

	int m_FailedTimes = 0;
	/// <summary>
	/// `m_Hearts` needs at least this many entries, because losses index it downward from this
	/// value.
	/// </summary>
	int m_FailedMaxTimes = 5;
	Stack<CatPawItem> m_CatPawPool = new Stack<CatPawItem>();
	List<CatPawItem> m_CatPaws = new List<CatPawItem>();
	public Mission4 m_Mission;


	public override void Open() {
		base.Open();
		m_FailedTimes = 0;
		m_Timer = 0f;
		m_TimeNow = m_TimeMax;
		m_TimeSlider.value = 1;
		for (int i = 0; i < m_Hearts.Length; i++) {
			m_Hearts[i].color = Color.white;
		}
		m_FightGos[0].SetActive(true);
		m_FightGos[1].SetActive(false);
		m_CatHeadTrans[1].anchoredPosition = new Vector2(506f, 0);
		m_CatHeadTrans[0].anchoredPosition = new Vector2(-470, 0);
		m_CatHeadTrans[1].DOAnchorPosX(-506f, 2).SetEase(m_Ease);
		m_CatHeadTrans[0].DOAnchorPosX(470, 2).SetEase(m_Ease).OnComplete(() => {
			m_FightGos[0].SetActive(false);
			m_FightGos[1].SetActive(true);
			m_FighttingTrans.DOScale(Vector3.one, 0.25f).OnComplete(() => {
				StartCoroutine("Fight");
			});
		});
		SoundManager.Instance.PlayBGM(SoundName.bgm_fight);
	}

	/// <summary>
	/// The paw leaves the live list at once but is only returned to the pool after 1 s, giving its
	/// animation time to play first.
	/// </summary>
	public void CatPawClick(CatPawItem Item) {
		Item.m_Trigger.raycastTarget = false;
		Item.m_Anim.Play();
		m_CatPaws.Remove(Item);
		CoroutineManager.Instance.DelayStart(1, () => {
			m_CatPawPool.Push(Item);
		});
		// The mouse position is converted into the particle parent's local space so the burst
		// appears where the player clicked.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(m_ParticleParent, Input.mousePosition, Camera.main, out Vector2 pos);
		m_ParticleTrans.anchoredPosition = pos;
		m_Particle.Play();
	}

	public void Finsh(CatPawItem Item) {
		m_CatPaws.Remove(Item);
		m_CatPawPool.Push(Item);
		m_FailedTimes++;
		// The first loss clears heart 4 and the fifth clears heart 0, so hearts disappear from the
		// last to the first.
		m_Hearts[m_FailedMaxTimes - m_FailedTimes].color = Color.clear;
		if (m_FailedTimes >= m_FailedMaxTimes) {
			StopAllCoroutines();
			// Any paws still alive are stopped, hidden by zero scale and pooled, so a reopened
			// panel starts with nothing on screen.
			for (int i = 0; i < m_CatPaws.Count; i++) {
				m_CatPaws[i].GetComponent<RectTransform>().DOKill();
				m_CatPaws[i].GetComponent<RectTransform>().localScale = Vector3.zero;
				m_CatPawPool.Push(m_CatPaws[i]);
			}
			m_CatPaws.Clear();
			Close();
			m_Mission.Result(false);
		}
	}

	IEnumerator Fight() {
		UIRoot.Instance.m_LoadingBg.raycastTarget = false;
		while (m_TimeNow > 0) {
			yield return null;
			m_TimeNow -= Time.deltaTime;
			m_TimeSlider.value = m_TimeNow / m_TimeMax;
			m_Timer += Time.deltaTime;
			// `m_CreateCD` starts at 0, so the first paw appears on the first frame.
			if (m_Timer >= m_CreateCD) {
				CatPawItem item;
				if (m_CatPawPool.Count > 0) {
					item = m_CatPawPool.Pop();
				} else {
					RectTransform trans = Instantiate(m_CatPawPrefab).GetComponent<RectTransform>();
					trans.SetParent(m_FighttingTrans, false);
					item = trans.GetComponent<CatPawItem>();
				}
				m_CatPaws.Add(item);
				// Integer `Random.Range` excludes its upper bound, so x falls in -265..264 and y
				// in -167..166.
				Vector2 pos = new Vector2(UnityEngine.Random.Range(-265, 265), UnityEngine.Random.Range(-167, 167));
				item.Init(this, pos);
				m_Timer = 0f;
				// The next interval comes from the remaining-time fraction. With 10 s left the
				// curve is read at 0.5.
				m_CreateCD = m_CatPawCurve.Evaluate(m_TimeSlider.value);
			}
		}
		for (int i = 0; i < m_CatPaws.Count; i++) {
			m_CatPaws[i].GetComponent<RectTransform>().DOKill();
		}
		Close();
		m_Mission.Result(true);
	}
}
