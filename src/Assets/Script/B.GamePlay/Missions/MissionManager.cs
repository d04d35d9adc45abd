using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MissionBase : MonoBehaviour
{
    public MissionName m_MissionName { get; private set; }
    //步骤
    public int m_StepMax;
    public int m_StepNow
    {
        get
        {
            for (int i = 1; i < m_StepComplete.Length; i++)
            {
                if (!m_StepComplete[i])
                {
                    return i;
                }
            }
            return 1;
        }
        set
        {
            m_StepComplete[Mathf.Clamp(value - 1, 0, m_StepMax)] = true;
        }
    }
    public bool[] m_StepComplete;

    internal Dictionary<string, bool> m_OperationDic = new Dictionary<string, bool>();

    public virtual void Init(MissionName Name)
    {
        m_MissionName = Name;
        m_StepComplete = new bool[m_StepMax + 1];
    }

    public virtual void Open()
    {
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
        if (m_MissionName >= MissionName.MissionBegin)
        {
            AdManager.Instance.ShowInterstitialAd(false);
        }
    }
    public virtual void Close()
    {
        gameObject.SetActive(false);
        MissionManager.Instance.ClearAll();
        WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).Clear();
    }

    public void Success(float Time = 0f)
    {
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        CoroutineManager.Instance.DelayStart(Time, delegate
        {
            WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Success();
        });
    }
    public void Failed(float Time = 0f)
    {
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        CoroutineManager.Instance.DelayStart(Time, delegate
        {
            WindowManager.Instance.OpenWindow<Window_Result>(WindowName.Window_Result).Failed();
        });
    }

    public void Btn_PanelClose()
    {
        MissionManager.Instance.ClosePanel();
    }

    public void StartChat(RectTransform[] Trans, Text[] Texts, int[] ChatSide, string[] ChatIndex, Action FinishCallBack)
    {
        //拦截点击
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        float startTime = 0;
        for (int i = 0; i < ChatIndex.Length; i++)
        {
            int index = i;
            string text = LanguageManager.Instance.GetText(ChatIndex[i]);
            float textTime = text.Length * AppConst.ChatSpeed;
            CoroutineManager.Instance.DelayStart(startTime, delegate
            {
                if (index == 0)
                {
                    Trans[ChatSide[index]].DOScale(Vector3.one, 0.25f)
                    .SetEase(Ease.OutBack);
                }
                else if (ChatSide[index] != ChatSide[index - 1])
                {
                    Trans[ChatSide[index - 1]].DOScale(Vector3.zero, 0.25f);
                    Trans[ChatSide[index]].DOScale(Vector3.one, 0.25f)
                    .SetEase(Ease.OutBack);
                }
                Texts[ChatSide[index]].SetChatText(text, textTime);
            });
            startTime += 1f + textTime;
        }
        CoroutineManager.Instance.DelayStart(startTime, delegate
        {
            FinishCallBack.Invoke();
        });
    }
}
