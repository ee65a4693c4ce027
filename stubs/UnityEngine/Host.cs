// Stand-in for the Unity engine's scene, script lifecycle and player loop (driven by the host): not the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static bool building;
        static int suspended;
        static bool dirty;
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        /// <summary>Set by Application.LoadLevel; the host handles it after the frame.</summary>
        public static string PendingLevel;
        /// <summary>What Application.internetReachability returns.</summary>
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>What Resources.Load finds, by path.</summary>
        public static Dictionary<string, Object> Resources = new Dictionary<string, Object>();

        static bool Quiet => building || suspended > 0;

        // ---- scene ----

        /// <summary>Starts building a scene: AddComponent and SetActive run no Awake/OnEnable until EndScene.</summary>
        public static void BeginScene() { building = true; }

        /// <summary>Runs Awake then OnEnable on every component of every active scene object, in creation order.</summary>
        public static void EndScene()
        {
            building = false;
            foreach (var go in objects.ToArray())
                if (go.Live) SyncObject(go);
        }

        /// <summary>A new GameObject outside the scene; objects parented under it are outside too.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.isPrefabRoot = true;
            return go;
        }

        /// <summary>The scene's GameObjects, active or not, in creation order.</summary>
        public static IReadOnlyList<GameObject> SceneObjects
        {
            get
            {
                var list = new List<GameObject>();
                foreach (var go in objects) if (go.InScene) list.Add(go);
                return list;
            }
        }

        /// <summary>The first scene object with that name, active or not.</summary>
        public static GameObject FindAny(string name)
        {
            foreach (var go in objects) if (go.name == name && go.InScene) return go;
            return null;
        }

        /// <summary>Input.GetKeyDown/GetKey report the key during the next frame.</summary>
        public static void PressKey(KeyCode key) { Input.pressed.Add(key); }

        /// <summary>OnDisable on every enabled component of active scene objects, then removes every scene object.</summary>
        public static void ClearScene()
        {
            foreach (var go in objects.ToArray())
                if (go.Live)
                    foreach (var c in go.components.ToArray())
                        if (c.enabledCalled) { c.enabledCalled = false; Send(c, Msg.OnDisable); }
            // Scene objects are only marked destroyed here, and no OnDestroy is sent; Unity sends
            // OnDestroy to a scene's scripts when the scene is unloaded.
            var scene = new List<GameObject>();
            foreach (var go in objects) if (go.InScene) scene.Add(go);
            foreach (var go in scene)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.RemoveAll(g => g.destroyed);
            invokes.Clear();
            pendingDestroy.Clear();
            Physics.ClearContacts();
            Input.pressed.Clear();
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        // ---- frame loop ----

        public static void RunFrames(int n, float step = 0.02f)
        {
            for (int i = 0; i < n; i++) RunFrame(step);
        }

        public static void RunFrame(float step = 0.02f)
        {
            Time.BeginFrame(step);
            Physics.UpdateControllers(step);
            Pass(Msg.Start);
            // Exactly one FixedUpdate pass and one physics step of Time.fixedDeltaTime run per
            // frame, whatever the frame step; Unity runs as many fixed steps as the accumulated
            // time calls for, which can be none or several.
            if (Time.timeScale > 0f)   // paused: no fixed step, no physics
            {
                Pass(Msg.FixedUpdate);
                Physics.Step(Time.fixedDeltaTime);
            }
            Pass(Msg.Update);
            RunInvokes();
            Pass(Msg.LateUpdate);
            ProcessDestroys();
            Input.pressed.Clear();
            if (dirty) { objects.RemoveAll(g => g.destroyed); dirty = false; }
        }

        static readonly List<GameObject> passBuffer = new List<GameObject>();

        static void Pass(int msg)
        {
            passBuffer.Clear();
            passBuffer.AddRange(objects);
            foreach (var go in passBuffer)
            {
                if (!go.Live) continue;
                var comps = go.components;
                for (int i = 0; i < comps.Count; i++)
                {
                    if (!(comps[i] is MonoBehaviour mb) || mb.destroyed || !mb.enabled) continue;
                    var info = InfoOf(mb);
                    if (msg == Msg.Start)
                    {
                        if (mb.started || !mb.enabledCalled) continue;
                        mb.started = true;
                    }
                    else if (!mb.started) continue;
                    var m = info.methods[msg];
                    if (m == null) continue;
                    if (!go.Live) break;
                    Call(mb, m, null);
                }
            }
            passBuffer.Clear();
        }

        // ---- lifecycle ----

        internal static void Refresh(GameObject go)
        {
            if (Quiet || go is null) return;
            SyncObject(go);
            foreach (var child in go.transformRef.children.ToArray()) Refresh(child.owner);
        }

        static void SyncObject(GameObject go)
        {
            foreach (var c in go.components.ToArray()) Sync(c);
        }

        // Brings one component's Awake/OnEnable/OnDisable state in line with its object and enabled flag.
        internal static void Sync(Component c)
        {
            if (Quiet || c.destroyed || c.owner is null) return;
            var go = c.owner;
            if (!c.awoken && go.Live)
            {
                c.awoken = true;
                Send(c, Msg.Awake);
                if (c.destroyed) return;
            }
            bool live = go.Live;
            bool want = live && c.awoken && (!(c is Behaviour b) || b.enabled);
            if (want && !c.enabledCalled)
            {
                c.enabledCalled = true;
                Send(c, Msg.OnEnable);
            }
            else if (!want && c.enabledCalled)
            {
                c.enabledCalled = false;
                Send(c, Msg.OnDisable);
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters)
                throw new ArgumentException("AddComponent: '" + type + "' is not a component type that can be added.");
            if (typeof(RectTransform).IsAssignableFrom(type))
                return MakeRect(go);
            // Only [RequireComponent] is honoured; [DisallowMultipleComponent] is not checked, so
            // a second copy is added, whereas Unity refuses it and returns null.
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Serializer.FillEmpty(c);
            c.owner = go;
            go.components.Add(c);
            Sync(c);
            return c;
        }

        // Replaces the object's Transform by a RectTransform with the same pose, parent and children.
        static RectTransform MakeRect(GameObject go)
        {
            var old = go.transformRef;
            if (old is RectTransform existing) return existing;
            var rt = new RectTransform { owner = go };
            rt.CopyPoseFrom(old);
            var p = old.parentRef;
            if (!(p is null)) { p.children[p.children.IndexOf(old)] = rt; rt.parentRef = p; }
            foreach (var child in old.children) { child.parentRef = rt; rt.children.Add(child); }
            old.children.Clear();
            old.parentRef = null;
            go.components[go.components.IndexOf(old)] = rt;
            go.transformRef = rt;
            old.destroyed = true;
            return rt;
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            pendingDestroy.Add(obj);
        }

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 8 && pendingDestroy.Count > 0; pass++)
            {
                var due = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var obj in due) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go) DestroyTree(go);
            else if (obj is Component c)
            {
                // A Transform also takes this branch and is removed from its object's components;
                // Unity refuses to destroy a Transform and logs an error instead.
                if (c.enabledCalled) { c.enabledCalled = false; Send(c, Msg.OnDisable); }
                if (c.awoken) Send(c, Msg.OnDestroy);
                c.owner?.components.Remove(c);
                c.destroyed = true;
            }
        }

        static void DestroyTree(GameObject root)
        {
            var list = new List<GameObject>();
            Collect(root, list);
            foreach (var g in list)
                foreach (var c in g.components.ToArray())
                    if (c.enabledCalled) { c.enabledCalled = false; Send(c, Msg.OnDisable); }
            foreach (var g in list)
                foreach (var c in g.components.ToArray())
                    if (c.awoken && !c.destroyed) Send(c, Msg.OnDestroy);
            root.transformRef.LinkParent(null);
            foreach (var g in list)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            dirty = true;
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var child in go.transformRef.children) Collect(child.owner, list);
        }

        // ---- find ----

        internal static IEnumerable<Object> FindAll(Type type)
        {
            bool wantObjects = type.IsAssignableFrom(typeof(GameObject));
            for (int i = 0; i < objects.Count; i++)
            {
                var go = objects[i];
                if (!go.Live) continue;
                if (wantObjects) yield return go;
                for (int k = 0; k < go.components.Count; k++)
                {
                    var c = go.components[k];
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? ((Component)original).owner;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject root;
            suspended++;
            try
            {
                root = CloneTree(src, map, pairs);
                foreach (var (a, b) in pairs) Serializer.CopyFields(a, b, map, 0);
                root.name = src.name + "(Clone)";
                var st = src.transformRef;
                root.transformRef.localPosition = hasPose ? pos : st.position;
                root.transformRef.localRotation = hasPose ? rot : st.rotation;
                root.transformRef.localScale = st.localScale;
            }
            finally { suspended--; }
            Refresh(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.SetActiveQuiet(src.activeSelf);
            go.transformRef.CopyPoseFrom(src.transformRef);
            map[src] = go;
            map[src.transformRef] = go.transformRef;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in src.transformRef.children.ToArray())
                CloneTree(child.owner, map, pairs).transformRef.LinkParent(go.transformRef);
            return go;
        }

        // ---- messages ----

        internal static class Msg
        {
            /// <summary>
            /// These eleven are the only messages Send can deliver; Unity also sends others, such
            /// as OnTriggerStay, OnCollisionStay and OnCollisionExit, which scripts here never
            /// receive.
            /// </summary>
            internal const int Awake = 0, OnEnable = 1, Start = 2, Update = 3, FixedUpdate = 4, LateUpdate = 5,
                OnDisable = 6, OnDestroy = 7, OnTriggerEnter = 8, OnTriggerExit = 9, OnCollisionEnter = 10, Count = 11;
            internal static readonly string[] Names = { "Awake", "OnEnable", "Start", "Update", "FixedUpdate", "LateUpdate",
                "OnDisable", "OnDestroy", "OnTriggerEnter", "OnTriggerExit", "OnCollisionEnter" };
            internal static readonly Type[] Args = { null, null, null, null, null, null, null, null,
                typeof(Collider), typeof(Collider), typeof(Collision) };
        }

        internal sealed class ScriptInfo
        {
            internal readonly MethodInfo[] methods = new MethodInfo[Msg.Count];
            internal readonly bool[] withArg = new bool[Msg.Count];
            internal readonly Dictionary<string, MethodInfo> byName = new Dictionary<string, MethodInfo>();
            internal readonly Type type;

            internal ScriptInfo(Type type)
            {
                this.type = type;
                for (int i = 0; i < Msg.Count; i++)
                {
                    methods[i] = Find(Msg.Names[i], Msg.Args[i]);
                    withArg[i] = methods[i] != null && methods[i].GetParameters().Length == 1;
                }
            }

            // By name, private or public, declared on the script or its base classes (not the stand-in's).
            internal MethodInfo Find(string name, Type arg)
            {
                const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var m in t.GetMethods(flags))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition) continue;
                        var ps = m.GetParameters();
                        if (ps.Length == 0 || (arg != null && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(arg))) return m;
                    }
                return null;
            }

            internal MethodInfo Invokable(string name)
            {
                if (!byName.TryGetValue(name, out var m)) byName[name] = m = Find(name, null);
                return m;
            }
        }

        static readonly Dictionary<Type, ScriptInfo> infos = new Dictionary<Type, ScriptInfo>();

        static ScriptInfo InfoOf(MonoBehaviour mb)
        {
            if (mb.info != null) return mb.info;
            var t = mb.GetType();
            if (!infos.TryGetValue(t, out var info)) infos[t] = info = new ScriptInfo(t);
            return mb.info = info;
        }

        internal static void Send(Component c, int msg, object arg = null)
        {
            if (!(c is MonoBehaviour mb)) return;
            var info = InfoOf(mb);
            var m = info.methods[msg];
            if (m == null) return;
            Call(mb, m, info.withArg[msg] ? new[] { arg } : null);
        }

        // Sends a message to every script on the object, enabled or not (as trigger and collision messages are).
        internal static void SendToObject(GameObject go, int msg, object arg)
        {
            foreach (var c in go.components.ToArray())
                if (!c.destroyed) Send(c, msg, arg);
        }

        static void Call(MonoBehaviour target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception ex) { LogException(ex); }
        }

        static void LogException(Exception ex)
        {
            // Only the exception's type, its message and the first line of its stack trace are
            // logged; Unity logs the whole exception with its full stack trace.
            var st = ex.StackTrace;
            var first = string.IsNullOrEmpty(st) ? "" : " " + st.Split('\n')[0].Trim();
            Debug.LogError(ex.GetType().Name + ": " + ex.Message + first);
        }

        // ---- Invoke ----

        sealed class InvokeEntry
        {
            internal MonoBehaviour target;
            internal string method;
            internal float time, rate;
            internal bool cancelled;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            invokes.Add(new InvokeEntry { target = mb, method = method, time = Time.time + time, rate = rate });
        }

        static void RunInvokes()
        {
            foreach (var e in invokes.ToArray())
            {
                if (e.cancelled) continue;
                if (e.target == null) { e.cancelled = true; continue; }
                if (!e.target.owner.Live || Time.time < e.time) continue;
                e.time += e.rate;
                var m = InfoOf(e.target).Invokable(e.method);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
                    e.cancelled = true;
                    continue;
                }
                Call(e.target, m, null);
            }
            invokes.RemoveAll(e => e.cancelled);
        }
    }

