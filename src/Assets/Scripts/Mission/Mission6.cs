/*
 * Runs the scripted events of one mission scene: dialogue sequences, switching between two TV
 * screens, a robot that carries a board, endless blink loops for the cat and dog, and a cat
 * jumping between two spots. Start plays the opening chat and starts one Blink coroutine per eye
 * image. The public methods are UI button callbacks. Most of them pass StartChat parallel arrays
 * of speaker sides and text keys, and in the completion callback shrink a bubble and toggle
 * UIRoot.Instance.m_LoadingBg.raycastTarget. GetM6Can chains a delay, a chat, a black fade, a
 * scene swap, a second chat and Success.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Mission6 : MissionBase
{
    /// <summary>
    /// Start gives each element its own Blink coroutine, and GetM6Can clears the colors of elements
    /// 2 and 3, so this array needs at least four entries.
    /// </summary>
    public Image[] m_Eyes; // 猫和狗眨眼

    public Image m_Can;

    public Image m_DogStand;

    public Image m_DogDie;

    public Image[] m_CatStand;

    public Image m_CatGetCan;

    public Image[] m_Screen;

    public Image m_CatChatTrigger;

    public Image[] m_CatRun;

    public Image m_DogWanted;

    public Image[] m_Screens;

    public Text[] m_ChatTexts1;

    public Text[] m_ChatTexts2;

    public Text[] m_ChatTexts3;

    public RectTransform[] m_Chattrans1;

    public RectTransform[] m_Chattrans2;

    public RectTransform[] m_Chattrans3;

    public RectTransform m_RobotTrans;

    public RectTransform m_BoardTrans;

    public PanelBase m_PanelLeftRoom;

    bool m_ShowChat;

    public Image[] m_CatJump;
    public bool m_isColorFinish;
    public bool m_isCookedFoodFinish;

    void Start()
    {
        // chatSide and chatIndex are parallel: entry i gives the side value and the text key of
        // the i-th line passed to StartChat.
        int[] chatSide = new int[] { 1, 0, 1, 0 };
        string[] chatIndex = new string[] { "10026", "10027", "10028", "10029" };
        StartChat(m_Chattrans1, m_ChatTexts1, chatSide, chatIndex, () =>
        {
            // When the chat ends, bubble 0 shrinks to zero over 0.25 s and the loading background
            // stops catching raycasts.
            m_Chattrans1[0].DOScale(Vector3.zero, 0.25f);
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
        });

        // 猫和狗眨眼启动
        for (int i = 0; i < m_Eyes.Length; ++i)
            StartCoroutine(Blink(m_Eyes[i]));
    }

    #region 按钮回调
    // 关正门钥匙1
    public void SetM6Key1()
    {
        MissionManager.Instance.CloseAllPop();
        SoundManager.Instance.PlayEffect(SoundName.effect_doorOpen);
    }

    // 关正门钥匙2
    public void SetM6Key2()
    {
        MissionManager.Instance.CloseAllPop();
        SoundManager.Instance.PlayEffect(SoundName.effect_doorOpen);
    }

    // 开机器人
    public void OpenRobot()
    {
        MissionManager.Instance.CloseAllPop();
        // The robot moves to (-28.5, 138.5) over one second. The board is then reparented to the
        // robot so it rides along as the robot's anchored Y drops to 55. Afterwards the board
        // returns to the parent saved in trans; without that it would stay a child of the robot.
        m_RobotTrans.DOAnchorPos(new Vector2(-28.5f, 138.5f), 1).OnComplete(() =>
        {
            Transform trans = m_BoardTrans.parent;
            m_BoardTrans.SetParent(m_RobotTrans);
            m_RobotTrans.DOAnchorPosY(55, 1).OnComplete(() =>
            {
                m_BoardTrans.SetParent(trans);
            });
        });
    }

    // 电视机
    // 设置完正门钥匙后可查看电视机
    // 点击电视机画面变化
    #region 机关6.
    public void OpenTV1()
    {
        // OpenTV1 and OpenTV2 mirror each other: each shows one screen image, enables only the
        // matching m_Screens component, and sets m_StepNow (11 here, 15 in OpenTV2).
        m_Screen[0].Visiable();
        m_Screen[1].InVisiable();
        m_Screens[0].enabled = true;
        m_Screens[1].enabled = false;

        m_StepNow = 11;

        MissionManager.Instance.CloseAllPop();
    }

    // 电视机点击猫 聊天
    public void OpenTV2()
    {
        m_Screen[0].InVisiable();
        m_Screen[1].Visiable();
        m_Screens[1].enabled = true;
        m_Screens[0].enabled = false;
        m_StepNow = 15;
        MissionManager.Instance.CloseAllPop();
    }
    #endregion
    // 获得m6顶部鱼缸里的瓶子
    public void GetM6Can()
    {
        // After one second, stand image 1 turns white and the can-holding image is cleared before
        // the first four-line chat starts.
        CoroutineManager.Instance.DelayStart(1, () =>
        {
            m_CatStand[1].color = Color.white;
            m_CatGetCan.color = Color.clear;

            int[] chatSide = new int[] { 1, 0, 1, 0 };
            string[] chatIndex = new string[] { "10041", "10042", "10043", "10044" };
            StartChat(m_Chattrans2, m_ChatTexts2, chatSide, chatIndex, () =>
            {
                m_Chattrans2[0].DOScale(Vector3.zero, 0.25f);

                // While the screen is black, the dog and can-holding images are disabled, eyes 2
                // and 3 are cleared, and the dead dog and the can are shown.
                UIRoot.Instance.ShowBlack(false, () =>
                {
                    m_DogStand.enabled = m_CatGetCan.enabled = false;
                    m_Eyes[2].color = m_Eyes[3].color = Color.clear;
                    m_DogDie.enabled = m_Can.enabled = true;
                    UIRoot.Instance.HideBlack(false, () =>
                    {
                        // The captured locals are reassigned for the six-line second chat; its
                        // first side value is 2, unlike every other chat in this scene.
                        chatSide = new int[] { 2, 0, 1, 0, 1, 0 };
                        chatIndex = new string[] { "10039", "10045", "10046", "10047", "10048", "10049" };
                        StartChat(m_Chattrans2, m_ChatTexts2, chatSide, chatIndex, () =>
                        {
                            m_Chattrans2[0].DOScale(Vector3.zero, 0.25f);
                            m_CatStand[1].enabled = false;
                            m_CatStand[0].enabled = false;
                            m_CatRun[1].enabled = true;
                            m_CatRun[0].enabled = true;
                            SoundManager.Instance.PlayEffect(SoundName.effect_hungry);
                            Success(1f);
                        });
                    });

                    // This runs inside the ShowBlack callback right after HideBlack is requested,
                    // not from HideBlack's completion.
                    UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                });
            });
        });
    }

    public void Btn_CatClick()
    {
        // DOKill stops any running tween on the bubble so repeated clicks restart it. The bubble
        // pops in with OutBack, then a second tween shrinks it after a delay equal to
        // SetChatText's returned value plus one second.
        m_Chattrans1[1].DOKill();
        m_Chattrans1[1].DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
        m_Chattrans1[1].DOScale(Vector3.zero, 0.25f).SetDelay(Extension.SetChatText(m_ChatTexts1[1], "10031") + 1);
        SoundManager.Instance.PlayEffect(SoundName.effect_clickCat);
    }

    public void Btn_OpenLeftRoom()
    {
        // m_ShowChat makes the chat and the wanted poster play only on the first call, but the
        // panel opens on every call.
        if (!m_ShowChat)
        {
            int[] chatSide = new int[] { 0, 1, 0, 1 };
            string[] chatIndex = new string[] { "10035", "10036", "10037", "10038" };
            StartChat(m_Chattrans2, m_ChatTexts2, chatSide, chatIndex, () =>
            {
                m_Chattrans2[1].DOScale(Vector3.zero, 0.25f); // 猫
                UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                ShowDogWanted();
            });

            m_ShowChat = true;
        }
        m_PanelLeftRoom.Btn_Open();
    }

    public void ShowDogWanted()
    {
        // Unity's bool check skips a null or destroyed image. Otherwise the poster is shown and
        // hidden again after 4 seconds.
        if (m_DogWanted)
        {
            m_DogWanted.Visiable();
            CoroutineManager.Instance.DelayStart(4, () =>
            {
                m_DogWanted.InVisiable();
            });
        }
    }
    #endregion

    IEnumerator Blink(Image image)
    {
        while (true)
        {
            // Each cycle waits a random 0.5 to 1.5 s, then enables the image for 0.25 s. The loop
            // never exits on its own.
            yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
            image.enabled = true;
            yield return new WaitForSeconds(0.25f);
            image.enabled = false;
        }
    }

    public void CatBottomChattrans()
    {
        // A one-line chat on the third bubble set.
        int[] chatSide = new int[] { 0 };
        string[] chatIndex = new string[] { "10065" };
        StartChat(m_Chattrans3, m_ChatTexts3, chatSide, chatIndex, () =>
        {
            m_Chattrans3[0].DOScale(Vector3.zero, 0.25f); // 猫
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
        });
    }
    #region 机关18

    public void UPMask()
    {
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        // UPMask and DownMask mirror each other. Element 2 is the mid-jump sprite and is flipped
        // vertically in DownMask. Up lands on elements 3 and 4, down on 0 and 1, so five entries
        // are needed.
        m_CatJump[2].transform.localScale = new Vector3(1, 1, 1);
        m_CatJump[0].InVisiable();
        m_CatJump[1].InVisiable();
        m_CatJump[2].Visiable();
        m_CatJump[3].InVisiable();
        m_CatJump[4].InVisiable();

        // A zero-duration move sets the start point, (-158, -267), before the 0.5 s move to (215,
        // 173).
        m_CatJump[2].transform.DOLocalMove(new Vector3(-158, -267), 0, false);
        m_CatJump[2].transform.DOLocalMove(new Vector3(215, 173), 0.5f, false).OnComplete(() =>
        {
            m_CatJump[2].InVisiable();
            m_CatJump[3].Visiable();
            m_CatJump[4].Visiable();
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
        });
    }

    public void DownMask()
    {
        // Raycasts are blocked during the jump and released when the cat lands.
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        m_CatJump[2].transform.localScale = new Vector3(1, -1, 1);
        m_CatJump[0].InVisiable();
        m_CatJump[1].InVisiable();
        m_CatJump[2].Visiable();
        m_CatJump[3].InVisiable();
        m_CatJump[4].InVisiable();

        // Starts from (198, 20) and moves to (-141, -214) in 0.5 s.
        m_CatJump[2].transform.DOLocalMove(new Vector3(198, 20), 0, false);
        m_CatJump[2].transform.DOLocalMove(new Vector3(-141, -214), 0.5f, false).OnComplete(() =>
        {
            m_CatJump[2].InVisiable();
            m_CatJump[0].Visiable();
            m_CatJump[1].Visiable();
            UIRoot.Instance.m_LoadingBg.raycastTarget = false;
        });
    }
    #endregion

}
