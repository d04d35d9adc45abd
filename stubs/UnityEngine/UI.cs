// Stand-in for UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events and UnityEditor.Events (Unity uGUI), headless: nothing renders.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        // 监听，和带 int 参数的持久调用（预制体里按钮填的 int 参数）
        readonly List<(Delegate call, int arg)> m_Calls = new List<(Delegate, int)>();
        public void AddListener(UnityAction call) { m_Calls.Add((call, 0)); }
        internal void AddInt(UnityAction<int> call, int arg) { m_Calls.Add((call, arg)); }
        public void Invoke()
        {
            foreach (var (call, arg) in m_Calls.ToArray())
                try { if (call is UnityAction a) a(); else ((UnityAction<int>)call)(arg); } catch (Exception e) { Engine.Catch(e); }
        }
        // Instantiate 时像持久调用一样复制：指向被克隆对象的监听改指向克隆体
        internal UnityEvent Clone(Dictionary<Object, Object> map)
        {
            // Copies every listener, including ones added at run time with AddListener; Unity's
            // Instantiate carries over only persistent calls, so runtime listeners are not on the
            // clone there.
            var e = new UnityEvent();
            foreach (var (call, arg) in m_Calls)
                e.m_Calls.Add((call.Target is Object o && map.TryGetValue(o, out var n) ? Delegate.CreateDelegate(call.GetType(), n, call.Method) : call, arg));
            return e;
        }
    }
}

namespace UnityEditor.Events
{
    // Stand-in for UnityEditor.Events.UnityEventTools: how a prefab's button gets a persistent call with an int argument.
    public static class UnityEventTools
    {
        public static void AddIntPersistentListener(UnityEngine.Events.UnityEvent unityEvent, UnityEngine.Events.UnityAction<int> call, int argument)
        {
            unityEvent.AddInt(call, argument);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position, delta;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, d) => h.OnBeginDrag((PointerEventData)d);
        public static readonly EventFunction<IDragHandler> dragHandler = (h, d) => h.OnDrag((PointerEventData)d);
        public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, d) => h.OnEndDrag((PointerEventData)d);

        // 交给目标上每个启用的处理组件；有人处理就返回 true
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null) return false;
            bool handled = false;
            foreach (var c in target.m_Components.ToArray())
            {
                if (!(c is T h) || c is Behaviour b && !b.isActiveAndEnabled) continue;
                handled = true;
                try { functor(h, eventData); } catch (Exception e) { Engine.Catch(e); }
            }
            return handled;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float m_FillAmount = 1;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        // 没有贴图尺寸，无事可做
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        // 每行 30
        public float preferredHeight { get { return m_Text.Length == 0 ? 0 : m_Text.Split('\n').Length * 30; } }
    }

    public class Selectable : UIBehaviour { }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();
        public void OnPointerClick(PointerEventData eventData)
        {
            // Only isActiveAndEnabled is checked; Unity's Button also ignores clicks while it is
            // not interactable, a setting this Selectable does not have.
            if (isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        // 0 到 1
        [SerializeField] float m_Value;
        /// <summary>
        /// The range is fixed at 0 to 1 and no change event is raised; Unity's Slider clamps to its
        /// minValue and maxValue and invokes onValueChanged when the value changes.
        /// </summary>
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;
    }

    // 不渲染，射线什么也碰不到
    public class GraphicRaycaster : UIBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
    }
}