#pragma warning disable SYSLIB0050 // the [Serializable]/[NonSerialized] flags are what Unity's serializer reads
    // Unity's serializer rule, used by Instantiate (copy) and AddComponent (empty strings, arrays, lists).
    static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        // Public and [SerializeField] instance fields, not [NonSerialized], not readonly.
        internal static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out var f)) return f;
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var fi in t.GetFields(flags))
                    if ((fi.Attributes & FieldAttributes.NotSerialized) == 0 && !fi.IsInitOnly && (fi.IsPublic || fi.IsDefined(typeof(SerializeField), true)))
                        list.Add(fi);
            return cache[type] = list.ToArray();
        }

        internal static void FillEmpty(object obj)
        {
            foreach (var f in Fields(obj.GetType()))
            {
                if (f.GetValue(obj) != null) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(obj, "");
                else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsList(t)) f.SetValue(obj, Activator.CreateInstance(t));
            }
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(src.GetType()))
                if (TryCopy(f.GetValue(src), f.FieldType, map, depth, out var v)) f.SetValue(dst, v);
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static bool IsPlain(Type t) =>
            t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
            && !typeof(Object).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);

        static bool IsElement(Type t) =>
            typeof(Object).IsAssignableFrom(t) || t == typeof(string) || t.IsValueType || IsPlain(t);

        static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = null;
            if (typeof(Object).IsAssignableFrom(type))
            {
                // References into the copied tree go to the copies; others are kept.
                result = value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value;
                return true;
            }
            if (type == typeof(string)) { result = value ?? ""; return true; }
            // Every struct field is copied; Unity's serializer skips custom structs that lack
            // [Serializable].
            if (type.IsValueType) { result = value; return true; }
            if (type.IsArray)
            {
                var et = type.GetElementType();
                if (type.GetArrayRank() != 1 || !IsElement(et)) return false;
                var a = value as Array;
                var r = Array.CreateInstance(et, a?.Length ?? 0);
                for (int i = 0; i < r.Length; i++)
                    if (TryCopy(a.GetValue(i), et, map, depth, out var v)) r.SetValue(v, i);
                result = r;
                return true;
            }
            if (IsPlain(type))
            {
                // Plain [Serializable] classes are deep-copied (a null one comes back as a new default instance).
                if (depth >= 10) return true;
                var rt = value?.GetType() ?? type;
                result = Activator.CreateInstance(rt, true);
                if (value != null) CopyFields(value, result, map, depth + 1);
                return true;
            }
            // List<T> fields end up here and are not copied, so a clone keeps whatever its field
            // initializer set; Unity's Instantiate copies serialized List<T> fields.
            return false;
        }
    }
}
