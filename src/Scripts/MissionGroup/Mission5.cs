/*
 * Drives a door scene. The opening chat starts in Start, and SetM5Key and OpenDoor play further
 * chats. SetM5Iron consumes the selected bag item until both irons are placed, then swaps which
 * triggers take raycasts and sets m_StepNow to 6. Btn_Next plays the exit fades and calls Success,
 * and Btn_CatClick pops a one-off bubble for speaker 1.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Mission5 : MissionBase
{
    public Image m_DoorTrigger;
    public Image[] m_DoorLockTrigger;
    public Image m_DoorKey;
    public Image[] m_Irons;
    public Image m_SetIronTrigger;
    public GameObject[] m_Cats;
    public Image[] m_CatEnters;
    public Text[] m_ChatTexts;
    public RectTransform[] m_ChatTrans;
      
    private void Start()
    {
        var strId = new int[] { 0, 1, 0, 1 };
        var content = new string[] { "10015", "10016", "10017", "10018" };
        StartChat(m_ChatTrans, m_ChatTexts, strId, content, () =>
        {
            m_ChatTrans[1].DOScale(Vector3.zero, 0.25f);
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
        });        
    }

    public void SetM5Key()
    {
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        // The shake lasts 1 s (strength 1.5, vibrato 10, fading out) before the popup closes and
        // the key is hidden.
        m_DoorKey.rectTransform.DOShakeAnchorPos(1f, 1.5f, 10, 90,false,true).OnComplete(()=>
        {
            MissionManager.Instance.ClosePop();
            m_DoorKey.InVisiable();
            var strId = new int[] { 1, 0, 1, 0 };
            var content = new string[] { "10019", "10020", "10021", "10022" };
            StartChat(m_ChatTrans, m_ChatTexts, strId, content, () =>
            {
                m_ChatTrans[0].DOScale(Vector3.zero, 0.25f);
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });
        });
    }

    public void SetM5Iron()
    {
        var bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        int type = -1;
        // Only the two iron items are accepted. Any other selection returns before the use sound
        // or UseItem.
        if (bag.IsSelect("M5Iron1"))
            type = 0;
        else if (bag.IsSelect("M5Iron2"))
            type = 1;
        else
            return;
        SoundManager.Instance.PlayEffect(SoundName.effect_use);
        bag.UseItem(true);
        m_Irons[type].enabled = true;
        m_Irons[type].rectTransform.DOPunchRotation(new Vector3(0, 0, 5), 1, 10, 1);
        // Order does not matter. For example, placing M5Iron2 first enables only index 1, and a
        // later M5Iron1 makes both true. The door and iron triggers then stop taking raycasts, and
        // both lock triggers start.
        if (m_Irons[0].enabled && m_Irons[1].enabled)
        {
            m_SetIronTrigger.raycastTarget = false;
            m_DoorTrigger.raycastTarget = false;
            m_DoorLockTrigger[0].raycastTarget = m_DoorLockTrigger[1].raycastTarget = true;
            m_StepNow = 6;
        }
    }
    public void OpenDoor()
    {
        MissionManager.Instance.CloseAllPop();
        var strId = new int[] { 0, 1, 0 };
        var content = new string[] { "10023", "10024", "10025" };
        StartChat(m_ChatTrans, m_ChatTexts, strId, content, () =>
        {
            m_ChatTrans[0].DOScale(Vector3.zero, 0.25f);
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
        });
    }

    public void Btn_Next()
    {
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        m_Cats[1].SetActive(false);
        // Cat 1 hides at once and cat 0 after 2 s. Each entry image fades in over 1 s and back out
        // over 1 s, and the second starts at 2 s, so the fades end at 4 s.
        CoroutineManager.Instance.DelayStart(2,()=> { m_Cats[0].SetActive(false); });
        m_CatEnters[0].DOFade(1, 1).SetLoops(2, LoopType.Yoyo);
        m_CatEnters[1].DOFade(1, 1).SetDelay(2).SetLoops(2, LoopType.Yoyo);
        Success(5);
    }

    public void Btn_CatClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_clickCat);
        // Killing pending tweens lets a repeated click restart the bubble, so an earlier delayed
        // shrink cannot close it early.
        m_ChatTrans[1].DOKill();
        m_ChatTexts[1].DOKill();
        var time = Extension.SetChatText(m_ChatTexts[1], "10085");
        m_ChatTrans[1].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            // The bubble stays open 1 s plus the time SetChatText returned, then shrinks over 0.25
            // s.
            m_ChatTrans[1].DOScale(Vector3.zero, 0.25f).SetDelay(1 + time);
        });
    }
}
