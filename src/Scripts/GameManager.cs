/*
 * Entry component. Awake publishes the instance. Start sets up the UI root and windows, starts the
 * default music, and hands BackToStart to CoroutineManager. Each mission start opens the bag
 * window before MissionManager opens the mission. The pause window opens on backgrounding when
 * AdManager allows it.
 */
using UnityEngine;

public enum MissionName
{
    MissionBegin,
    Mission1,
    Mission2,
    Mission3,
    Mission4,
    Mission5,
    Mission6,
    Mission7,
    Mission8,
}

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    void Awake()
    {
        // Set in Awake so Start methods, and SoundManager's lazy creation, can reach it.
        Instance = this;
    }

    void Start()
    {
        GetComponent<UIRoot>().Init();
        WindowManager.Instance.Init();
        SoundManager.Instance.PlayBGM();
        //下一帧（SDK的Start之后）打开背包，进入开始界面
        CoroutineManager.Instance.DelayStart(BackToStart);
    }

    public void StartMission(MissionName Name)
    {
        //关卡默认显示背包（Mission1/7/8自己关闭）
        WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
        MissionManager.Instance.OpenMission(Name);
    }

    public void BackToStart()
    {
        StartMission(MissionName.MissionBegin);
    }

    /// <summary>
    /// 切到后台时打开暂停界面（由界面自己的按钮关闭）
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause && AdManager.Instance.CanShowPause())
        {
            WindowManager.Instance.OpenWindow<Window_Pause>(WindowName.Window_Pause);
        }
    }

    public void GameTimeScale(float Scale)
    {
        Time.timeScale = Scale;
    }

    /// <summary>
    /// 开始界面的按钮：进入已解锁的最远关卡
    /// </summary>
    public void Btn_Start()
    {
        // Progress is clamped to Mission1..Mission8 (values 1..8). A saved 0, meaning nothing
        // unlocked, starts Mission1, and anything above 8 starts Mission8.
        StartMission((MissionName)Mathf.Clamp(GameDataManager.Mission, (int)MissionName.Mission1, (int)MissionName.Mission8));
    }
}
