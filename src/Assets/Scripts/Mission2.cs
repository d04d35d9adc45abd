/*
 * Drives a scene in which SetM2Guitar plays a timed guitar performance that brings two characters
 * in and out, launches a fish, and then shows a happy reaction and a clickable newspaper. Anim1
 * and Anim2 then play cat frame swaps, and Anim2 ends by calling Success. The two pickup methods
 * set flags that move m_StepNow to 2 once both items are held, in either order. A Blink coroutine
 * flashes the eye images the whole time.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mission2 : MissionBase
{
    public Image[] m_Cats;
    public Image m_Happy;
    public Image m_NewsPaper;
    public Image[] m_Eyes;
    public Image m_Arrow;
    public RectTransform m_MioTrans;
    public RectTransform m_FishTrans;
    public RectTransform m_Ch1Trans;
    public RectTransform m_Ch2Trans;

    public RectTransform[] m_EarTrans;
    public RectTransform[] m_HandTrans;
    public GameObject m_StandGo;
    public GameObject m_PlayGo;
    public ParticleSystem m_MusicParticle;

    /// <summary>
    /// Pickup flags; whichever pickup comes second sets the step.
    /// </summary>
    private bool m_GetBall = false;
    private bool m_GetFish = false;

    //
    // Start
    void Start()
    {
        StartCoroutine(Blink());
        for (int i = 0; i < m_EarTrans.Length; i++)
        {
            m_EarTrans[i].DORotate(new Vector3(0, 0, 5), 1).SetLoops(-1, LoopType.Yoyo);
        }
        // The hungry sound plays 1 s after the scene starts.
        CoroutineManager.Instance.DelayStart(1f, () =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_hungry);
        });
    }

    public void SetM2Guitar()
    {
        m_StandGo.SetActive(false);
        m_PlayGo.SetActive(true);

        m_HandTrans[0].DORotate(new Vector3(0, 0, 0), 1).SetLoops(-1, LoopType.Yoyo);
        m_HandTrans[1].DORotate(new Vector3(0, 0, 15), 1).SetLoops(-1, LoopType.Yoyo);
        m_MusicParticle.Play();
        SoundManager.Instance.PlayEffect(SoundName.effect_guitar);

        // The first character arrives at 3 s and the second at 5 s, each taking 1 s. Everything
        // after that is timed from the second arrival at 6 s.
        m_Ch1Trans.DOAnchorPos(new Vector2(-163f, -200.5f), 1).SetDelay(3);
        m_Ch2Trans.DOAnchorPos(new Vector2(141f, -164.5f), 1).SetDelay(5).OnComplete(() =>
        {
            // The fish jumps for 2 s, shakes for 1 s and fades for 0.5 s, so the happy reaction
            // starts at about 9.5 s. The arrow appears 2 s after that.
            m_FishTrans.DOJumpAnchorPos(new Vector2(57.2f, -71), 500, 1, 2).OnComplete(() =>
            {
                m_FishTrans.DOShakeAnchorPos(1, 5, 10, 90).OnComplete(() =>
                {
                    m_FishTrans.GetComponent<Image>().DOFade(0, 0.5f).OnComplete(() =>
                    {
                        m_MioTrans.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack);
                        m_Happy.enabled = m_NewsPaper.raycastTarget = true;
                        SoundManager.Instance.PlayEffect(SoundName.effect_mio);
                        CoroutineManager.Instance.DelayStart(2f, () =>
                        {
                            m_MioTrans.GetComponent<Image>().enabled = false;

                            m_Arrow.enabled = true;
                        });
                    });
                });
            });
            // Runs alongside the fish chain: at about 7.75 s the playing pose stops, the music
            // particles stop and both characters move off.
            CoroutineManager.Instance.DelayStart(1.75f, () =>
            {
                m_StandGo.SetActive(true);
                m_PlayGo.SetActive(false);
                m_MusicParticle.Stop();
                m_NewsPaper.Visiable();
                m_Ch1Trans.DOAnchorPosX(472f, 1);
                m_Ch2Trans.DOAnchorPos(new Vector2(498.5f, -700), 1);
            });
        });

    }

    public void Anim1()
    {
        m_StandGo.SetActive(false);
        m_Happy.enabled = false;
        m_Cats[0].enabled = true;

        // After 0.5 s the next cat frame takes over and m_Cats[2] becomes clickable, presumably
        // the target that starts Anim2.
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            m_Cats[0].enabled = false;
            m_Cats[1].Visiable();
            m_Cats[2].raycastTarget = true;
        });
    }

    public void Anim2()
    {
        // The cat moves over 0.5 s, then two frames show for 0.5 s each before the last is hidden
        // and Success is called.
        Sequence s = DOTween.Sequence();
        m_Cats[1].InVisiable();
        m_Cats[4].Visiable();
        m_Cats[2].InVisiable();
        s.Append(m_Cats[4].transform.DOLocalMove(new Vector3(-210, 240, 0), 0.5f));
        s.AppendCallback(() =>
        {
            m_Cats[2].Visiable();
            m_Cats[4].InVisiable();
        });
        s.AppendInterval(0.5f);
        s.AppendCallback(() =>
        {
            m_Cats[2].InVisiable();
            m_Cats[3].Visiable();
        });
        s.AppendInterval(0.5f);
        s.AppendCallback(() =>
        {
            m_Cats[3].InVisiable();
        });
        s.AppendCallback(() =>
        {
            Success(0.2f);
        });

    }

    public void Anim3()
    {

    }

    public void GetM2WoolBall()
    {
        m_GetBall = true;
        // Reaching step 2 needs both flags, so collecting the same item twice does not advance the
        // step.
        if (m_GetFish)
            m_StepNow = 2;
    }

    public void GetM2FishBone()
    {
        m_GetFish = true;
        if (m_GetBall)
            m_StepNow = 2;
    }

    //
    // Blink
    IEnumerator Blink()
    {
        while (true)
        {
            // Every eye image is enabled for 0.25 s after a random 0.5 to 1.5 s pause, in a loop
            // for the life of the component.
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
}
