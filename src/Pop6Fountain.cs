/*
 * Runs a switch-sequence puzzle in a popup. Each switch press appends its index to a running
 * string, and the water stream plays once that string contains m_Key. Only while the first glass
 * is fully opaque does the water also fill, which then unlocks the get-trigger and stops the
 * switch triggers from taking clicks. Opening the popup clears the entered sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Pop6Fountain : PopBase
{
    public Image m_GetTrigger;

    public Image[] m_Glass;
    public Image m_Water;
    public Image m_WaterStream;
    public Image[] m_Trigger;
    public Image[] m_Lights;

    private string m_MyKey;
    private string m_Key = "00100110";

    public void SetM6Key1()
    {
        MissionManager.Instance.ClosePop();
    }

    public override void Btn_Open()
    {
        base.Btn_Open();
        m_MyKey = string.Empty;
    }

    public void Btn_SwitchClick(int index)
    {
        m_MyKey += index;
        // The check uses Contains rather than Equals, so earlier wrong presses need no clearing: a
        // wrong press followed by the full sequence still matches.
        if (m_MyKey.Contains(m_Key))
        {
            if (m_Glass[0].color.a == 1)
            {
                // The loading background blocks input until the water fill finishes; its
                // OnComplete then makes the get-trigger clickable and releases input.
                UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                m_WaterStream.DOFillAmount(1, 0.1f).SetLoops(2, LoopType.Yoyo);
                m_Water.DOFillAmount(1, 0.25f).OnComplete(() => {
                    m_GetTrigger.raycastTarget = true;
                    UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                });
                for (int i = 0; i < m_Trigger.Length; i++)
                {
                    m_Trigger[i].raycastTarget = false;
                }
                SoundManager.Instance.PlayEffect(SoundName.effect_water);
            }
            else if (m_Glass[1].color.a == 1)
            {
                m_WaterStream.DOFillAmount(1, 0.25f).SetLoops(2, LoopType.Yoyo);
                SoundManager.Instance.PlayEffect(SoundName.effect_water);
            }
            else
            {
                m_WaterStream.DOFillAmount(1, 0.25f).SetLoops(2, LoopType.Yoyo);
                SoundManager.Instance.PlayEffect(SoundName.effect_water);
            }
            m_MyKey = string.Empty;
        }
    }
}
