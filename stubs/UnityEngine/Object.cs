// Stand-in for UnityEngine (Unity engine), headless: Object, GameObject, attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        internal bool m_Destroyed;

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }
        internal Object Clone() { return (Object)MemberwiseClone(); }

        static bool Dead(Object o) { return (object)o == null || o.m_Destroyed; }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && Dead(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, false); }
        public static Object Instantiate(Object original, Transform parent) { return Engine.Instantiate(original, parent, false); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Engine.Instantiate(original, parent, instantiateInWorldSpace); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Engine.Instantiate(original, parent, worldPositionStays); }
        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.m_Kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal readonly RectTransform m_Transform;
        internal bool m_ActiveSelf = true, m_Asset, m_Dying, m_Kept;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object gets a RectTransform here, so GetComponent<RectTransform>() never
            // returns null, unlike Unity, where a plain GameObject only has a Transform.
            m_Transform = new RectTransform();
            Attach(m_Transform);
            Engine.s_Objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        internal void Attach(Component c) { c.m_GameObject = this; m_Components.Add(c); }
        internal GameObject Parent { get { return m_Transform.m_Parent?.m_GameObject; } }
        // 根对象不是 StandIn.Prefab 做的资源，就在场景里
        internal bool InScene { get { var g = this; while (g.Parent != null) g = g.Parent; return !g.m_Asset; } }

        public Transform transform { get { return m_Transform; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (var g = this; g != null; g = g.Parent) if (!g.m_ActiveSelf || g.m_Dying) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.Sync(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return m_Transform;
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in r.m_Types)
                    if (GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(componentType);
            Engine.InitFields(c, 0);
            Attach(c);
            if (c is Behaviour b) Engine.SyncOne(b);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return m_Components.OfType<T>().ToArray(); }

        public void SendMessage(string methodName) { Engine.Send(this, methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, options); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] m_Types;
        public RequireComponent(params Type[] requiredComponents) { m_Types = requiredComponents; }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
