// Stand-in for UnityEngine (Unity engine), headless: the host's frame loop and asset registry (StandIn), and the engine core.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // 宿主与测试用的接口（不是 Unity 的）
    public static class StandIn
    {
        public static int ArrayLength = 18;
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // 一帧：时间前进，待 Start，FixedUpdate，Update，协程，补间
        public static void Step(float dt = 1 / 60f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            // Not capped here; Unity clamps deltaTime to Time.maximumDeltaTime, so a long Step
            // advances game time further than an equally long Unity frame would.
            Time.deltaTime = dt * Time.timeScale;
            Time.s_Time += Time.deltaTime;
            Time.s_Real += dt;
            Input.Frame();
            Engine.s_Frame.RemoveAll(b => b.m_Destroyed);
            var list = Engine.s_Frame.ToArray();
            foreach (var b in list)
                if (b.m_Live && !b.m_Started) { b.m_Started = true; Engine.Call(b, "Start"); }
            // FixedUpdate runs exactly once per Step with the frame's dt; Unity runs it on its own
            // fixed timestep, zero or several times per frame.
            foreach (var b in list) if (b.m_Live && b.m_Started) Engine.Call(b, "FixedUpdate");
            foreach (var b in list) if (b.m_Live && b.m_Started) Engine.Call(b, "Update");
            foreach (var co in Engine.s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy) co.m_Done = true;
                else if (Engine.Ready(co)) Engine.Advance(co);
            }
            Engine.s_Coroutines.RemoveAll(c => c.m_Done);
            DG.Tweening.DOTween.Tick(Time.deltaTime, dt);
        }

        public static void Run(float seconds)
        {
            const float dt = 1 / 60f;
            for (double t = 0; t < seconds - 1e-6; t += dt) Step(dt);
        }

        // 场景外的资源对象：克隆进场景前不收 Awake/Start/Update
        public static GameObject Prefab(string name, params Type[] components)
        {
            var go = new GameObject(name) { m_Asset = true };
            foreach (var t in components) go.AddComponent(t);
            Engine.s_Assets[(name, typeof(GameObject))] = go;
            return go;
        }

        // 把 c 空着的物体类序列化字段填上空白子物体（只一层）；游戏自己的脚本由宿主登记
        public static void Fill(Component c)
        {
            foreach (var f in Engine.Fields(c.GetType()))
            {
                var e = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                if (!(e == typeof(GameObject) || e == typeof(Sprite) || e == typeof(AudioClip) || typeof(Component).IsAssignableFrom(e) && !e.IsAbstract)) continue;
                if (typeof(MonoBehaviour).IsAssignableFrom(e) && e.Assembly != typeof(Engine).Assembly) continue;
                if (f.FieldType.IsArray)
                {
                    var a = (Array)f.GetValue(c);
                    if (a != null && a.Length > 0) continue;
                    a = Array.CreateInstance(e, ArrayLength);
                    for (int i = 0; i < a.Length; i++) a.SetValue(Blank(c, f.Name + "[" + i + "]", e), i);
                    f.SetValue(c, a);
                }
                else if ((Object)f.GetValue(c) == null) f.SetValue(c, Blank(c, f.Name, e));
            }
        }

        static Object Blank(Component c, string name, Type type)
        {
            if (type == typeof(Sprite)) return new Sprite { name = name };
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            var go = new GameObject(name);
            go.transform.SetParent(c.transform, false);
            return type == typeof(GameObject) ? go : go.AddComponent(type);
        }

        // 应用切到后台 / 回到前台：每个活着的 MonoBehaviour 收到 OnApplicationPause
        public static void Pause(bool pause)
        {
            foreach (var go in Engine.s_Objects.ToArray())
                foreach (var c in go.m_Components.ToArray())
                    if (c is MonoBehaviour b && b.m_Live) Engine.Call(b, "OnApplicationPause", pause);
        }

        public static void SetMouse(Vector2 position, bool down)
        {
            Input.s_NextPosition = position;
            Input.s_NextDown = down;
        }


        public static void Reset()
        {
            foreach (var go in Engine.s_Objects.ToArray())
                if (go.Parent == null && !go.m_Kept) Object.Destroy(go);
            Engine.s_Assets.Clear();
            Input.s_NextPosition = Vector2.zero;
            Input.s_NextDown = Input.s_Down = Input.s_WasDown = false;
            Input.mousePosition = Vector3.zero;
            Time.s_Time = Time.s_Real = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            DG.Tweening.DOTween.KillAll();
            Logs.Clear();
            Exceptions.Clear();
        }
    }

    internal static class Engine
    {
        internal static readonly HashSet<GameObject> s_Objects = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
        internal static readonly List<MonoBehaviour> s_Frame = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        // 按名字和类型登记：同名的 Sprite 和预制体互不相干
        internal static readonly Dictionary<(string, Type), Object> s_Assets = new Dictionary<(string, Type), Object>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static void Catch(Exception e)
        {
            StandIn.Exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- 消息 ----
        // 最下层子类的声明优先（基类的私有方法也找得到）
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(Declared).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return s_Methods[(type, name)] = found;
        }

        internal static void Call(Behaviour b, string name, object arg = null)
        {
            var m = FindMethod(b.GetType(), name);
            if (m != null) Invoke(b, m, arg);
        }

        static void Invoke(Behaviour b, MethodInfo m, object arg)
        {
            try
            {
                var r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
                if (r is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (Exception e) { Catch(e); }
        }

        internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
        {
            if (string.IsNullOrEmpty(name)) return;
            bool found = false;
            if (go.activeInHierarchy)
                foreach (var c in go.m_Components.ToArray())
                {
                    var m = c is MonoBehaviour ? FindMethod(c.GetType(), name) : null;
                    if (m == null) continue;
                    found = true;
                    Invoke((Behaviour)c, m, value);
                }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- 生命周期 ----
        internal static void Sync(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray()) if (c is Behaviour b) SyncOne(b);
            foreach (var t in go.m_Transform.m_Children.ToArray()) Sync(t.m_GameObject);
        }

        // 按物体当前状态补发 Awake / OnEnable / OnDisable
        internal static void SyncOne(Behaviour b)
        {
            var go = b.m_GameObject;
            if (b.m_Destroyed) return;
            bool active = go.activeInHierarchy && go.InScene;
            if (active && !b.m_Awoken)
            {
                b.m_Awoken = true;
                if (b is MonoBehaviour mb && (FindMethod(b.GetType(), "Start") ?? FindMethod(b.GetType(), "Update") ?? FindMethod(b.GetType(), "FixedUpdate")) != null)
                    s_Frame.Add(mb);
                Call(b, "Awake");
                if (b.m_Destroyed) return;
                active = go.activeInHierarchy && go.InScene;
            }
            bool live = active && b.m_Enabled;
            if (live == b.m_Live) return;
            b.m_Live = live;
            if (live) Call(b, "OnEnable");
            else
            {
                Call(b, "OnDisable");
                if (!active && b is MonoBehaviour mb) mb.StopAllCoroutines();
            }
        }

        /// <summary>
        /// Takes effect at once, like Unity's DestroyImmediate; Unity's Destroy waits until after
        /// the current frame's update loop, so there the object and its components stay usable for
        /// the rest of that frame.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.m_Destroyed || go.m_Dying) return;
                go.m_Dying = true;
                Sync(go);
                go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
                go.m_Transform.m_Parent = null;
                Kill(go);
            }
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c)
            {
                if (c is Behaviour b) { b.m_Enabled = false; SyncOne(b); if (b.m_Awoken) Call(b, "OnDestroy"); }
                c.m_GameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else if (obj != null) obj.m_Destroyed = true;
        }

        static void Kill(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && b.m_Awoken) Call(b, "OnDestroy");
                c.m_Destroyed = true;
            }
            foreach (var t in go.m_Transform.m_Children.ToArray()) Kill(t.m_GameObject);
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        // ---- 协程 ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.gameObject.activeInHierarchy || !owner.gameObject.InScene)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_Method = method };
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void Advance(Coroutine co)
        {
            try
            {
                if (!co.m_Routine.MoveNext()) { co.m_Done = true; return; }
            }
            catch (Exception e) { co.m_Done = true; Catch(e); return; }
            co.m_Wait = co.m_Routine.Current;
            co.m_Frame = Time.frameCount;
            if (co.m_Wait is WaitForSeconds w) co.m_Until = Time.s_Time + w.m_Seconds;
            else if (co.m_Wait is IEnumerator e) co.m_Wait = StartCoroutine(co.m_Owner, e, null);
        }

        internal static bool Ready(Coroutine co)
        {
            if (co.m_Wait is Coroutine c) return c.m_Done;
            if (Time.frameCount <= co.m_Frame) return false;
            return !(co.m_Wait is WaitForSeconds) || Time.s_Time + 1e-5 >= co.m_Until;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var co in s_Coroutines) if (co.m_Owner == owner && match(co)) co.m_Done = true;
        }

        // ---- 序列化字段 ----
        // public 或 [SerializeField]，非静态、非 [NonSerialized]、非自动属性，类型可序列化
        internal static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetFields(Declared).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.Name.Contains('<')
                    && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)));
            return s_Fields[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Plain(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Plain(t.GetGenericArguments()[0]);
            return Plain(t);
        }

        static bool Plain(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || SerializableClass(t)
                || t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false) && !t.FullName.StartsWith("System.");
        }

        static bool SerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
                && !typeof(Object).IsAssignableFrom(t) && !t.FullName.StartsWith("System.");
        }

        // 新组件：null 字符串 → ""，null 数组 → 空数组，null List → 新表，null [Serializable] 类 → 新实例
        internal static void InitFields(object o, int depth)
        {
            foreach (var f in Fields(o.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(o);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType || SerializableClass(t) && depth < 8) v = Activator.CreateInstance(t, true);
                    else continue;
                    f.SetValue(o, v);
                }
                if (SerializableClass(t) && depth < 8) InitFields(v, depth + 1);
            }
        }

        // ---- Instantiate ----
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = original.Clone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var go = CloneTree(src, map);
            foreach (var kv in map.ToArray())
                if (kv.Key is Component c)
                {
                    foreach (var f in Fields(c.GetType())) f.SetValue(kv.Value, Copy(f.GetValue(c), map));
                    InitFields(kv.Value, 0);
                }
            go.name = src.name + "(Clone)";
            if (parent != null) go.m_Transform.SetParent(parent, worldPositionStays);
            else Sync(go);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { m_ActiveSelf = src.m_ActiveSelf };
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            foreach (var c in src.m_Components)
                if (!(c is Transform))
                {
                    var n = (Component)Activator.CreateInstance(c.GetType());
                    go.Attach(n);
                    map[c] = n;
                }
            foreach (var t in src.m_Transform.m_Children)
            {
                var child = CloneTree(t.m_GameObject, map);
                child.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(child.m_Transform);
            }
            return go;
        }

        // 树内引用换成克隆体，树外引用保留；数组/List/[Serializable] 类深拷贝
        static object Copy(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case Events.UnityEvent e: return e.Clone(map);
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
                    return na;
                case IList l:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(Copy(x, map));
                    return nl;
            }
            if (!SerializableClass(v.GetType())) return v;
            var n = Activator.CreateInstance(v.GetType(), true);
            foreach (var f in Fields(v.GetType())) f.SetValue(n, Copy(f.GetValue(v), map));
            return n;
        }

        // ---- 资源 ----
        internal static Object Load(string path, Type type)
        {
            if (!s_Assets.TryGetValue((path, type), out var asset) || asset == null)
            {
                // Unity's Resources.Load gives null for a path with no asset; here a Sprite,
                // AudioClip or GameObject with nothing registered still gets a placeholder, and
                // only a missing TextAsset file or another type gives null.
                asset = Placeholder(path, type);
                if (asset == null) return null;
                s_Assets[(path, type)] = asset;
            }
            return asset;
        }

        // 没登记的：文本读 Resources/ 下的文件；Sprite/AudioClip 给空白的；物体按同名 MonoBehaviour 做一个并填字段
        static Object Placeholder(string path, Type type)
        {
            var name = Path.GetFileName(path);
            if (type == typeof(TextAsset))
            {
                var dir = Path.GetDirectoryName(Path.Combine(AppContext.BaseDirectory, "Resources", path));
                var file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = name };
            }
            if (type == typeof(Sprite)) return new Sprite { name = name };
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            if (type != typeof(GameObject)) return null;
            var stubs = typeof(Engine).Assembly;
            var behaviour = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == stubs || a.GetReferencedAssemblies().Any(r => r.Name == stubs.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == name && t.IsSubclassOf(typeof(MonoBehaviour)) && !t.IsAbstract);
            if (behaviour == null) return StandIn.Prefab(name);
            var go = StandIn.Prefab(name, behaviour);
            StandIn.Fill(go.GetComponent(behaviour));
            return go;
        }
    }
}
