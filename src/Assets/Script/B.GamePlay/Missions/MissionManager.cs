/*
 * MissionBase is the root component of a loaded mission prefab. It tracks step completion, plays
 * timed chat lines and reports success or failure through the result window. MissionManager is a
 * singleton created on first use; it loads prefabs from the prefabs bundle by name and caches
 * them. It keeps one open mission, one open panel and a stack of pop-ups, with the last on top.
 * Opening a mission closes and destroys the previous one along with pop-ups moved out of it, and
 * MissionBase.Close calls ClearAll.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionBase : MonoBehaviour
{
    public MissionName m_MissionName { get; private set; }
    //步骤
    public int m_StepMax;
    /// <summary>
    /// Returns the first unfinished step from 1 upward, or 1 when all are done. Index 0 is never
    /// read, and Init must run first.
    /// </summary>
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
        // Marks step value−1 finished, clamped to 0..m_StepMax. With m_StepMax 3, setting 3 marks
        // index 2, so if steps 1 and 2 are done the getter then returns 3. Setting 1 marks only
        // the unread index 0.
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
        // One extra slot so steps can be indexed from 1.
        m_StepComplete = new bool[m_StepMax + 1];
    }

    public virtual void Open()
    {
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
        // Relies on MissionName enum order: only values at or after MissionBegin show an
        // interstitial.
        if (m_MissionName >= MissionName.MissionBegin)
        {
            AdManager.Instance.ShowInterstitialAd(false);
        }
    }
    public virtual void Close()
    {
        gameObject.SetActive(false);
        // ClearAll closes pop-ups and the panel and destroys cached bag pop-ups; the bag window is
        // emptied next.
        MissionManager.Instance.ClearAll();
        WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).Clear();
    }

    public void Success(float Time = 0f)
    {
        // Blocks further clicks by making the loading background catch raycasts; nothing here
        // turns that off again.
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
        // Lines share one timeline: each takes its text length times ChatSpeed to type, plus a
        // 1-second pause. With ChatSpeed 0.05 and lines of 20 and 40 characters, they start at 0
        // and 2 seconds, and FinishCallBack runs at 5.
        float startTime = 0;
        for (int i = 0; i < ChatIndex.Length; i++)
        {
            // Copies the loop index so each delayed callback sees its own line.
            int index = i;
            string text = LanguageManager.Instance.GetText(ChatIndex[i]);
            float textTime = text.Length * AppConst.ChatSpeed;
            CoroutineManager.Instance.DelayStart(startTime, delegate
            {
                // ChatSide picks the bubble by index into Trans and Texts. The first line scales
                // its bubble in, a change of speaker hides the previous bubble, and the same
                // speaker only replaces the text.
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
            // FinishCallBack must not be null, since it is invoked directly.
            FinishCallBack.Invoke();
        });
    }
}

public class MissionManager : MonoBehaviour
{
    private static MissionManager m_Instance;
    private Dictionary<string, GameObject> m_PrefabDic = new Dictionary<string, GameObject>();
    private Dictionary<string, PopBase> m_BagPopDic = new Dictionary<string, PopBase>();
    //打开中的弹窗，最后一个在最上面
    private List<PopBase> m_Pops = new List<PopBase>();
    //从关卡移到PopPanel的弹窗，随关卡销毁
    private List<PopBase> m_MissionPops = new List<PopBase>();
    private PanelBase m_PanelNow;

    public MissionBase m_MissionNow { get; private set; }

    public static MissionManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Added as a component on the GameManager object the first time it is accessed.
                m_Instance = GameManager.Instance.gameObject.AddComponent<MissionManager>();
            }
            return m_Instance;
        }
    }

    private GameObject LoadPrefab(string Name)
    {
        GameObject rPrefab;
        // Each prefab is loaded from the bundle once, and later calls reuse it.
        if (!m_PrefabDic.TryGetValue(Name, out rPrefab))
        {
            rPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name);
            m_PrefabDic.Add(Name, rPrefab);
        }
        return rPrefab;
    }

    public void OpenMission(MissionName Name)
    {
        if (m_MissionNow != null)
        {
            // Close runs first so ClearAll closes the pop-ups before the mission and its moved
            // pop-ups are destroyed.
            m_MissionNow.Close();
            Destroy(m_MissionNow.gameObject);
            for (int i = 0; i < m_MissionPops.Count; i++)
            {
                Destroy(m_MissionPops[i].gameObject);
            }
            m_MissionPops.Clear();
        }

        m_MissionNow = Instantiate(LoadPrefab(Name.ToString())).GetComponent<MissionBase>();
        // Init must precede Open, which reads the name that Init sets.
        m_MissionNow.transform.SetParent(UIRoot.Instance.m_MissionPanel, false);
        m_MissionNow.Init(Name);
        m_MissionNow.Open();
    }

    public void OpenPop(PopBase Pop)
    {
        // A pop-up not yet under the pop panel belongs to the mission, so it is moved there and
        // recorded for destruction with it. Later opens find it already moved.
        if (Pop.transform.parent != UIRoot.Instance.m_PopPanel)
        {
            m_MissionPops.Add(Pop);
            Pop.transform.SetParent(UIRoot.Instance.m_PopPanel, false);
        }
        // Removing before adding moves an already open pop-up to the top instead of listing it
        // twice.
        m_Pops.Remove(Pop);
        m_Pops.Add(Pop);
        UIRoot.Instance.ShowPops(Pop.m_ShowBG);
        Pop.Open();
    }

    public void ClosePop()
    {
        if (m_Pops.Count == 0)
        {
            return;
        }
        // Closes only the top pop-up; an empty stack is ignored.
        PopBase rPop = m_Pops[m_Pops.Count - 1];
        m_Pops.RemoveAt(m_Pops.Count - 1);
        rPop.Close();

        if (m_Pops.Count > 0)
        {
            // Reapplies the next pop-up's own background flag and raises it to the front.
            PopBase rNext = m_Pops[m_Pops.Count - 1];
            UIRoot.Instance.ShowPops(rNext.m_ShowBG);
            rNext.transform.SetAsLastSibling();
        }
        else
        {
            UIRoot.Instance.HidePops();
        }
    }

    public void CloseAllPop()
    {
        while (m_Pops.Count > 0)
        {
            ClosePop();
        }
    }

    public void OpenPanel(PanelBase Panel)
    {
        // Replaces the tracked panel without closing the previous one.
        m_PanelNow = Panel;
        Panel.Open();
    }

    public void ClosePanel()
    {
        if (m_PanelNow != null)
        {
            m_PanelNow.Close();
            m_PanelNow = null;
        }
    }

    public void OpenBagPop(string ItemName)
    {
        PopBase rPop;
        // Bag pop-ups are built once per item name, directly under the pop panel, so OpenPop never
        // adds them to m_MissionPops. They live until DestroyBagPop or ClearAll.
        if (!m_BagPopDic.TryGetValue(ItemName, out rPop))
        {
            rPop = Instantiate(LoadPrefab(ItemName)).GetComponent<PopBase>();
            rPop.transform.SetParent(UIRoot.Instance.m_PopPanel, false);
            rPop.Init(ItemName);
            m_BagPopDic.Add(ItemName, rPop);
        }
        OpenPop(rPop);
    }

    public void DestroyBagPop(string ItemName)
    {
        // Throws KeyNotFoundException if no pop-up was created for ItemName.
        Destroy(m_BagPopDic[ItemName].gameObject);
        m_BagPopDic.Remove(ItemName);
    }

    public void ClearAll()
    {
        CloseAllPop();
        ClosePanel();
        foreach (PopBase rPop in m_BagPopDic.Values)
        {
            Destroy(rPop.gameObject);
        }
        m_BagPopDic.Clear();
    }
}
