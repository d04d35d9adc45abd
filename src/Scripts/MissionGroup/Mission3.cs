/*
 * Scripts a mission scene as chained DOTween animations and timed callbacks that swap which frame
 * Image of each character is enabled. Init plays the opening walk-in and a two-line chat.
 * TradeComplete plays the closing sequence and calls Success when the chain ends. SetM3Fish only
 * raises a flag on the exchange popup. The Blink coroutines started in Start run for the object's
 * lifetime, so scripted code shows or hides eyes through their color and leaves their enabled flag
 * alone.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mission3 : MissionBase
{
    public Image[] m_Eyes;
    public Image[] m_Cat1;
    public Image[] m_SuitCase;
    public Image[] m_SuitCaseDrugs;
    public Image[] m_CatFishs;
    public Image[] m_Cat2;
    public Image[] m_Cat3;
    public Image[] m_Dreams;
    public Image m_CatDrug;
    public Image m_Tail;
    public Text[] m_ChatTexts;
    public RectTransform[] m_ChatTrans;
    public RectTransform[] m_ShadowTrans;
    public RectTransform m_ScaleTrans;

    public Pop3Exchange m_pop3Exchange;

    private void Start()
    {
        for (int i = 0; i < m_Eyes.Length; i++)
        {
            StartCoroutine(Blink(m_Eyes[i]));
        }
    }
    public override void Init(MissionName Name)
    {
        base.Init(Name);
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        // Sequence: walk to x = 140 over 2 s, then switch to frame 1 while m_ScaleTrans zooms to
        // scale one at position zero over 1 s. After that second, switch to frame 2, reveal eye 0
        // and start the chat.
        m_Cat1[0].rectTransform.DOAnchorPosX(140, 2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            m_Cat1[0].enabled = false;
            m_Cat1[1].enabled = true;
            m_ScaleTrans.DOScale(Vector3.one, 1f);
            m_ScaleTrans.DOAnchorPos(Vector2.zero, 1f);
            CoroutineManager.Instance.DelayStart(1f, () =>
            {
                m_Cat1[1].enabled = false;
                m_Cat1[2].enabled = true;
                // White makes eye 0 visible again, while Blink still decides when it is enabled.
                m_Eyes[0].color = Color.white;
                var strId = new int[] { 0, 1 };
                var content = new string[] { "10068", "10069" };
                StartChat(m_ChatTrans, m_ChatTexts, strId, content, () =>
                {
                    m_ChatTrans[1].DOScale(Vector3.zero, 0.25f);
                    UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                });
            });
        });
    }
    public void TradeComplete()
    {
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        // Indexes m_SuitCaseDrugs with the same i, so that array must be at least as long as
        // m_CatFishs.
        for (int i = 0; i < m_CatFishs.Length; i++)
        {
            m_SuitCaseDrugs[i].enabled = m_CatFishs[i].enabled = false;
        }
        m_Cat3[0].enabled = m_Cat3[1].enabled = false;
        m_Cat3[2].enabled = m_CatDrug.enabled = true;
        m_Tail.enabled = false;
        m_SuitCase[0].color = Color.white;
        m_SuitCase[1].color = Color.clear;
        m_Eyes[2].color = Color.clear;
        // Timeline in seconds from the call: dream images 0 to 4 fade in from 0, 1, 2, 2.5 and 3.
        // Images 2 to 4 also rise to y = 350 over 2 s from their fade-in start and fade out from
        // 4, 4.5 and 5, so only images 0 and 1 stay visible.
        m_Dreams[0].DOFade(1, 1f);
        m_Dreams[1].DOFade(1, 1f).SetDelay(1f);
        m_Dreams[2].DOFade(1, 1f).SetDelay(2f);
        m_Dreams[3].DOFade(1, 1f).SetDelay(2.5f);
        m_Dreams[4].DOFade(1, 1f).SetDelay(3f);
        m_Dreams[2].rectTransform.DOAnchorPosY(350, 2f).SetDelay(2f);
        m_Dreams[3].rectTransform.DOAnchorPosY(350, 2f).SetDelay(2.5f);
        m_Dreams[4].rectTransform.DOAnchorPosY(350, 2f).SetDelay(3f);
        m_Dreams[2].DOFade(0, 1f).SetDelay(4f);
        m_Dreams[3].DOFade(0, 1f).SetDelay(4.5f);
        m_Dreams[4].DOFade(0, 1f).SetDelay(5f);
        // Starts at 4 s. The nested steps add a 1 s shadow drop, a 0.25 s pause, a 0.25 s shadow
        // move and a 1 s pause, so the walk-off and Success happen about 6.5 s after
        // TradeComplete.
        CoroutineManager.Instance.DelayStart(4f, () =>
        {
            m_Cat2[0].enabled = false;
            m_Cat2[1].enabled = true;
            m_Eyes[1].color = Color.clear;
            m_ShadowTrans[0].DOAnchorPosY(-340, 1f).OnComplete(() =>
            {
                CoroutineManager.Instance.DelayStart(0.25f, () =>
                {
                    m_ShadowTrans[0].GetComponent<Image>().enabled = false;
                    m_ShadowTrans[1].GetComponent<Image>().enabled = true;
                    m_Cat2[1].enabled = false;
                    m_Cat2[2].enabled = true;
                    m_ShadowTrans[1].DOAnchorPos(new Vector2(-450, 380), 0.25f).OnComplete(() =>
                    {
                        CoroutineManager.Instance.DelayStart(1f, () =>
                        {
                            m_Cat2[2].enabled = false;
                            m_Cat2[3].enabled = true;
                            m_Cat2[3].rectTransform.DOAnchorPosX(-270, 1f).SetEase(Ease.Linear);
                            m_Cat1[0].enabled = true;
                            m_Cat1[2].enabled = false;
                            m_Eyes[0].color = Color.clear;
                            m_Cat1[0].GetComponent<PlayFrameBySprites>().m_PlaySpd = 0.05f;
                            m_Cat1[0].rectTransform.DOAnchorPosX(-461, 1f).SetEase(Ease.Linear);
                            Success(1f);
                        });
                    });
                });
            });
        });
    }
    /// <summary>
    /// Endless loop: waits a random 0.5 to 1.5 s, enables the image for 0.25 s, then disables it.
    /// Color is never touched, so an eye set to Color.clear stays invisible.
    /// </summary>
    IEnumerator Blink(Image image)
    {
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1.5f));
            image.enabled = true;
            yield return new WaitForSeconds(0.25f);
            image.enabled = false;
        }
    }
    /// <summary>
    /// Only sets isFish on the exchange popup.
    /// </summary>
    public void SetM3Fish()
    {
        m_pop3Exchange.isFish = true;
        Debug.Log("SetM3Fish SetM3Fish");
    }

}
