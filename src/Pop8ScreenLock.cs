/*
 * Runs a digit-wheel screen. Each trigger advances one wheel modulo m_MaxKey and scrolls its strip
 * to m_ItemSpace times the digit. Btn_Ok checks one fixed code to advance the mission.
 * Btn_OrderWine first accepts any code in m_Keys and reveals the matching wine; once the third
 * code has been ordered, it waits for a second fixed code. Each accepted order resets all wheels
 * to 0.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Pop8ScreenLock : LockBase
{
    public Image[] m_Stars;
    public Image[] m_GetWines;

    public Image m_OrderBg;
    public Image m_OrderTrigger;
    public Image m_SetPosterTrigger;

    public RectTransform[] m_ContentTrans;
    public string[] m_Keys;
    public int[] m_MyKey;
    public float m_ItemSpace;
    public int m_MaxKey = 10;

    bool m_GetWine;

    public Mission8 m_Mission;
    public Image m_CatBg;

    public override void Init(params string[] itemName)
    {
        base.Init(itemName);
        // Init restarts the wheel values at 0 but leaves the strip positions unchanged.
        m_MyKey = new int[m_ContentTrans.Length];
    }

    public override void Btn_TriggerClick(int index)
    {
        // For example, with m_MaxKey 10, a wheel on 9 goes to 0 and its strip tweens back to y 0.
        m_MyKey[index] = (m_MyKey[index] + 1) % m_MaxKey;
        m_ContentTrans[index].DOAnchorPosY(m_ItemSpace * m_MyKey[index], 0.1f);
    }

    public void Btn_Ok()
    {
        string key = string.Empty;
        for (int i = 0; i < m_MyKey.Length; i++)
        {
            key += m_MyKey[i];
        }
        if (key == "3443")
        {
            m_SetPosterTrigger.raycastTarget = true;
            Btn_Close();
            m_Mission.CallGangster();
            MissionManager.Instance.m_MissionNow.m_StepNow = 12;
            m_Stars[0].enabled = false;
        }
    }

    public void Btn_OrderWine()
    {
        if (m_GetWine)
        {
            string key = string.Empty;
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                key += m_MyKey[i];
            }
            if (key == "1314")
            {
                m_CatBg.enabled = false;
                m_OrderTrigger.enabled = false;
                for (int i = 0; i < m_ContentTrans.Length; i++)
                {
                    m_ContentTrans[i].anchoredPosition = new Vector2(m_ContentTrans[i].anchoredPosition.x, 0);
                    m_MyKey[i] = 0;
                }
                m_Stars[1].enabled = false;
                MissionManager.Instance.m_MissionNow.m_StepNow = 11;
            }
        }
        else
        {
            bool isRight = false;
            // i is declared outside the loop, so after the break it holds the index of the matched
            // code, which picks the wine image. A match at i == 2 switches ordering to the second
            // stage.
            int i = 0;
            string key = string.Empty;
            for (int j = 0; j < m_MyKey.Length; j++)
            {
                key += m_MyKey[j];
            }
            for (; i < m_Keys.Length; i++)
            {
                if (key == m_Keys[i])
                {
                    isRight = true;
                    break;
                }
            }
            if (isRight)
            {
                m_GetWines[i].enabled = true;
                if (i == 2)
                {
                    m_GetWine = true;
                }
                for (int j = 0; j < m_ContentTrans.Length; j++)
                {
                    m_ContentTrans[j].anchoredPosition = new Vector2(m_ContentTrans[j].anchoredPosition.x, 0);
                    m_MyKey[j] = 0;
                }
                if (m_GetWine)
                {
                    m_Stars[2].enabled = false;
                    m_OrderBg.enabled = false;
                }else
                {
                    // Before the third wine, the popup closes after each correct order; after it,
                    // the popup stays open with the order background hidden.
                    Btn_Close();
                }
            }
        }
    }
}
