/*
 * Runs a timed escape puzzle across two scenes: the player moves a character between fixed poses,
 * picks up and uses bag items, and finally exits through a window. Each move ends in ChangePos,
 * which puts the target marker on the new pose and restarts a countdown of m_Time seconds on
 * m_TimeSlider. When that countdown runs out, the mission fails, unless a completion callback was
 * supplied. Moves play a jump tween on a shared animation object between the two poses, then
 * switch poses in its completion. Progress is kept in flags, in which pose objects are active, and
 * in base.m_StepNow. Item pickups and uses go through the Window_Bag fetched in Start, so Start
 * must run before any button handler.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The active object in m_Cats1 or m_Cats2 marks where the character stands, and button handlers
/// test it to decide what is allowed; one entry in each array is a jump object that is only shown
/// while a move tween runs.
/// </summary>
public class Mission7 : MissionBase
{
    /// <summary>
    /// Countdown length in seconds handed to the slider and target tweens by ChangePos; it is
    /// lowered to 40, 30 and 20 as the puzzle advances, and each new value only affects the next
    /// ChangePos call.
    /// </summary>
    private int m_Time = 50;
    public Image m_Shoe;
    public Image m_Target;
    public Image m_GetKeyTrigger;
    public Image m_Key;
    public Image m_GetUmbrealla;
    public Image m_SetUmbrealla;
    public Image m_LampTrigger;
    public Image m_GetRockerTrigger;
    public Image m_GetRocker;
    public Image m_SetRockerTrigger;
    public Image m_SetRocker;
    public Image m_Pen;
    public Image m_GetPillow;
    public Image m_GetHandle;
    public Image m_GetHandleTrigger;
    public Image m_GetNail;
    public Image m_GetNailTrigger;
    /// <summary>
    /// Needs at least four entries; ArrowAnim toggles entries 0 to 3.
    /// </summary>
    public Image[] m_Arrows;
    public Image m_WindowClose;
    public Image m_WindowOpen;
    public Image[] m_CyliderBreak;
    public Image m_Cylider;
    public Image m_SetPillow;
    public Image[] m_Nails;
    public Image m_OutTrigger;
    /// <summary>
    /// Needs at least seven entries, because Start indexes up to 6.
    /// </summary>
    public Image[] m_Anim1;
    public Image[] m_Anim2;
    public PopBase m_PopBookShelf;
    public PopBase m_PopDoorLock;
    public PopBase m_PopPaint;
    public PopBase m_PopWindow;
    public PopBase m_PopGift;
    public PopBase m_PopDesk;
    public PanelBase m_Panel2;
    public RectTransform m_DeskTrans;
    public RectTransform m_WindowFrame;
    public RectTransform m_LightRingTrans;
    public RectTransform m_RightRingTrans;
    public Slider m_TimeSlider;
    public Text[] m_ChatTexts;
    public RectTransform[] m_ChatTrans;
    /// <summary>
    /// Index 0 is reached by Btn_Down, 1 by Btn_Desk, 2 by Btn_Up, and 3 is the jump object used
    /// for every move in this scene.
    /// </summary>
    public GameObject[] m_Cats1;
    /// <summary>
    /// Index 0 is reached by Btn_BedDown, 1 by Btn_Bed, 2 by Btn_BedUp, 3 by Btn_InCylider and 4 by
    /// Btn_WindowSide; 6 is shown on failure and 7 is the jump object for this scene.
    /// </summary>
    public GameObject[] m_Cats2;
    /// <summary>
    /// 0 or 1, set by Down and Up; selects the jump coordinates in Btn_Desk and which moves
    /// Btn_Down, Btn_Up and Btn_Next allow from the desk pose.
    /// </summary>
    private int m_DeskPos;
    private Window_Bag m_Bag;
    /// <summary>
    /// Together with m_SetHandle and the second nail, these form the three conditions for raising
    /// m_WindowFrame; SetM7Key, SetM7Handle and Btn_SetNail each check all three, so they can be
    /// met in any order.
    /// </summary>
    private bool m_SetKey;
    private bool m_SetHandle;
    /// <summary>
    /// Makes the first-arrival chat and the countdown change in Btn_Up happen once.
    /// </summary>
    private bool m_FirsetUp;
    /// <summary>
    /// Makes the chat on first entry into the cylinder pose happen once.
    /// </summary>
    private bool m_FirsetInGlass;
    /// <summary>
    /// Set once the cylinder breaks; after that, Btn_InCylider refuses further entry.
    /// </summary>
    private bool m_BreakGlass;
    /// <summary>
    /// The pose ChangePos last targeted. Callers that must restart the countdown on the same pose
    /// clear this first.
    /// </summary>
    private Image m_NowPos;
    /// <summary>
    /// Set on every failure path and cleared by Restart.
    /// </summary>
    public bool m_Die;
    public bool isOverPaint;
    /// <summary>
    /// Keeps Update from starting the shade twinkle more than once per countdown; ChangePos resets
    /// it.
    /// </summary>
    private bool isShowTwinkle;
    /// <summary>
    /// Plays the intro with input blocked, then starts the first countdown on m_Cats1[0] once the
    /// intro chat finishes.
    /// </summary>
    private void Start()
    {
        // The loading background stays a raycast target until the final chat callback, which
        // switches it off.
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        this.m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        this.m_Bag.Close();
        base.StartCoroutine(this.ArrowAnim());
        // Timeline: entry 1 fades in over 2 s after 1 s, entry 2 over 2 s after 2 s, and at 4 s
        // entry 4 snaps out while entries 5 and 6 snap in.
        this.m_Anim1[1].DOFade(1f, 2f).SetDelay(1f);
        this.m_Anim1[2].DOFade(1f, 2f).SetDelay(2f);
        this.m_Anim1[4].DOFade(0f, 0f).SetDelay(4f);
        this.m_Anim1[5].DOFade(1f, 0f).SetDelay(4f);
        this.m_Anim1[6].DOFade(1f, 0f).SetDelay(4f).OnComplete(delegate {
            Tweener tweener = null;
            // Every entry gets the same 1 s fade after a 1 s delay, so the tweener kept from the
            // last iteration completes at about the same time as the rest.
            for (int i = 0; i < this.m_Anim1.Length; i++)
            {
                tweener = this.m_Anim1[i].DOFade(0f, 1f).SetDelay(1f);
            }
            // The bag comes back while the fade is still running, 1 s after entry 6 finishes.
            CoroutineManager.Instance.DelayStart(1f, delegate {
                this.m_Bag.Open();
            });
            tweener.OnComplete(delegate {
                UnityEngine.Object.Destroy(this.m_Anim1[0].gameObject);
                // Two zero entries, one for each chat id in idList.
                int[] textIdx = new int[2];
                string[] idList = { "10050", "10051" };
                base.StartChat(this.m_ChatTrans, this.m_ChatTexts, textIdx, idList, delegate {
                    this.m_ChatTrans[0].DOScale(Vector3.zero, 0.25f);
                    // First countdown, using the initial 50 s value of m_Time.
                    this.ChangePos(this.m_Cats1[0].GetComponent<Image>(), null);
                    UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                });
            });
        });
    }

    private void StartShadeTwinkle()
    {
        UIRoot.Instance.StartShadeTwinkle();
    }
    public void EndShadeTwinkle()
    {
        UIRoot.Instance.EndShadeTwinkle();
    }
    /// <summary>
    /// Starts the warning twinkle in the last fifth of the countdown; with m_Time at 50 and a
    /// linear slider, 0.2 is reached after 40 s, leaving 10 s.
    /// </summary>
    private void Update()
    {
        if (m_TimeSlider && m_TimeSlider.value <= .2f && !isShowTwinkle)
        {
            this.isShowTwinkle = true;
            this.StartShadeTwinkle();
        }
    }

    /// <summary>
    /// Only from m_Cats1[2]; from any other pose it shows message "10065", the refusal used by most
    /// handlers here.
    /// </summary>
    public void Btn_OpenGift()
    {
        if (this.m_Cats1[2].activeInHierarchy)
        {
            this.m_PopGift.Btn_Open();
        }
        else
        {
            UIRoot.Instance.ShowTop("10065");
        }
    }

    /// <summary>
    /// Only from m_Cats1[2]. It hides the key and disables its trigger, so the key can be taken
    /// once.
    /// </summary>
    public void Btn_GetKey()
    {
        if (!this.m_Cats1[2].activeInHierarchy)
        {
            UIRoot.Instance.ShowTop("10065");
        }
        else
        {
            ItemInfo itemInfo = GameDataManager.GetItemInfo("M7Key");
            this.m_Bag.GetItem(itemInfo, true);
            SoundManager.Instance.PlayEffect(SoundName.effect_pickup);
            this.m_Key.enabled = false;
            this.m_GetKeyTrigger.raycastTarget = false;
            base.m_StepNow = 15;
        }
    }

    /// <summary>
    /// Only from m_Cats1[0]. Hiding the image does not disable its raycast, so a second tap adds
    /// the item again.
    /// </summary>
    public void Btn_GetUmbrealla()
    {
        if (this.m_Cats1[0].activeInHierarchy)
        {
            ItemInfo itemInfo = GameDataManager.GetItemInfo("M7Umbrealla");
            this.m_Bag.GetItem(itemInfo, true);
            SoundManager.Instance.PlayEffect(SoundName.effect_pickup);
            this.m_GetUmbrealla.enabled = false;
            base.m_StepNow = 2;
        }
        else
        {
            UIRoot.Instance.ShowTop("10065");
        }
    }

    /// <summary>
    /// Needs both m_Cats1[0] and the umbrella selected in the bag. The umbrella is not consumed
    /// here, so it can later open the window and decide the ending in Btn_Out.
    /// </summary>
    public void Btn_SetUmbrealla()
    {
        if (this.m_Cats1[0].activeInHierarchy)
        {
            if (this.m_Bag.IsSelect("M7Umbrealla"))
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_use);
               
                // Swaps which trigger responds: the umbrella spot closes and the lamp trigger
                // opens.
                this.m_SetUmbrealla.raycastTarget = false;
                this.m_LampTrigger.raycastTarget = true;
                base.m_StepNow = 3;
                // The ring drops to 10, the umbrella image is shown, then the ring settles at 15.
                this.m_LightRingTrans.DOAnchorPosY(10f, 0.25f, false).OnComplete(delegate {
                    this.m_SetUmbrealla.Visiable();
                    this.m_LightRingTrans.DOAnchorPosY(15f, 0.15f, false);
                });
            }
            else
            {
                UIRoot.Instance.ShowTop("10065");
            }
        }
        else
        {
            UIRoot.Instance.ShowTop("10065");
        }
    }

    /// <summary>
    /// Only from m_Cats1[0]; unlike the other pickups, it plays no sound and does not change
    /// m_StepNow.
    /// </summary>
    public void Btn_GetRocker()
    {
        if (this.m_Cats1[0].activeInHierarchy)
        {
            ItemInfo itemInfo = GameDataManager.GetItemInfo("M7Rocker");
            this.m_Bag.GetItem(itemInfo, true);
            this.m_GetRockerTrigger.raycastTarget = false;
            this.m_GetRocker.enabled = false;
        }
        else
        {
            UIRoot.Instance.ShowTop("10065");
        }
    }

    public void Btn_GetPen()
    {
        if (this.m_Cats1[2].activeInHierarchy)
        {
            ItemInfo itemInfo = GameDataManager.GetItemInfo("M7Pen");
            this.m_Bag.GetItem(itemInfo, true);
            SoundManager.Instance.PlayEffect(SoundName.effect_pickup);
            this.m_Pen.enabled = false;
            base.m_StepNow = 7;
        }
        else
        {
            UIRoot.Instance.ShowTop("10065");
        }
    }

    public void Btn_OpenBookShelf()
    {
        if (this.m_Cats1[2].activeInHierarchy)
        {
            this.m_PopBookShelf.Btn_Open();
        }
        else
        {
            UIRoot.Instance.ShowTop("10065");
        }
    }

    /// <summary>
    /// Allowed from either the desk pose or m_Cats1[2].
    /// </summary>
    public void Btn_OpenDoorLock()
    {
        if (this.m_Cats1[2].activeInHierarchy || this.m_Cats1[1].activeInHierarchy)
        {
            this.m_PopDoorLock.Btn_Open();
        }
        else
        {
            UIRoot.Instance.ShowTop("10065");
        }
    }

    public void Btn_OpenDesk()
    {
        if (this.m_Cats1[1].activeInHierarchy)
        {
            this.m_PopDesk.Btn_Open();
        }
        else
        {
            UIRoot.Instance.ShowTop("10065");
        }
    }

    /// <summary>
    /// Raises the desk and restarts the countdown on the desk pose; Down is the same with a lower
    /// height.
    /// </summary>
    public void Up()
    {
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        // Rewinding the tweens and zeroing the marker stops the running countdown, so it cannot
        // fail during the 1 s resize. Clearing m_NowPos makes the later ChangePos on the same desk
        // pose restart instead of returning early.
        this.m_DeskPos = 1;
        this.m_Target.rectTransform.DORewind(true);
        this.m_TimeSlider.DORewind(true);
        this.m_Target.rectTransform.localScale = Vector3.zero;
        this.m_NowPos = null;
        // Height goes to 220 here and 143 in Down, over 1 s; input is released and the countdown
        // restarts only when the resize completes.
        this.m_DeskTrans.DOSizeDelta(new Vector2(151f, 220f), 1f, false).OnComplete(delegate {
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            this.ChangePos(this.m_Cats1[1].GetComponent<Image>(), null);
        });
    }

    public void Down()
    {
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        this.m_DeskPos = 0;
        this.m_Target.rectTransform.DORewind(true);
        this.m_TimeSlider.DORewind(true);
        this.m_Target.rectTransform.localScale = Vector3.zero;
        this.m_NowPos = null;
        this.m_DeskTrans.DOSizeDelta(new Vector2(151f, 143f), 1f, false).OnComplete(delegate {
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            this.ChangePos(this.m_Cats1[1].GetComponent<Image>(), null);
        });
    }

    /// <summary>
    /// Hides every m_Cats1 pose and the countdown UI and refills the slider, so callers can show
    /// just the jump object. Cate2ActiveFalse does the same for m_Cats2.
    /// </summary>
    private void Cate1ActiveFalse()
    {
        for (int i = 0; i < this.m_Cats1.Length; i++)
        {
            this.m_Cats1[i].SetActive(false);
        }
        this.m_TimeSlider.gameObject.SetActive(false);
        this.m_Target.gameObject.SetActive(false);
        this.m_TimeSlider.value = 1f;
    }

    private void Cate2ActiveFalse()
    {
        for (int i = 0; i < this.m_Cats2.Length; i++)
        {
            this.m_Cats2[i].SetActive(false);
        }
        this.m_TimeSlider.gameObject.SetActive(false);
        this.m_Target.gameObject.SetActive(false);
        this.m_TimeSlider.value = 1f;
    }

    /// <summary>
    /// Jumps to the desk pose from whichever pose is active, choosing the start point by m_DeskPos:
    /// at 0 it leaves (-229,-348) rotated -60°; at 1 it leaves (-100,-65) rotated 45° and mirrored
    /// vertically by the negative y scale.
    /// </summary>
    public void Btn_Desk()
    {
        // Tests activeSelf, so the move is refused only when the desk pose itself is shown,
        // whatever the scene's parent state.
        if (!this.m_Cats1[1].activeSelf)
        {
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            this.Cate1ActiveFalse();
            this.m_Cats1[3].SetActive(true);
            Vector3 eulerAngles = new Vector3(0f, 0f, -60f);
            Vector3 scale = new Vector3(0.5f, 0.5f, 0f);
            Vector3 startVector = new Vector3(-229f, -348f, 0f);
            Vector3 endVector = new Vector3(90f, -225f, 0f);
            if (this.m_DeskPos == 1)
            {
                eulerAngles = new Vector3(0f, 0f, 45f);
                scale = new Vector3(0.5f, -0.5f, 0f);
                startVector = new Vector3(-100f, -65f, 0f);
                endVector = new Vector3(46f, -136f, 0f);
            }
            // Zero-duration tweens snap the jump object to its start rotation, position and scale
            // before the timed move begins.
            this.m_Cats1[3].transform.DOLocalRotate(eulerAngles, 0f, RotateMode.Fast);
            this.m_Cats1[3].transform.DOLocalMove(startVector, 0f, false);
            this.m_Cats1[3].transform.DOScale(scale, 0f);
            // The duration comes from GameDataManager.getJumpTime for the two points, so longer
            // jumps can take longer.
            this.m_Cats1[3].transform.DOLocalMove(endVector, GameDataManager.getJumpTime(startVector, endVector), false).OnComplete(delegate {
                this.m_Cats1[3].SetActive(false);
                this.m_Cats1[1].SetActive(true);
                this.ChangePos(this.m_Cats1[1].GetComponent<Image>(), null);
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });
        }
    }

    /// <summary>
    /// Only from the desk while it is low (m_DeskPos 0), landing on m_Cats1[0].
    /// </summary>
    public void Btn_Down()
    {
        if (this.m_Cats1[1].activeInHierarchy && this.m_DeskPos == 0)
        {
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            this.Cate1ActiveFalse();
            this.m_Cats1[3].SetActive(true);
            Vector3 startVector = new Vector3(67f, -244f, 0f);
            Vector3 endVector = new Vector3(-175f, -340f, 0f);
            this.m_Cats1[3].transform.DOLocalMove(startVector, 0f, false);
            this.m_Cats1[3].transform.DOScale(new Vector3(0.5f, -0.5f, 0f), 0f);
            this.m_Cats1[3].transform.DOLocalRotate(new Vector3(0f, 0f, -70f), 0f, RotateMode.Fast);
            this.m_Cats1[3].transform.DOLocalMove(endVector, GameDataManager.getJumpTime(startVector, endVector), false).OnComplete(delegate {
                this.m_Cats1[3].SetActive(false);
                this.m_Cats1[0].SetActive(true);
                this.ChangePos(this.m_Cats1[0].GetComponent<Image>(), null);
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });
        }
        else if (!this.m_Cats1[0].activeInHierarchy)
        {
            UIRoot.Instance.ShowTop("10093");
        }
    }

    /// <summary>
    /// Only from the desk while it is raised (m_DeskPos 1), landing on m_Cats1[2].
    /// </summary>
    public void Btn_Up()
    {
        if (this.m_Cats1[1].activeInHierarchy && this.m_DeskPos == 1)
        {
            this.Cate1ActiveFalse();
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            this.m_Cats1[3].SetActive(true);
            Vector3 startVector = new Vector3(67f, -145f, 0f);
            Vector3 endVector = new Vector3(-93f, -66f, 0f);
            this.m_Cats1[3].transform.DOLocalMove(startVector, 0f, false);
            this.m_Cats1[3].transform.DOScale(new Vector3(0.5f, 0.5f, 0f), 0f);
            this.m_Cats1[3].transform.DOLocalRotate(new Vector3(0f, 0f, 60f), 0f, RotateMode.Fast);
            this.m_Cats1[3].transform.DOLocalMove(endVector, GameDataManager.getJumpTime(startVector, endVector), false).OnComplete(delegate {
                this.m_Cats1[3].SetActive(false);
                this.m_Cats1[2].SetActive(true);
                this.ChangePos(this.m_Cats1[2].GetComponent<Image>(), null);
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                // On the first arrival only: shows chat "10052", sets the step to 5 and lowers
                // m_Time to 40. ChangePos has already run, so this countdown still uses the old
                // value and 40 s applies from the next move.
                if (!this.m_FirsetUp)
                {
                    this.m_ChatTrans[0].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
                    // SetChatText returns a delay, and the bubble shrinks 1 s after it. The grow
                    // and shrink tweens are queued together, with the shrink held back by that
                    // delay.
                    this.m_ChatTrans[0].DOScale(Vector3.zero, 0.25f).SetDelay(Extension.SetChatText(this.m_ChatTexts[0], "10052") + 1f);
                    this.m_Time = 40;
                    this.m_FirsetUp = true;
                    base.m_StepNow = 5;
                }
            });
        }
        else
        {
            UIRoot.Instance.ShowTop("10065");
        }
    }

    /// <summary>
    /// Opens the second panel from m_Cats1[0] or the low desk and retargets the countdown on
    /// whichever of m_Cats2[0] or m_Cats2[1] is active. If neither is active, the countdown keeps
    /// running on the room-one pose.
    /// </summary>
    public void Btn_Next()
    {
        if (this.m_Cats1[0].activeInHierarchy)
        {
            base.m_StepNow = 10;
            this.m_Panel2.Btn_Open();
            if (this.m_Cats2[0].activeInHierarchy)
            {
                this.ChangePos(this.m_Cats2[0].GetComponent<Image>(), null);
            }
            else if (this.m_Cats2[1].activeInHierarchy)
            {
                this.ChangePos(this.m_Cats2[1].GetComponent<Image>(), null);
            }
        }
        else if (this.m_Cats1[1].activeInHierarchy)
        {
            // With the desk raised, the move is refused with "10093" and the step is not advanced.
            if (1 == this.m_DeskPos)
            {
                UIRoot.Instance.ShowTop("10093");
                return;
            }
            base.m_StepNow = 10;
            this.m_Panel2.Btn_Open();
            if (this.m_Cats2[0].activeInHierarchy)
            {
                this.ChangePos(this.m_Cats2[0].GetComponent<Image>(), null);
            }
            else if (this.m_Cats2[1].activeInHierarchy)
            {
                this.ChangePos(this.m_Cats2[1].GetComponent<Image>(), null);
            }
        }
        else
        {
            UIRoot.Instance.ShowTop("10065");
        }
    }

    /// <summary>
    /// Leaves the second panel only while standing on m_Cats2[0] or m_Cats2[1], moving the
    /// countdown back to the active room-one pose. Any other pose in either room returns silently
    /// without closing.
    /// </summary>
    public void Btn_Back()
    {
        if (!this.m_Cats2[0].activeInHierarchy && !this.m_Cats2[1].activeInHierarchy)
        {
            return;
        }
        if (this.m_Cats1[0].activeInHierarchy)
        {
            this.ChangePos(this.m_Cats1[0].GetComponent<Image>(), null);
        }
        else
        {
            if (!this.m_Cats1[1].activeInHierarchy)
            {
                return;
            }
            this.ChangePos(this.m_Cats1[1].GetComponent<Image>(), null);
        }
        // Btn_PanelClose runs only after the countdown has been moved.
        this.Btn_PanelClose();
    }

    /// <summary>
    /// Jumps to m_Cats2[1] from m_Cats2[0], m_Cats2[2] (i = 2) or m_Cats2[4] (i = 3). The value of
    /// i only picks the start and end points.
    /// </summary>
    public void Btn_Bed()
    {
        int i = 0;
        if (this.m_Cats2[0].activeInHierarchy)
        {
            this.m_Cats2[0].SetActive(false);
        }
        else
        {
            // Already on the bed pose, so nothing happens and no message is shown.
            if (this.m_Cats2[1].activeInHierarchy)
            {
                return;
            }
            if (this.m_Cats2[2].activeInHierarchy)
            {
                i = 2;
                this.m_Cats2[2].SetActive(false);
            }
            else if (this.m_Cats2[4].activeInHierarchy)
            {
                i = 3;
                this.m_Cats2[4].SetActive(false);
            }
            else
            {
                UIRoot.Instance.ShowTop("10065");
                return;
            }
        }
        this.Cate2ActiveFalse();
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        this.m_Cats2[7].SetActive(true);
        // Default points for the move from m_Cats2[0]: start (-216,-266), end (-231,-29), rotated
        // 10°.
        Vector3 initVector = new Vector3(0f, 0f, 10f);
        Vector3 scaleVector = new Vector3(0.5f, 0.5f, 0f);
        Vector3 pointVector = new Vector3(-216f, -266f, 0f);
        Vector3 moveVector = new Vector3(-231f, -29f, 0f);
        if (2 == i)
        {
            initVector = new Vector3(0f, 0f, -10f);
            scaleVector = new Vector3(0.5f, -0.5f, 0f);
            pointVector = new Vector3(-163f, 293f, 0f);
            moveVector = new Vector3(-228f, 47f, 0f);
        }
        else if (3 == i)
        {
            initVector = new Vector3(0f, 0f, 90f);
            scaleVector = new Vector3(0.5f, 0.5f, 0f);
            pointVector = new Vector3(92f, -75f, 0f);
            moveVector = new Vector3(-228f, -17f, 0f);
        }
        // Same snap-then-move pattern as in room one, using m_Cats2[7] as the jump object.
        this.m_Cats2[7].transform.DOLocalRotate(initVector, 0f, RotateMode.Fast);
        this.m_Cats2[7].transform.DOLocalMove(pointVector, 0f, false);
        this.m_Cats2[7].transform.DOScale(scaleVector, 0f);
        this.m_Cats2[7].transform.DOLocalMove(moveVector, GameDataManager.getJumpTime(pointVector, moveVector), false).OnComplete(delegate {
            this.m_Cats2[7].SetActive(false);
            this.m_Cats2[1].SetActive(true);
            this.ChangePos(this.m_Cats2[1].GetComponent<Image>(), null);
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
        });
    }

    /// <summary>
    /// Jumps to m_Cats2[0] from the bed pose or from m_Cats2[4] (i = 1). On m_Cats2[0] it hands
    /// over to Btn_Back, which leaves the panel.
    /// </summary>
    public void Btn_BedDown()
    {
        int i = 0;
        if (this.m_Cats2[1].activeInHierarchy)
        {
            this.m_Cats2[1].SetActive(false);
        }
        else
        {
            if (this.m_Cats2[0].activeInHierarchy)
            {
                this.Btn_Back();
                return;
            }
            if (this.m_Cats2[4].activeInHierarchy)
            {
                i = 1;
                this.m_Cats2[4].SetActive(false);
            }
            else
            {
                UIRoot.Instance.ShowTop("10065");
                return;
            }
        }
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        this.Cate2ActiveFalse();
        this.m_Cats2[7].SetActive(true);
        // Default points, from the bed: start (-227,-20), end (-220,-233). The i = 1 branch starts
        // at (107,-68), rotated -60°.
        Vector3 initVector = new Vector3(0f, 0f, 0f);
        Vector3 scaleVector = new Vector3(0.5f, -0.5f, 0f);
        Vector3 pointVector = new Vector3(-227f, -20f, 0f);
        Vector3 moveVector = new Vector3(-220f, -233f, 0f);
        if (1 == i)
        {
            initVector = new Vector3(0f, 0f, -60f);
            scaleVector = new Vector3(0.5f, -0.5f, 0f);
            pointVector = new Vector3(107f, -68f, 0f);
            moveVector = new Vector3(-172f, -263f, 0f);
        }
        this.m_Cats2[7].transform.DOLocalRotate(initVector, 0f, RotateMode.Fast);
        this.m_Cats2[7].transform.DOLocalMove(pointVector, 0f, false);
        this.m_Cats2[7].transform.DOScale(scaleVector, 0f);
        this.m_Cats2[7].transform.DOLocalMove(moveVector, GameDataManager.getJumpTime(pointVector, moveVector), false).OnComplete(delegate {
            this.m_Cats2[7].SetActive(false);
            this.m_Cats2[0].SetActive(true);
            this.ChangePos(this.m_Cats2[0].GetComponent<Image>(), null);
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
        });
    }

    /// <summary>
    /// Jumps to m_Cats2[2] from the bed pose (i = 1) or from the cylinder pose m_Cats2[3] (i = 2);
    /// anything else is refused.
    /// </summary>
    public void Btn_BedUp()
    {
        int i = 0;
        if (this.m_Cats2[1].activeInHierarchy)
        {
            this.m_Cats2[1].SetActive(false);
            i = 1;
        }
        else
        {
            if (!this.m_Cats2[3].activeInHierarchy)
            {
                UIRoot.Instance.ShowTop("10065");
                return;
            }
            this.m_Cats2[3].SetActive(false);
            i = 2;
        }
        this.Cate2ActiveFalse();
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        this.m_Cats2[7].SetActive(true);
        // Default points, from the bed: start (-229,-7), end (-165,290). The i = 2 points match
        // the jump out of the cylinder in Btn_InCylider.
        Vector3 initVector = new Vector3(0f, 0f, -10f);
        Vector3 scaleVector = new Vector3(0.5f, 0.5f, 0f);
        Vector3 pointVector = new Vector3(-229f, -7f, 0f);
        Vector3 moveVector = new Vector3(-165f, 290f, 0f);
        if (2 == i)
        {
            initVector = new Vector3(0f, 0f, 60f);
            scaleVector = new Vector3(0.5f, 0.5f, 0f);
            pointVector = new Vector3(65f, 249f, 0f);
            moveVector = new Vector3(-160f, 301f, 0f);
        }
        this.m_Cats2[7].transform.DOLocalRotate(initVector, 0f, RotateMode.Fast);
        this.m_Cats2[7].transform.DOLocalMove(pointVector, 0f, false);
        this.m_Cats2[7].transform.DOScale(scaleVector, 0f);
        this.m_Cats2[7].transform.DOLocalMove(moveVector, GameDataManager.getJumpTime(pointVector, moveVector), false).OnComplete(delegate {
            this.m_Cats2[7].SetActive(false);
            this.m_Cats2[2].SetActive(true);
            this.ChangePos(this.m_Cats2[2].GetComponent<Image>(), null);
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
        });
    }

    /// <summary>
    /// Moves to the window pose m_Cats2[4] from m_Cats2[0] or the bed. Once the cylinder has
    /// broken, moving there before the pillow is placed ends in failure.
    /// </summary>
    public void Btn_WindowSide()
    {
        Vector3 initVector = new Vector3(0f, 0f, -40f);
        Vector3 scaleVector = new Vector3(0.5f, 0.5f, 0f);
        Vector3 pointVector = new Vector3(-227f, -292f, 0f);
        Vector3 moveVector = new Vector3(66f, -112f, 0f);
        // m_CyliderBreak[0] is enabled only when the cylinder breaks in Btn_InCylider. With the
        // pillow selected, this only places the pillow: it is used from the bag, shown, and the
        // character does not move.
        if (this.m_CyliderBreak[0].enabled && this.m_Bag.IsSelect("M7Pillow"))
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_use);
            this.m_Bag.UseItem(true);
            this.m_SetPillow.enabled = true;
            base.m_StepNow = 16;
            return;
        }
        // i = 1 means the move starts from the bed; i stays 0 for m_Cats2[0].
        int i = 0;
        if (this.m_Cats2[0].activeInHierarchy)
        {
            this.m_Cats2[0].SetActive(false);
        }
        else
        {
            if (!this.m_Cats2[1].activeInHierarchy)
            {
                UIRoot.Instance.ShowTop("10065");
                return;
            }
            i = 1;
            this.m_Cats2[1].SetActive(false);
        }
        // Failure branch. It always uses the bed-start points, whichever pose was left, and never
        // sets the input blocker.
        if (this.m_CyliderBreak[0].enabled && !this.m_SetPillow.enabled)
        {
            this.Cate2ActiveFalse();
            this.m_Cats2[7].SetActive(true);
            initVector = new Vector3(0f, 0f, -90f);
            scaleVector = new Vector3(0.5f, 0.5f, 0f);
            pointVector = new Vector3(-182f, -21f, 0f);
            moveVector = new Vector3(39f, -80f, 0f);
            this.m_Cats2[7].transform.DOLocalRotate(initVector, 0f, RotateMode.Fast);
            this.m_Cats2[7].transform.DOLocalMove(pointVector, 0f, false);
            this.m_Cats2[7].transform.DOScale(scaleVector, 0f);
            this.m_Cats2[7].transform.DOLocalMove(moveVector, GameDataManager.getJumpTime(pointVector, moveVector), false).OnComplete(delegate {
                this.m_Cats2[7].SetActive(false);
                this.m_Cats2[5].SetActive(false);
                // The failure figure m_Cats2[6] is put where the window pose would be, and
                // m_Cats2[5] is hidden.
                this.m_Cats2[6].transform.position = this.m_Cats2[4].transform.position;
                this.m_Cats2[6].SetActive(true);
                // The countdown marker and slider are rewound so their own timeout cannot fire a
                // second failure.
                this.m_Target.rectTransform.DORewind(true);
                this.m_Target.rectTransform.localScale = Vector3.zero;
                this.m_TimeSlider.DORewind(true);
                this.m_Die = true;
                base.Failed(1f);
            });
        }
        else
        {
            // Normal move. The default points start at (-227,-292); from the bed they are replaced
            // by (-182,-21) → (39,-80).
            this.Cate2ActiveFalse();
            this.m_Cats2[7].SetActive(true);
            UIRoot.Instance.m_LoadingBg.raycastTarget = true;
            if (1 == i)
            {
                initVector = new Vector3(0f, 0f, -90f);
                scaleVector = new Vector3(0.5f, 0.5f, 0f);
                pointVector = new Vector3(-182f, -21f, 0f);
                moveVector = new Vector3(39f, -80f, 0f);
            }
            this.m_Cats2[7].transform.DOLocalRotate(initVector, 0f, RotateMode.Fast);
            this.m_Cats2[7].transform.DOLocalMove(pointVector, 0f, false);
            this.m_Cats2[7].transform.DOScale(scaleVector, 0f);
            this.m_Cats2[7].transform.DOLocalMove(moveVector, GameDataManager.getJumpTime(pointVector, moveVector), false).OnComplete(delegate {
                this.m_Cats2[7].SetActive(false);
                this.m_Cats2[4].SetActive(true);
                this.ChangePos(this.m_Cats2[4].GetComponent<Image>(), null);
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
            });
        }
    }

    /// <summary>
    /// From m_Cats2[2], jumps into the cylinder pose m_Cats2[3] and starts a countdown whose expiry
    /// breaks the cylinder instead of failing. Once it has broken, entry is refused. While already
    /// inside, taps do nothing.
    /// </summary>
    public void Btn_InCylider()
    {
        Vector3 initVector = new Vector3(0f, 0f, -90f);
        Vector3 scaleVector = new Vector3(0.5f, 0.5f, 0f);
        Vector3 pointVector = new Vector3(-136f, 280f, 0f);
        Vector3 moveVector = new Vector3(37f, 257f, 0f);
        if (this.m_Cats2[2].activeInHierarchy)
        {
            if (this.m_BreakGlass)
            {
                UIRoot.Instance.ShowTop("10065");
            }
            else
            {
                // The callback replaces the default failure in ChangePos. When the countdown ends,
                // the shoe flies in and breaks the glass, and the character jumps back out.
                this.ChangePos(this.m_Cats2[3].GetComponent<Image>(), delegate {
                    UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                    this.m_Shoe.enabled = true;
                    this.m_Shoe.rectTransform.anchoredPosition = new Vector2(0f, -511.5f);
                    this.m_Shoe.rectTransform.DOScale(new Vector2(0.5f, 0.5f), 1f);
                    this.m_Shoe.rectTransform.DOMove(this.m_Cats2[3].transform.position, 1f, false);
                    // Four 0.25 s spins take 1 s, the same as the shoe's move and scale tweens, so
                    // all three end together.
                    this.m_Shoe.rectTransform.DORotate(new Vector3(0f, 0f, -360f), 0.25f, RotateMode.FastBeyond360).SetLoops(4, LoopType.Restart).OnComplete(delegate {
                        // Enabling every break image also sets the m_CyliderBreak[0] flag that
                        // Btn_WindowSide checks.
                        for (int i = 0; i < this.m_CyliderBreak.Length; i++)
                        {
                            this.m_CyliderBreak[i].enabled = true;
                        }
                        this.m_Shoe.enabled = false;
                        this.m_Cylider.color = Color.clear;
                        this.m_Cats2[3].SetActive(false);
                        // Countdowns from here on last 20 s, starting with the ChangePos after the
                        // jump back out.
                        this.m_Time = 20;
                        ItemInfo itemInfo = GameDataManager.GetItemInfo("M7Block");
                        this.m_Bag.GetItem(itemInfo, true);
                        SoundManager.Instance.PlayEffect(SoundName.effect_pickup);
                        UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                        this.m_BreakGlass = true;
                        this.m_ChatTrans[0].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
                        this.m_ChatTrans[0].DOScale(Vector3.zero, 0.25f).SetDelay(Extension.SetChatText(this.m_ChatTexts[0], "10054") + 1f);
                        SoundManager.Instance.PlayEffect(SoundName.effect_glassBreak);
                        base.m_StepNow = 13;
                        // These assignments overwrite the locals captured from the enclosing
                        // method. The jump in below has already used the original values by the
                        // time this callback runs.
                        this.m_Cats2[7].SetActive(true);
                        initVector = new Vector3(0f, 0f, 60f);
                        scaleVector = new Vector3(0.5f, 0.5f, 0f);
                        pointVector = new Vector3(65f, 249f, 0f);
                        moveVector = new Vector3(-160f, 301f, 0f);
                        this.m_Cats2[7].transform.DOLocalRotate(initVector, 0f, RotateMode.Fast);
                        this.m_Cats2[7].transform.DOLocalMove(pointVector, 0f, false);
                        this.m_Cats2[7].transform.DOScale(scaleVector, 0f);
                        this.m_Cats2[7].transform.DOLocalMove(moveVector, GameDataManager.getJumpTime(pointVector, moveVector), false).OnComplete(delegate {
                            // The landing pose is shown before the jump object is hidden, then the
                            // countdown moves to it at the new 20 s length.
                            this.m_Cats2[2].SetActive(true);
                            this.m_Cats2[7].SetActive(false);
                            this.ChangePos(this.m_Cats2[2].GetComponent<Image>(), null);
                        });
                    });
                });
                // Jump in from (-136,280) to (37,257), rotated -90°, using the initial values of
                // the locals.
                this.m_Cats2[2].SetActive(false);
                this.m_Cats2[7].SetActive(true);
                UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                this.m_Cats2[7].transform.DOLocalRotate(initVector, 0f, RotateMode.Fast);
                this.m_Cats2[7].transform.DOLocalMove(pointVector, 0f, false);
                this.m_Cats2[7].transform.DOScale(scaleVector, 0f);
                this.m_Cats2[7].transform.DOLocalMove(moveVector, GameDataManager.getJumpTime(pointVector, moveVector), false).OnComplete(delegate {
                    this.m_Cats2[7].SetActive(false);
                    this.m_Cats2[3].SetActive(true);
                    UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                    // The first time inside, chat "10057" shows on the third bubble instead of the
                    // first.
                    if (!this.m_FirsetInGlass)
                    {
                        this.m_ChatTrans[2].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
                        this.m_ChatTrans[2].DOScale(Vector3.zero, 0.25f).SetDelay(Extension.SetChatText(this.m_ChatTexts[2], "10057") + 1f);
                        this.m_FirsetInGlass = true;
                    }
                });
            }
        }
        else if (!this.m_Cats2[3].activeInHierarchy)
        {
            UIRoot.Instance.ShowTop("10065");
        }
    }

    /// <summary>
    /// Only from the bed pose.
    /// </summary>
    public void Btn_GetPillow()
    {
        if (this.m_Cats2[1].activeInHierarchy)
        {
            ItemInfo itemInfo = GameDataManager.GetItemInfo("M7Pillow");
            this.m_Bag.GetItem(itemInfo, true);
            SoundManager.Instance.PlayEffect(SoundName.effect_pickup);
            this.m_GetPillow.enabled = false;
        }
        else
        {
            UIRoot.Instance.ShowTop("10065");
        }
    }

    /// <summary>
    /// Handle and nail can be taken in either order. Each pickup disables its own trigger, so step
    /// 11 is set by whichever pickup comes second.
    /// </summary>
    public void Btn_GetHandle()
    {
        if (this.m_Cats2[1].activeInHierarchy)
        {
            ItemInfo itemInfo = GameDataManager.GetItemInfo("M7Handle");
            this.m_Bag.GetItem(itemInfo, true);
            SoundManager.Instance.PlayEffect(SoundName.effect_pickup);
            this.m_GetHandle.enabled = false;
            this.m_GetHandleTrigger.raycastTarget = false;
            if (!this.m_GetNailTrigger.raycastTarget)
            {
                base.m_StepNow = 11;
            }
        }
        else
        {
            UIRoot.Instance.ShowTop("10065");
        }
    }

    public void Btn_GetNail()
    {
        if (this.m_Cats2[1].activeInHierarchy)
        {
            ItemInfo itemInfo = GameDataManager.GetItemInfo("M7Nail");
            this.m_Bag.GetItem(itemInfo, true);
            SoundManager.Instance.PlayEffect(SoundName.effect_pickup);
            this.m_GetNail.enabled = false;
            this.m_GetNailTrigger.raycastTarget = false;
            if (!this.m_GetHandleTrigger.raycastTarget)
            {
                base.m_StepNow = 11;
            }
        }
        else
        {
            UIRoot.Instance.ShowTop("10065");
        }
    }

    public void Btn_OpenPaint()
    {
        if (this.m_Cats2[2].activeInHierarchy)
        {
            this.m_PopPaint.Btn_Open();
        }
        else
        {
            UIRoot.Instance.ShowTop("10065");
        }
    }

    /// <summary>
    /// Only from the window pose, and only with the umbrella selected, which is not used up.
    /// Without it, the message is "10081".
    /// </summary>
    public void Btn_UnLockWindow()
    {
        if (this.m_Cats2[4].activeInHierarchy)
        {
            if (this.m_Bag.IsSelect("M7Umbrealla"))
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_use);
                // The ring rises to 400, the window image swaps to open and the step becomes 17,
                // then the ring settles at 420.
                this.m_RightRingTrans.DOAnchorPosY(400f, 0.45f, false).OnComplete(delegate {
                    this.m_WindowClose.enabled = false;
                    this.m_WindowOpen.enabled = true;
                    base.m_StepNow = 17;
                    this.m_RightRingTrans.DOAnchorPosY(420f, 0.35f, false);
                });
            }
            else
            {
                UIRoot.Instance.ShowTop("10081");
            }
        }
        else
        {
            UIRoot.Instance.ShowTop("10065");
        }
    }

    public void Btn_OpenWindow()
    {
        if (this.m_Cats2[4].activeInHierarchy)
        {
            this.m_PopWindow.Btn_Open();
        }
        else
        {
            UIRoot.Instance.ShowTop("10065");
        }
    }

    /// <summary>
    /// Does nothing until the handle is placed. Each selected nail is used up: the first enables
    /// m_Nails[0], the second enables m_Nails[1].
    /// </summary>
    public void Btn_SetNail()
    {
        if (!this.m_SetHandle)
        {
            return;
        }
        if (this.m_Bag.IsSelect("M7Nail"))
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_use);
            this.m_Bag.UseItem(true);
            if (this.m_Nails[0].enabled)
            {
                this.m_Nails[1].enabled = true;
                // The second nail completes the set. If the key is also in place, the frame rises
                // to 225 and the exit trigger turns on.
                if (m_SetHandle && m_SetKey)
                {
                    this.m_WindowFrame.DOAnchorPosY(225f, 0.5f, false);
                    this.m_OutTrigger.raycastTarget = true;
                    base.m_StepNow = 18;
                }
            }
            else
            {
                this.m_Nails[0].enabled = true;
            }
        }
    }

    /// <summary>
    /// Called when the handle is placed. It raises the frame only if the key is set and the second
    /// nail is already in.
    /// </summary>
    public void SetM7Handle()
    {
        this.m_SetHandle = true;
        if (this.m_SetKey)
        {
            if (this.m_Nails[1].enabled)
            {
                this.m_WindowFrame.DOAnchorPosY(225f, 0.5f, false);
                this.m_OutTrigger.raycastTarget = true;
                base.m_StepNow = 18;
            }
        }
    }

    /// <summary>
    /// Called when the key is placed. It applies the same three-part check as SetM7Handle and
    /// Btn_SetNail.
    /// </summary>
    public void SetM7Key()
    {
        this.m_SetKey = true;
        if (this.m_SetHandle && this.m_Nails[1].enabled)
        {
            this.m_WindowFrame.DOAnchorPosY(225f, 0.5f, false);
            this.m_OutTrigger.raycastTarget = true;
            base.m_StepNow = 18;
        }
    }

    /// <summary>
    /// Plays the ending. Input elsewhere stops because the bag and pops are closed, the countdown
    /// marker's tweens are killed and the music stops. The ending then depends only on whether the
    /// umbrella is selected at that moment.
    /// </summary>
    public void Btn_Out()
    {
        this.m_Anim2[0].gameObject.SetActive(true);
        this.m_Bag.Close();
        MissionManager.Instance.CloseAllPop();
        this.m_Target.rectTransform.DOKill(false);
        SoundManager.Instance.StopBGM();
        // Success path: m_Anim2[3] starts its 1.5 s move after a 3 s delay, and Success runs 1 s
        // later, about 5.5 s after the tap.
        if (this.m_Bag.IsSelect("M7Umbrealla"))
        {
            SoundManager.Instance.PlayEffect(SoundName.bgm_m7_succeed);
            this.m_Anim2[2].enabled = false;
            this.m_Anim2[1].enabled = true;
            this.m_ChatTrans[1].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
            Extension.SetChatText(this.m_ChatTexts[1], "10056");
            this.m_Anim2[1].rectTransform.DOAnchorPosY(-323f, 3f, false);
            this.m_Anim2[3].rectTransform.DOAnchorPos(new Vector2(-16f, 71f), 1.5f, false).SetDelay(3f).OnComplete(delegate {
                this.m_Anim2[3].enabled = false;
                this.m_Anim2[4].enabled = true;
                CoroutineManager.Instance.DelayStart(1f, delegate {
                    base.Success(0f);
                });
            });
        }
        else
        {
            // Failure path: the delay is 2 s, so Failed runs about 4.5 s after the tap. m_Anim2[5]
            // stays enabled until Restart hides it.
            SoundManager.Instance.PlayEffect(SoundName.bgm_m7_failure);
            this.m_Anim2[1].enabled = false;
            this.m_Anim2[2].enabled = true;
            this.m_Anim2[2].rectTransform.DOAnchorPosY(-323f, 2f, false);
            this.m_Anim2[3].rectTransform.DOAnchorPos(new Vector2(-16f, 71f), 1.5f, false).SetDelay(2f).OnComplete(delegate {
                this.m_Anim2[3].enabled = false;
                this.m_Anim2[5].enabled = true;
                this.m_Die = true;
                CoroutineManager.Instance.DelayStart(1f, delegate {
                    base.Failed(0f);
                });
            });
        }
    }

    /// <summary>
    /// Sets the countdown to 30 s for the next move and shows chat "10053".
    /// </summary>
    public void OpenDoor()
    {
        this.m_Time = 30;
        this.m_ChatTrans[0].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        this.m_ChatTrans[0].DOScale(Vector3.zero, 0.25f).SetDelay(Extension.SetChatText(this.m_ChatTexts[0], "10053") + 1f);
    }

    /// <summary>
    /// Sets the countdown to 20 s for the next move and shows chat "10055".
    /// </summary>
    public void OpenPaint()
    {
        this.m_Time = 20;
        this.m_ChatTrans[0].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        this.m_ChatTrans[0].DOScale(Vector3.zero, 0.25f).SetDelay(Extension.SetChatText(this.m_ChatTexts[0], "10055") + 1f);
    }

    /// <summary>
    /// Moves the countdown to a pose. The target marker jumps there and spins, the slider drains
    /// from 1 to 0 in m_Time seconds, and the marker shrinks to zero over the same time. When the
    /// shrink completes, FinishCallBack runs, or the default failure sequence if there is none.
    /// </summary>
    public void ChangePos(Image Now, TweenCallback FinishCallBack = null)
    {
        // Targeting the current pose again is ignored, so the running countdown is not reset.
        // Callers clear m_NowPos when they need a restart.
        if (null == this.m_NowPos || this.m_NowPos != Now)
        {
            this.m_NowPos = Now;
        }
        else
        {
            return;
        }
        RectTransform rectTransform = this.m_Target.rectTransform;
        // Killing the marker's tweens stops the previous countdown's completion, so only the
        // newest countdown can fail.
        rectTransform.DOKill(false);
        rectTransform.localScale = Vector3.one;
        rectTransform.position = Now.transform.position;
        // Keeps the failure figure on the current pose so it appears in the right place if this
        // countdown expires.
        this.m_Cats2[6].transform.position = rectTransform.position;
        this.m_Target.gameObject.SetActive(true);
        this.m_TimeSlider.gameObject.SetActive(true);
        // The slider's own tween is killed as well, then refilled, so two drains never run at
        // once.
        m_TimeSlider.DOKill(false);
        this.m_TimeSlider.value = 1f;
        isShowTwinkle = false;
        this.EndShadeTwinkle();
        // One full turn every 2.5 s, looping until the next DOKill.
        rectTransform.DORotate(new Vector3(0f, 0f, -360f), 2.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
        // Linear, so the slider value tracks the fraction of time left. Example: with m_Time at
        // 20, it reads 0.2 after 16 s, when Update starts the twinkle.
        this.m_TimeSlider.DOValue(0f, m_Time, false).SetEase(Ease.Linear);
        // Default expiry: close pops, block input, fly the shoe onto the pose, hide the pose and
        // show m_Cats2[6], then fail.
        if (null == FinishCallBack)
        {
            rectTransform.DOScale(Vector3.zero, m_Time).SetEase(Ease.InCubic).OnComplete(delegate {
                MissionManager.Instance.CloseAllPop();
                this.EndShadeTwinkle();
                UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                this.m_Shoe.enabled = true;
                this.m_Shoe.rectTransform.anchoredPosition = new Vector2(0f, -511.5f);
                this.m_Shoe.rectTransform.DOMove(Now.transform.position, 1f, false);
                this.m_Shoe.rectTransform.DOScale(new Vector2(0.5f, 0.5f), 1f);
                this.m_Shoe.rectTransform.DORotate(new Vector3(0f, 0f, -360f), 0.25f, RotateMode.FastBeyond360).SetLoops(4, LoopType.Restart).OnComplete(delegate {
                    Now.gameObject.SetActive(false);
                    this.m_Shoe.enabled = false;
                    this.m_Cats2[6].SetActive(true);
                    this.m_Die = true;
                    base.Failed(1f);
                });
            });
        }
        else
        {
            // InCubic easing keeps the marker large for most of the countdown and shrinks it
            // quickly near the end.
            rectTransform.DOScale(Vector3.zero, m_Time).SetEase(Ease.InCubic).OnComplete(FinishCallBack);
        }
    }

    /// <summary>
    /// Undoes the failure visuals and restarts the countdown on the pose that was current. m_NowPos
    /// must be non-null, because lastPos is dereferenced.
    /// </summary>
    public void Restart()
    {
        Image lastPos = this.m_NowPos;
        this.m_NowPos = null;
        // The failure sequence in ChangePos hid this pose; it is shown again here.
        lastPos.gameObject.SetActive(true);
        this.m_Cats2[6].SetActive(false);
        this.m_Shoe.rectTransform.anchoredPosition = new Vector2(0f, -511.5f);
        this.m_Die = false;
        this.m_Anim2[0].gameObject.SetActive(false);
        this.m_Bag.Open();
        // The ending objects are moved back to their start positions, so a second Btn_Out replays
        // from the beginning.
        this.m_Anim2[2].rectTransform.anchoredPosition = new Vector2(6.6f, 109.3f);
        this.m_Anim2[3].rectTransform.anchoredPosition = new Vector2(-558f, 447f);
        this.m_Anim2[5].enabled = false;
        this.m_Anim2[3].enabled = true;
        // m_NowPos was cleared above, so this call is not ignored as a repeat of the same pose.
        this.ChangePos(lastPos, null);
        SoundManager.Instance.PlayBGM();
    }

    /// <summary>
    /// Only shows message "10078"; it changes no state.
    /// </summary>
    public void SetM7Rocker()
    {
        UIRoot.Instance.ShowTop("10078");
    }

    /// <summary>
    /// Endless loop: entries 0, 2, 3, 1, 3, 1 light in turn for 0.2 s each, then all stay off for 1
    /// s, a 2.2 s cycle. It runs on this component's coroutine until the object stops it.
    /// </summary>
    private IEnumerator ArrowAnim()
    {
        while (true)
        {
            this.m_Arrows[0].enabled = true;
            yield return new WaitForSeconds(0.2f);
            this.m_Arrows[0].enabled = false;
            this.m_Arrows[2].enabled = true;
            yield return new WaitForSeconds(0.2f);
            this.m_Arrows[2].enabled = false;
            this.m_Arrows[3].enabled = true;
            yield return new WaitForSeconds(0.2f);
            this.m_Arrows[3].enabled = false;
            this.m_Arrows[1].enabled = true;
            yield return new WaitForSeconds(0.2f);
            this.m_Arrows[1].enabled = false;
            this.m_Arrows[3].enabled = true;
            yield return new WaitForSeconds(0.2f);
            this.m_Arrows[3].enabled = false;
            this.m_Arrows[1].enabled = true;
            yield return new WaitForSeconds(0.2f);
            this.m_Arrows[1].enabled = false;
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Restarts the background music and ends any shade twinkle still running after the base close.
    /// </summary>
    public override void Close()
    {
        base.Close();
        SoundManager.Instance.PlayBGM();
        EndShadeTwinkle();
    }
}
