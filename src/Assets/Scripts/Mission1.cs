/*
 * Runs a one-scene puzzle in which clicks on the desk, the bar and the coffee swap frame images
 * stage by stage, with input blocked while each stage animates. Btn_Fight can interrupt at any of
 * the first three stages and ends in failure. Btn_DropCoffee ends in Finish, which plays the
 * ending images, raises saved mission progress and returns to the start screen. Both outcomes kill
 * the shared looping sequence m_Tweener built in Start. Btn_Fight works out the current stage from
 * whichever stage image is still enabled.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mission1 : MissionBase
{
    public Image[] m_Triggers;
    public Image[] m_Anim1;
    public Image[] m_Anim2;
    public Image[] m_Anim3;
    public Image[] m_Anim4;
    public Image[] m_Anim5;
    public Image[] m_Anim6;
    public Image[] m_Anim7;
    public Image[] m_Eyes;
    public Image[] m_Fights;
    public Image m_CatLose;
    public Image[] m_Finishs;
    public RectTransform m_FightTrans;

    /// <summary>
    /// Looping background sequence started in Start; killed by whichever outcome (coffee or fight)
    /// plays first.
    /// </summary>
    private Sequence m_Tweener;
    private bool m_beginGuide = false;

    //
    // Start
    void Start()
    {
        WindowManager.Instance.CloseWindow(WindowName.Window_Bag);

        m_Anim4[1].rectTransform.DORotate(new Vector3(0, 0, 15), 1).SetLoops(-1, LoopType.Yoyo);
        m_Anim4[2].rectTransform.DOShakeRotation(1, new Vector3(0, 0, 15), 3).SetLoops(-1, LoopType.Yoyo);
        m_Anim4[3].rectTransform.DOShakeRotation(1, new Vector3(0, 0, 15), 3).SetLoops(-1, LoopType.Yoyo);

        // One cycle lasts 1.1 s: the rotation runs 0 to 0.5 s, the scale pulse 0.25 to 0.45 s, the
        // fade 0.35 to 0.85 s, then a 0.25 s pause before it restarts.
        m_Tweener = DOTween.Sequence()
            .Append(m_Anim7[2].rectTransform.DORotate(new Vector3(0, 0, -10), 0.25f).SetLoops(2, LoopType.Yoyo))
            .Insert(0.25f, m_Anim7[3].rectTransform.DOScale(Vector3.one, 0.1f).SetLoops(2, LoopType.Yoyo))
            .Insert(0.35f, m_Anim7[4].DOFade(1, 0.25f).SetLoops(2, LoopType.Yoyo))
            .AppendInterval(0.25f)
            .SetLoops(-1, LoopType.Restart);

        StartCoroutine(Blink());

        // The click guide runs only while IsGuide is set and IsFirstGuide is not; Finish sets
        // IsFirstGuide once the next mission unlocks.
        if (GameDataManager.IsGuide && !GameDataManager.IsFirstGuide)
        {
            guid01();
        }
    }

    //
    // Btn_OnDesk
    public void Btn_OnDesk()
    {
        // Arms the bar trigger for the next stage and blocks all input with the loading background
        // until the walk finishes.
        m_Triggers[1].raycastTarget = UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        m_Anim1[0].enabled = false;
        m_Anim1[1].enabled = true;
        // A clear colour keeps this eye invisible even while Blink enables it.
        m_Eyes[0].color = Color.clear;
        m_Anim1[1].rectTransform.DOAnchorPos(new Vector2(-102, 0), 1, false)
        .OnComplete(() =>
        {
            m_Anim1[1].enabled = false;
            m_Anim2[0].enabled = true;
            // Disarms the desk trigger so this stage cannot replay, and unblocks input.
            m_Triggers[0].raycastTarget = UIRoot.Instance.m_LoadingBg.raycastTarget = false;
        });
    }

    //
    // Btn_OnBar
    public void Btn_OnBar()
    {
        m_Triggers[2].raycastTarget = UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        m_Anim2[0].enabled = false;
        m_Anim2[1].enabled = true;
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            // Makes the second eye visible so Blink can show it from this stage on.
            m_Eyes[1].color = Color.white;
            m_Anim2[1].enabled = false;
            m_Anim3[0].enabled = true;
            m_Anim3[1].enabled = true;
            m_Triggers[1].raycastTarget = UIRoot.Instance.m_LoadingBg.raycastTarget = false;
        });
    }

    //
    // Btn_DropCoffee
    public void Btn_DropCoffee()
    {
        // Input stays blocked from here on; only the last callback in Finish unblocks it.
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        m_Anim3[1].enabled = false;
        m_Anim3[2].enabled = true;
        // The three delays, measured from the click, run in parallel: the coffee frame at 0.5 s,
        // the spill frames at 1 s, and the crying result at 1.5 s, followed by Finish 2 s later.
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            m_Anim3[1].enabled = true;
            m_Anim3[2].enabled = false;
            m_Anim6[0].enabled = false;
            m_Anim6[1].enabled = true;
        });
        CoroutineManager.Instance.DelayStart(1, () =>
        {
            m_Anim6[1].enabled = false;
            m_Anim6[2].enabled = m_Anim6[3].enabled = true;
        });
        CoroutineManager.Instance.DelayStart(1.5f, () =>
        {
            m_Tweener.Kill(false);
            m_Anim7[4].enabled = m_Anim7[0].enabled = m_Anim7[3].enabled = m_Anim7[2].enabled = false;
            m_Anim7[1].enabled = true;
            // The looping tweens on m_Anim4 from Start keep running; only their images are hidden.
            m_Anim4[0].enabled = m_Anim4[3].enabled = m_Anim4[2].enabled = m_Anim4[1].enabled = false;
            m_Anim4[4].enabled = true;
            SoundManager.Instance.PlayEffect(SoundName.effect_cry);
            CoroutineManager.Instance.DelayStart(2f, () =>
            {
                Finish();
            });
        });
    }

    //
    // Btn_Fight
    public void Btn_Fight()
    {
        Image fight;
        // The checks run in stage order, and the first stage image still enabled marks the current
        // stage. If none is enabled, the method returns before blocking input, so nothing happens.
        if (m_Anim1[0].enabled)
        {
            m_Anim1[0].enabled = false;
            m_Eyes[0].color = Color.clear;
            fight = m_Anim1[2];
        }
        else if (m_Anim2[0].enabled)
        {
            m_Anim2[0].enabled = false;
            fight = m_Anim2[2];
        }
        else if (m_Anim3[0].enabled)
        {
            m_Anim3[0].enabled = false;
            m_Anim3[1].enabled = false;
            m_Eyes[1].color = Color.clear;
            fight = m_Anim3[3];
        }
        else
            return;

        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        fight.enabled = true;
        // The chosen fight image slides to (35, -100) over 1 s, then m_FightTrans pops to full
        // scale in 0.1 s before the fight result plays.
        fight.rectTransform.DOAnchorPos(new Vector2(35, -100), 1, false)
        .OnComplete(() =>
        {
            m_FightTrans.DOScale(Vector3.one, 0.1f)
            .OnComplete(() =>
            {
                m_Tweener.Kill(false);
                SoundManager.Instance.PlayEffect(SoundName.effect_fight);
                m_Anim7[4].enabled = m_Anim7[0].enabled = m_Anim7[3].enabled = m_Anim7[2].enabled = false;
                m_Anim4[0].enabled
                    = m_Anim4[3].enabled
                        = m_Anim4[2].enabled
                            = m_Anim4[1].enabled
                                = fight.enabled
                                    = false;
                m_Anim4[4].enabled = true;
                // 12 yoyo loops of 0.25 s last 3 s, which matches the DelayStart below. The
                // integer Random.Range picks a whole angle from 10 to 14.
                for (int i = 0; i < m_Anim5.Length; i++)
                {
                    m_Anim5[i].rectTransform.DORotate(new Vector3(0, 0, UnityEngine.Random.Range(10, 15)), 0.25f)
                        .SetLoops(12, LoopType.Yoyo).SetEase(Ease.Linear);
                }
                CoroutineManager.Instance.DelayStart(3, () =>
                {
                    m_Anim4[4].enabled = false;
                    m_CatLose.enabled = true;
                    m_FightTrans.DOScale(Vector3.zero, 0.1f);
                    Failed(2f);

                    // A lost fight turns the guide on, so the next load of this scene runs guid01
                    // unless IsFirstGuide is already set.
                    if (!GameDataManager.IsGuide)
                    {
                        GameDataManager.IsGuide = true;
                    }

                });
            });

        });

    }
    public void Finish()
    {
        Sequence mCo = DOTween.Sequence();
        mCo.AppendCallback(() =>
        {
            for (int i = 0; i < m_Finishs.Length; i++)
            {
                // Staggers the images by 3.5 s each. With three images the delays are 0, 3.5 and 7
                // s.
                m_Finishs[i].Show().SetDelay(i * 3.5f);
            }
        });
        // Waits 3.5 s per image plus 1 s before hiding them all. For three images that is 11.5 s.
        mCo.AppendInterval(m_Finishs.Length * 3.5f + 1);
        mCo.AppendCallback(() =>
        {
            for (int i = 0; i < m_Finishs.Length; i++)
            {
                m_Finishs[i].Hide();
            }
        });
        mCo.AppendCallback(() =>
        {
            // Progress is only raised, never lowered, so replaying an earlier mission keeps the
            // stored value.
            int nextMission = (int)MissionManager.Instance.m_MissionNow.m_MissionName + 1;
            if (nextMission > GameDataManager.Mission)
            {
                GameDataManager.Mission = nextMission;
                GameDataManager.isFirstMission1Animation = true;
                GameDataManager.IsFirstGuide = true;
            }
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            GameManager.Instance.BackToStart();
        });
    }

    //
    // Blink
    IEnumerator Blink()
    {
        // Every eye image is enabled for 0.25 s after a random 0.5 to 1.5 s pause; eyes whose
        // colour is clear stay invisible.
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1.5f));
            for (int i = 0; i < m_Eyes.Length; i++)
            {
                m_Eyes[i].enabled = true;
            }
            yield return new WaitForSeconds(0.25f);
            for (int i = 0; i < m_Eyes.Length; i++)
            {
                m_Eyes[i].enabled = false;
            }
        }
    }


    //
    // GuideStep
    private void guid01()
    {
        UIRoot.Instance.m_Guide.gameObject.SetActive(true);

        // Each guide step chains to the next when clicked, and the third step hides the guide.
        UIRoot.Instance.m_Guide.InitClick(new Vector2(-38f, 19f), 60, "guid01", () => { guid02(); });
    }

    private void guid02()
    {
        UIRoot.Instance.m_Guide.InitClick(new Vector2(60f, 170), 60, "guid01", () => { guid03(); });
    }

    private void guid03()
    {
        UIRoot.Instance.m_Guide.InitClick(new Vector2(240f, 170f), 60, "guid01", () => { UIRoot.Instance.m_Guide.gameObject.SetActive(false); });
    }
}
