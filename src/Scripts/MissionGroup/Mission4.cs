/*
 * Stages a three-character scene through chained DOTween moves and frame swaps, with Blink
 * coroutines and an endless shake started in Start. Init brings two characters on stage, and
 * CompleteName plays the naming chat and arms the paw effects. Drop1 and Drop2 move m_Cat1 down,
 * and Drop2 either opens the fight panel or fails the mission depending on whether Drop1 ran
 * first. Result handles the fight outcome and offers a skip on a loss. FightRestart restores the
 * fight pose before reopening the panel.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mission4 : MissionBase
{
    public Image[] m_Cat1;
    public Image[] m_Cat2;
    public Image[] m_Cat3;
    public Image[] m_Eyes;
    public Image[] m_Awkward;
    public Image m_DropEffect;
    public Image m_PawBling;
    public Image m_Shake;

    public Sprite m_Cat3Normal;
    public Text[] m_ChatTexts;
    public RectTransform[] m_ChatTrans;
    public Panel4Fight m_PanelFight;

    private bool m_Drop1;

    private void Start()
    {
        for (int i = 0; i < m_Eyes.Length; i++)
        {
            StartCoroutine(Blink(m_Eyes[i]));
        }
        // Infinite 0.2 s shake of up to 2 units on x and y, vibrato 10, randomness 90, fading out
        // each cycle. m_Shake jitters until a won Result disables it.
        m_Shake.rectTransform.DOShakePosition(0.2f, new Vector3(2, 2, 0), 10, 90, false, true).SetEase(Ease.Linear).SetLoops(-1);
    }
    public override void Init(MissionName Name)
    {
        base.Init(Name);
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        // Both walk-ins run in parallel. m_Cat2[0] reaches x = 170 at 1 s and starts the chat.
        // m_Cat1[0] reaches x = 100 at 1.5 s, settles into frame 2 and plays the intimidate sound
        // at 2 s.
        m_Cat2[0].rectTransform.DOAnchorPosX(170, 1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            m_Cat2[0].GetComponent<PlayFrameBySprites>().Stop();
            m_Cat2[0].enabled = false;
            m_Cat2[3].enabled = true;
            // Eyes are switched by color so the Blink coroutine, which toggles enabled, cannot
            // undo it.
            m_Eyes[2].color = Color.clear;
            m_Eyes[3].color = Color.white;

            var strId = new int[] { 0, 1 };
            var content = new string[] { "10001", "10002" };
            StartChat(m_ChatTrans, m_ChatTexts, strId, content, () =>
            {
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });
        });
        m_Cat1[0].rectTransform.DOAnchorPosX(100, 1.5f).SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                m_Cat1[0].enabled = false;
                m_Cat1[1].enabled = true;
                CoroutineManager.Instance.DelayStart(0.5f, () =>
                {
                    m_Cat1[1].enabled = false;
                    m_Cat1[2].enabled = true;
                    m_Eyes[0].color = Color.white;
                    SoundManager.Instance.PlayEffect(SoundName.effect_intimidate);
                });
            });
    }

    public void CompleteName()
    {
        var strId = new int[] { 1, 0, 1, 0 };
        var content = new string[] { "10066","10003", "10004","10005" };
        StartChat(m_ChatTrans, m_ChatTexts, strId, content, () =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_threaten);
            m_Cat2[3].enabled = false;
            m_Cat2[1].enabled = true;
            m_PawBling.DOFade(1, 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Flash);
            m_PawBling.rectTransform.DORotate(new Vector3(0, 0, -360), 1, RotateMode.FastBeyond360).SetLoops(-1);
            m_ChatTrans[0].DOScale(Vector3.zero, 0.25f);
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
        });
        // Set as soon as the chat is started, not in its completion callback.
        m_StepNow = 2;
    }

    public void Drop1()
    {
        // Drop2 reads this flag to choose between the fight path and immediate failure.
        m_Drop1 = true;
        m_Cat1[2].enabled = false;
        m_Cat1[5].enabled = true;
        m_Eyes[0].color = Color.clear;
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        m_Cat1[5].rectTransform.DOAnchorPos(new Vector2(110, -250), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            m_Cat1[5].enabled = false;
            m_Cat1[6].enabled = true;
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
        });
    }

    public void Drop2()
    {
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        // With Drop1 done, the sprite goes from frame 6 to (-130, -575), m_Fight is raised and the
        // fight panel opens 0.5 s after landing. Otherwise it jumps straight from frame 2 to
        // (-138, -514) and the mission fails.
        if (m_Drop1)
        {
            m_Cat1[6].enabled = false;
            m_Cat1[7].enabled = true;
            m_Cat1[7].rectTransform.DOAnchorPos(new Vector2(-130, -575), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                m_Cat1[7].enabled = false;
                m_Cat1[8].enabled = true;
                m_Fight = true;
                CoroutineManager.Instance.DelayStart(0.5f, () =>
                {
                    m_PanelFight.Open();
                });
            });
        }
        else
        {
            m_Cat1[2].enabled = false;
            m_Cat1[3].enabled = true;
            m_Eyes[0].color = Color.clear;
            m_Cat1[3].rectTransform.DOAnchorPos(new Vector2(-138, -514), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                m_Awkward[0].enabled = m_Awkward[1].enabled = true;
                m_Cat1[3].enabled = false;
                m_DropEffect.enabled = m_Cat1[4].enabled = true;
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                // The drop effect is only a 0.1 s flash.
                CoroutineManager.Instance.DelayStart(0.1f, () =>
                {
                    m_DropEffect.enabled = false;
                });
                Failed(1f);
            });
        }
    }
    /// <summary>
    /// Raised when the fight panel is scheduled to open and cleared when Result is called with
    /// true.
    /// </summary>
    internal bool m_Fight;
    /// <summary>
    /// The bool parameter shadows the inherited Success method, which is why the win branch calls
    /// this.Success.
    /// </summary>
    public void Result(bool Success)
    {
        if (Success)
        {
            m_PawBling.enabled = false;
            m_Cat2[1].enabled = false;
            m_Cat2[2].enabled = true;
            m_Cat3[0].enabled = false;
            m_Cat3[1].enabled = true;
            m_Shake.enabled = false;
            m_Eyes[4].color = Color.clear;
            m_Eyes[5].color = Color.white;
            m_Eyes[3].color = Color.clear;

            // Nine lines alternate speakers 1 and 2, and the last two both come from speaker 2.
            var strId = new int[] { 1, 2, 1, 2, 1, 2, 1, 2, 2 };
            var content = new string[] { "10006", "10007", "10008", "10009", "10010", "10011", "10012", "10013", "10014" };
            m_Fight = false;
            StartChat(m_ChatTrans, m_ChatTexts, strId, content, () =>
            {
                this.Success(2f);
                m_ChatTrans[2].DOScale(Vector3.zero, 0.25f);
            });
        }
        else
        {
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            m_Eyes[1].color = Color.clear;
            m_Cat1[8].enabled = false;
            m_Cat1[9].enabled = true;
            CoroutineManager.Instance.DelayStart(1f, () =>
            {
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                // Skip1 reads 0 until the skip callback stores 1, so the first loss passes 3 to
                // ShowSkip and every later loss passes 0.
                var MaxSkip = PlayerPrefs.GetInt("Skip1", 0) == 0 ? 3 : 0;
                // The first callback records the skip, restores frame 8 and eye 1, and reruns
                // Result as a win. The second callback fails the mission.
                WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowSkip(MaxSkip, () =>
                {
                    PlayerPrefs.SetInt("Skip1", 1);
                    m_Eyes[1].color = Color.white;
                    m_Cat1[8].enabled = true;
                    m_Cat1[9].enabled = false;
                    Result(true);
                }, () =>
                {
                    UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                    Failed(1);
                });
            });
        }
        // Runs right away in both branches, before any delayed callback.
        SoundManager.Instance.PlayBGM(SoundName.bgm_normal);
    }
    /// <summary>
    /// Undoes the pose change made by a lost Result, then reopens the fight through the panel.
    /// </summary>
    public void FightRestart()
    {
        m_Eyes[1].color = Color.white;
        m_Cat1[8].enabled = true;
        m_Cat1[9].enabled = false;
        m_PanelFight.Btn_Open();
    }
    /// <summary>
    /// Endless loop: waits a random 0.5 to 1.5 s, then enables the image for 0.25 s. Color is left
    /// alone.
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
}
