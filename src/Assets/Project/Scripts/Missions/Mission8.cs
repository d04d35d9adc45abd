/*
 * Runs a scripted scene with input blocked by the loading background's raycast. After chained
 * one-second delays it plays an intro chat, slides an image away, fades through black, reopens the
 * bag and switches music. Meanwhile the eyes blink at random and the background cycles colours
 * forever. The public methods are hooks that advance the puzzle. `Finish` plays a closing chat and
 * then hands off to `Finsh2`, whose timed cutscene ends by releasing input and setting
 * `GameDataManager.IsOpassMission`.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Mission8 : MissionBase {

	public Image m_MainBg;

	public Image[] m_Eyes;

	public Image m_BlackWanted;

	public Image m_FishRope;

	public Image[] m_Plates;

	public Image m_Angry;

	public Image m_SetWineTrigger;


	public Image m_EyeImage;
	public Image m_PostWanted;

	public Image[] m_Anim1;

	public Image[] m_Anim2;

	public Image m_TV;

	public Text[] m_ChatTexts;
	public RectTransform[] m_ChatTrans;
	public Image m_showWineImage;
	public Pop8DoorLock m_Pop8DoorLock;

	void Start() {
		WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
		UIRoot.Instance.m_LoadingBg.raycastTarget = true;
		// Each `DelayStart` is nested inside the previous callback, so the steps run one second
		// apart in order rather than all at once.
		CoroutineManager.Instance.DelayStart(1, () => {
			m_Anim1[3].enabled = true;
			CoroutineManager.Instance.DelayStart(1, () => {
				StartChat(m_ChatTrans, m_ChatTexts, new int[] { 0, 0 }, new string[] { "10058", "10059" }, () => {
					m_ChatTrans[0].DOScale(Vector3.zero, 0.25f);
					// The chained assignment turns off both `m_Anim1[3]` and `m_Anim1[2]` before
					// `m_Anim1[1]` is shown for the slide.
					m_Anim1[3].enabled = m_Anim1[2].enabled = false;
					m_Anim1[1].enabled = true;
					m_Anim1[1].rectTransform.DOAnchorPosX(-500, 3).SetDelay(0.1f).OnComplete(() => {
						UIRoot.Instance.ShowBlack(false, () => {
							WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
							// The image is destroyed behind the black cover, so its disappearance
							// is never seen on screen.
							Destroy(m_Anim1[0].gameObject);
							UIRoot.Instance.HideBlack(false);
							SoundManager.Instance.PlayBGM(SoundName.bgm_nightClub);
						});
					});
				});
			});
		});
		// Each eye gets its own coroutine, so the eyes blink independently of one another.
		for (int i = 0; i < m_Eyes.Length; i++) {
			StartCoroutine(Blink(m_Eyes[i]));
		}
		// There are six one-second colour tweens, giving a six-second cycle. `SetLoops(-1)`
		// repeats it with no end.
		DOTween.Sequence().Append(m_MainBg.DOColor(new Color(1, 0.58f, 1), 1)).Append(m_MainBg.DOColor(new Color(0.58f, 0.58f, 1), 1))
			.Append(m_MainBg.DOColor(new Color(0.58f, 1, 1), 1)).Append(m_MainBg.DOColor(new Color(0.58f, 1, 0.58f), 1))
			.Append(m_MainBg.DOColor(new Color(1, 1, 0.58f), 1)).Append(m_MainBg.DOColor(new Color(1, 0.58f, 0.58f), 1)).SetLoops(-1);
		m_Pop8DoorLock.Init();
	}

	public void SetM8FishRope() {
		// The rope first rotates back to zero over 0.5 s. Then it dips to y = -20 and returns,
		// because two yoyo loops take 1 s in total. Only after that is it hidden and the plate
		// dropped.
		m_FishRope.rectTransform.DORotate(Vector3.zero, 0.5f).OnComplete(() => {
			m_FishRope.rectTransform.DOAnchorPosY(-20, 0.5f).SetLoops(2, LoopType.Yoyo).OnComplete(() => {
				m_FishRope.enabled = false;
				m_Plates[0].rectTransform.DOAnchorPosY(-330, 0.5f).OnComplete(() => {
					m_Plates[0].enabled = false;
					// Plate 0 is swapped out for plates 1 and 2 once it has finished falling to y
					// = -330.
					m_Plates[2].enabled = m_Plates[1].enabled = true;
				});
			});
		});
	}


	public void SetM8Wines() {
		var window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
		// Wines 1, 2, 4 and 5 are wrong choices. Each is consumed and triggers a pop-up that
		// scales from zero with a bounce and hides when the scale finishes.
		if (window.IsSelect("M8Wine1") || window.IsSelect("M8Wine2") || window.IsSelect("M8Wine4") || window.IsSelect("M8Wine5")) {
			SoundManager.Instance.PlayEffect(SoundName.effect_use);
			window.UseItem();
			m_Angry.enabled = true;
			m_Angry.rectTransform.localScale = Vector3.zero;
			m_Angry.rectTransform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBounce).OnComplete(() => {
				m_Angry.enabled = false;
			});
			m_showWineImage.InVisiable();
		} else if (window.IsSelect("M8Wine3")) {
			SoundManager.Instance.PlayEffect(SoundName.effect_use);
			window.UseItem();
			// Turning off the trigger's raycast stops any further clicks once the right wine has
			// been used.
			m_SetWineTrigger.raycastTarget = false;
			window.GetItem(GameDataManager.GetItemInfo("M8Paper"));
			window.GetItem(GameDataManager.GetItemInfo("M8BlueFlower"));
			// The remaining wrong wines are removed from the bag because the puzzle they belong to
			// is over.
			window.DeleteItem("M8Wine1");
			window.DeleteItem("M8Wine2");
			window.DeleteItem("M8Wine4");
			window.DeleteItem("M8Wine5");
			m_BlackWanted.enabled = false;
			m_showWineImage.InVisiable();
			MissionManager.Instance.m_MissionNow.m_StepNow = 5;
		} else {
			// Any other selection, including none, shows the wine hint for 4 seconds.
			m_showWineImage.Visiable();
			CoroutineManager.Instance.DelayStart(4, () => {
				m_showWineImage.InVisiable();
			});
		}
	}

	/// <summary>
	/// The cutscene advances one frame per second through nested delays. Each step swaps which
	/// `m_Anim2` images are enabled, so the array order defines the animation. The final step
	/// re-enables input and marks the mission flag.
	/// </summary>
	public void Finsh2() {
		WindowManager.Instance.CloseWindow(WindowName.Window_Bag);
		m_Anim2[0].gameObject.SetActive(true);
		SoundManager.Instance.PlayBGM(SoundName.bgm_secret);
		CoroutineManager.Instance.DelayStart(1, () => {
			m_Anim2[1].enabled = false;
			m_Anim2[2].enabled = true;
			CoroutineManager.Instance.DelayStart(1, () => {
				m_Anim2[4].enabled = true;
				CoroutineManager.Instance.DelayStart(1, () => {
					m_Anim2[4].enabled = false;
					m_Anim2[5].enabled = true;
					CoroutineManager.Instance.DelayStart(1, () => {
						m_Anim2[3].enabled = true;
						CoroutineManager.Instance.DelayStart(1, () => {
							m_Anim2[3].enabled = false;
							m_Anim2[6].enabled = true;
							CoroutineManager.Instance.DelayStart(1, () => {
								m_Anim2[6].enabled = false;
								m_Anim2[7].enabled = true;
								CoroutineManager.Instance.DelayStart(1, () => {
									m_Anim2[7].enabled = false;
									m_Anim2[8].enabled = true;
									CoroutineManager.Instance.DelayStart(1, () => {
										m_Anim2[9].rectTransform.DOAnchorPos(new Vector2(-72, 41), 1).OnComplete(() => {
											m_Anim2[8].enabled = m_Anim2[9].enabled = false;
											m_Anim2[10].enabled = m_Anim2[11].enabled = true;
											CoroutineManager.Instance.DelayStart(1, () => {
												m_Anim2[12].rectTransform.DOAnchorPos(new Vector2(56f, -140), 1);
												m_Anim2[13].rectTransform.DOAnchorPosY(-90, 1).OnComplete(() => {
													UIRoot.Instance.ShowBlack(false, () => {
														m_Anim2[14].enabled = true;
														m_Anim2[15].enabled = true;
														UIRoot.Instance.HideBlack(false, () => {
															m_Anim2[15].enabled = false;
															m_Anim2[16].enabled = true;
															CoroutineManager.Instance.DelayStart(1, () => {
																m_Anim2[17].DOFade(1, 1);
																UIRoot.Instance.m_LoadingBg.raycastTarget = false;
																GameDataManager.IsOpassMission = true;
															});
														});
													});
												});
											});
										});
									});
								});
							});
						});
					});
				});
			});
		});
	}

	public void CallGangster() {
		m_PostWanted.Show();
	}

	public void SetM8Poster() {
		Finish();
	}

	public void SetM8Fish() {
		m_TV.enabled = true;
	}

	/// <summary>
	/// Input stays blocked from here through the whole closing sequence.
	/// </summary>
	public void Finish() {
		UIRoot.Instance.m_LoadingBg.raycastTarget = true;
		m_PostWanted.InVisiable();
		m_EyeImage.DOFade(1, 1).OnComplete(() => {
			StartChat(m_ChatTrans, m_ChatTexts, new int[] { 2, 1, 2, 1 }, new string[] { "10060", "10061", "10062", "10063" }, () => {
				m_ChatTrans[1].DOScale(Vector3.zero, 0.25f);
				UIRoot.Instance.ShowBlack(false, () => {
					// `Finsh2` only schedules delayed callbacks, so the next two lines run
					// immediately. Input is therefore still blocked until `Finsh2` clears it at
					// its very end.
					Finsh2();
					UIRoot.Instance.HideBlack(false);
					UIRoot.Instance.m_LoadingBg.raycastTarget = true;
				});
			});
		});

		SetM8YellowFlower();
	}

	public void Btn_Finish3() {
		Success(0);
	}


	public void SetM8YellowFlower() {
		m_TV.enabled = true;
	}

	/// <summary>
	/// The loop waits 0.5–1.5 s, shows the image for 0.25 s, then hides it again. It repeats for as
	/// long as the coroutine runs.
	/// </summary>
	IEnumerator Blink(Image image) {
		while (true) {
			yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
			image.enabled = true;
			yield return new WaitForSeconds(0.25f);
			image.enabled = false;
		}
	}
}
