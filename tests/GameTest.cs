/*
 * Shared setup and helpers for the game's xunit cases: each constructor run hands a case a freshly
 * booted game. The helpers reach windows, the current mission, the newest popup and the result
 * screen, or send clicks and drags to UI objects through the event system. They all go through
 * static singletons such as StandIn, WindowManager, MissionManager and UIRoot, which is why the
 * assembly turns off parallel test runs.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// 每个测试：新的引擎、新的存档目录，然后像宿主那样启动游戏，停在开始界面
/// </summary>
public abstract class GameTest
{
    /// <summary>
    /// Temporary save folder of this case; subclasses reuse it when they boot a second time.
    /// </summary>
    protected readonly string m_DataPath;

    protected GameTest()
    {
        StandIn.Reset();
        // 新的一局: SDK 常驻物体上的旧 AdUtil 换掉（它挂在广告单例上的回调随之失效）
        AdUtil old = NorvarioSDK.Instance.GetComponent<AdUtil>();
        if (old != null)
            Object.Destroy(old);
        // Each case gets a new uniquely named temp folder with the prefix cats, so no save data
        // carries over from earlier cases.
        m_DataPath = Directory.CreateTempSubdirectory("cats").FullName;
        Application.persistentDataPath = m_DataPath;
        Program.Boot();
        // Half a second of engine time lets the boot reach the start screen before the case
        // begins.
        StandIn.Run(0.5f);
    }

    // 像玩家那样输入几行（宿主的 click / call / wait）
    protected static void Play(params string[] Lines)
    {
        // Each line goes to the host's command handler in order, e.g. "click Btn_Start" then "wait
        // 15".
        foreach (string line in Lines)
            Program.Line(line);
    }

    protected static T Now<T>() where T : MissionBase
    {
        // The cast throws if the running mission is not a T.
        return (T)MissionManager.Instance.m_MissionNow;
    }

    protected static bool Result(bool Success)
    {
        Window_Result result = Window<Window_Result>(WindowName.Window_Result);
        // m_ResultGos[0] is the success panel and [1] the failure panel; a missing or hidden
        // result window gives false.
        return result != null && result.gameObject.activeSelf && result.m_ResultGos[Success ? 0 : 1].activeSelf;
    }

    // 最上面的弹窗
    protected static T Top<T>() where T : Component
    {
        Transform panel = UIRoot.Instance.m_PopPanel;
        // The last child of the pop panel is drawn on top; the panel must have at least one child.
        return panel.GetChild(panel.childCount - 1).GetComponent<T>();
    }

    protected static Window_Bag Bag
    {
        get { return WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag); }
    }

    protected static T Window<T>(WindowName Name) where T : WindowBase
    {
        return WindowManager.Instance.GetWindow<T>(Name);
    }

    protected static void Click(Component c)
    {
        // Sends only the pointer-click event with a fresh PointerEventData; no press or release
        // events are raised.
        ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }

    protected static void Drag(Component c, Vector2 Delta)
    {
        // The whole delta arrives in one drag event between begin and end, and all three events
        // share one event data object.
        PointerEventData data = new PointerEventData(EventSystem.current) { delta = Delta };
        ExecuteEvents.Execute(c.gameObject, data, ExecuteEvents.beginDragHandler);
        ExecuteEvents.Execute(c.gameObject, data, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(c.gameObject, data, ExecuteEvents.endDragHandler);
    }
}
