// Stand-in for the Unity engine's player loop (the engine is not available here); Engine is the host's part: frames, scenes, reset.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        static int s_NextHandle = 1;
        public readonly int handle = s_NextHandle++;
        public string name;
        public int buildIndex;
        public bool isLoaded;
        public SceneData(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>();
        internal static readonly List<ScriptableObject> s_Assets = new List<ScriptableObject>();
        internal static readonly List<Object> s_Destroys = new List<Object>();
        internal static readonly List<(float time, Object obj)> s_TimedDestroys = new List<(float, Object)>();
        internal static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        internal static readonly List<Coroutine> s_Routines = new List<Coroutine>();
        static readonly Dictionary<int, (string name, Action build)> s_Declared = new Dictionary<int, (string, Action)>();
        internal static readonly List<SceneData> s_Loaded = new List<SceneData>();
        internal static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
        internal static SceneData s_ActiveScene, s_BuildScene;
        internal static readonly SceneData s_DontDestroyScene = new SceneData("DontDestroyOnLoad", -1) { isLoaded = true };
        internal static readonly SceneData s_AssetScene = new SceneData("Assets", -1);
        static int s_DeferDepth, s_PrefabDepth;
        static readonly List<GameObject> s_PendingWake = new List<GameObject>();
        static readonly EngineContext s_Context = new EngineContext();
        internal static bool s_QuitRequested;
        static bool s_InEndOfFrame, s_InFixed;

        internal static event Action s_OnFrameStart, s_OnPhysics, s_OnTweens, s_OnGUIBegin, s_OnReset;

        public static readonly List<string> log = new List<string>();
        public static bool quitRequested => s_QuitRequested;

        public static string persistentDataPath { get => Application.s_PersistentDataPath; set => Application.s_PersistentDataPath = value; }

        static Engine() => Reset();

        internal static void OnFrameStart(Action a) => s_OnFrameStart += a;
        internal static void OnPhysics(Action a) => s_OnPhysics += a;
        internal static void OnTweens(Action a) => s_OnTweens += a;
        internal static void OnGUIBegin(Action a) => s_OnGUIBegin += a;
        internal static void OnReset(Action a) => s_OnReset += a;

        public static void Reset()
        {
            foreach (var g in s_Objects) { g.m_Destroyed = true; foreach (var c in g.m_Components) c.m_Destroyed = true; }
            foreach (var a in s_Assets) a.m_Destroyed = true;
            s_Objects.Clear(); s_Components.Clear(); s_Assets.Clear(); s_Destroys.Clear(); s_TimedDestroys.Clear();
            s_Invokes.Clear(); s_Routines.Clear(); s_Declared.Clear(); s_Loaded.Clear(); s_Operations.Clear(); s_PendingWake.Clear();
            s_DeferDepth = 0; s_PrefabDepth = 0; s_BuildScene = null; s_QuitRequested = false;
            s_ActiveScene = new SceneData("Untitled", -1) { isLoaded = true };
            s_Loaded.Add(s_ActiveScene);
            Time.ResetClocks();
            // Random is seeded with 0 on every reset, so each run gives the same sequence; Unity
            // seeds it differently at each start, so its sequences vary between runs.
            Random.InitState(0);
            log.Clear();
            while (s_Context.TryTake(out _)) { }
            SynchronizationContext.SetSynchronizationContext(s_Context);
            s_OnReset?.Invoke();
        }

        public static void AddScene(int buildIndex, string name, Action build) => s_Declared[buildIndex] = (name, build);

        /// <summary>Runs build; the objects it makes get their Awake/OnEnable afterwards, as a scene's objects do.</summary>
        public static void Build(Action build)
        {
            s_DeferDepth++;
            try { build(); }
            finally { s_DeferDepth--; }
            if (s_DeferDepth == 0) WakePending();
        }

        /// <summary>Makes an asset (a prefab): not in any scene, never woken, cloned by Instantiate.</summary>
        public static GameObject Prefab(string name, Action<GameObject> build = null)
        {
            s_PrefabDepth++;
            try
            {
                var go = new GameObject(name);
                build?.Invoke(go);
                return go;
            }
            finally { s_PrefabDepth--; }
        }

        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds - 0.0001f;
            while (Time.unscaledTime < end && !s_QuitRequested) Frame();
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            float end = Time.unscaledTime + maxSeconds;
            while (!done())
            {
                if (Time.unscaledTime >= end || s_QuitRequested) return false;
                Frame();
            }
            return true;
        }

        public static void Frame()
        {
            SynchronizationContext.SetSynchronizationContext(s_Context);
            s_OnFrameStart?.Invoke();
            foreach (var op in s_Operations.ToArray()) op.Step();
            s_Operations.RemoveAll(o => o.isDone);
            RunStarts();
            // FixedUpdate, the physics hook and WaitForFixedUpdate run at most once per frame
            // here, whenever timeScale is above zero; Unity runs them as many times per frame as
            // fixedDeltaTime fits into the elapsed game time, which can be zero or several times.
            if (Time.timeScale > 0f)
            {
                s_InFixed = true;
                Each("FixedUpdate");
                s_OnPhysics?.Invoke();
                StepRoutines(r => r.m_Wait is WaitForFixedUpdate);
                s_InFixed = false;
            }
            Each("Update");
            RunInvokes();
            StepRoutines(r => !(r.m_Wait is WaitForEndOfFrame) && !(r.m_Wait is WaitForFixedUpdate));
            while (s_Context.TryTake(out var work)) work.Item1(work.Item2);
            s_OnTweens?.Invoke();
            Each("LateUpdate");
            s_OnGUIBegin?.Invoke();
            // OnGUI is called once per frame here; Unity calls it once per GUI event, so each
            // frame gets at least a layout pass and a repaint pass.
            Each("OnGUI");
            s_InEndOfFrame = true;
            StepRoutines(r => r.m_Wait is WaitForEndOfFrame);
            s_InEndOfFrame = false;
            foreach (var td in s_TimedDestroys.Where(d => d.time <= Time.time).ToArray())
            {
                s_TimedDestroys.Remove(td);
                DestroyNow(td.obj);
            }
            foreach (var o in s_Destroys.ToArray()) DestroyNow(o);
            s_Destroys.Clear();
            Time.Advance();
        }

        // ---- construction and lifecycle ----

        internal static Component Construct(Type type, GameObject go)
        {
            Component.s_Constructing = go; Component.s_ConstructingType = type;
            try { return (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { throw e.InnerException ?? e; }
            finally { Component.s_Constructing = null; Component.s_ConstructingType = null; }
        }

        internal static SceneData SceneForNewObject() => s_PrefabDepth > 0 ? s_AssetScene : s_BuildScene ?? s_ActiveScene;

        internal static void OnComponentAdded(Component c)
        {
            s_Components.Add(c);
            if (c.gameObject.IsAsset) return;
            if (s_DeferDepth > 0) { if (!s_PendingWake.Contains(c.gameObject)) s_PendingWake.Add(c.gameObject); return; }
            if (c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void Defer(GameObject go)
        {
            if (s_DeferDepth > 0 && !s_PendingWake.Contains(go)) s_PendingWake.Add(go);
        }

        static void WakePending()
        {
            var list = s_PendingWake.ToArray();
            s_PendingWake.Clear();
            foreach (var g in list) if (!g.m_Destroyed && g.activeInHierarchy) Activate(g);
        }

        static void Wake(Component c)
        {
            if (c.m_Destroyed) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Call(c, "Awake");
            }
            if (c.IsEnabled && !c.m_OnEnableCalled && !c.m_Destroyed && c.gameObject.activeInHierarchy) CallOnEnable(c);
        }

        internal static void Activate(GameObject go)
        {
            if (s_DeferDepth > 0 || go.IsAsset) { Defer(go); return; }
            foreach (var c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                Wake(c);
            }
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.gameObject.activeInHierarchy) Deactivate(child.gameObject);
            foreach (var c in go.m_Components.ToArray())
            {
                if (c.m_OnEnableCalled) CallOnDisable(c);
                if (c is MonoBehaviour mb) StopRoutines(mb, r => true);
            }
        }

        internal static void CallOnEnable(Component c)
        {
            c.m_OnEnableCalled = true;
            Call(c, "OnEnable");
        }

        internal static void CallOnDisable(Component c)
        {
            c.m_OnEnableCalled = false;
            Call(c, "OnDisable");
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var pending = s_Components.Where(c => !c.m_Started && c.m_Awoken && !c.m_Destroyed && !c.m_DestroyPending && !c.gameObject.m_DestroyPending && c.IsEnabled && c.gameObject.activeInHierarchy).ToArray();
                if (pending.Length == 0) return;
                foreach (var c in pending)
                {
                    if (c.m_Started || c.m_Destroyed || c.m_DestroyPending || c.gameObject.m_DestroyPending || !c.IsEnabled || !c.gameObject.activeInHierarchy) continue;
                    c.m_Started = true;
                    var m = FindMethod(c.GetType(), "Start", 0);
                    if (m == null) continue;
                    if (typeof(IEnumerator).IsAssignableFrom(m.ReturnType) && c is MonoBehaviour mb)
                    {
                        var routine = (IEnumerator)Invoke(c, m, null, out bool ok);
                        if (ok && routine != null) StartRoutine(mb, routine, "Start");
                    }
                    else Invoke(c, m, null, out _);
                }
            }
        }

        static void Each(string message)
        {
            foreach (var c in s_Components.ToArray())
            {
                if (!c.m_Started || c.m_Destroyed || !c.IsEnabled || !c.gameObject.activeInHierarchy) continue;
                Call(c, message);
            }
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int maxArgs)
        {
            var key = (type, name, maxArgs);
            if (s_Methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= maxArgs && !m.IsGenericMethodDefinition)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            return s_Methods[key] = found;
        }

        internal static void Call(Component c, string message)
        {
            var m = FindMethod(c.GetType(), message, 0);
            if (m == null) return;
            var r = Invoke(c, m, null, out bool ok);
            if (ok && r is IEnumerator routine && c is MonoBehaviour mb && message != "Awake") StartRoutine(mb, routine, message);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args, out bool ok)
        {
            ok = false;
            try
            {
                var r = m.Invoke(target, args);
                ok = true;
                return r;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }

        internal static bool SendTo(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                var m = FindMethod(c.GetType(), name, 1);
                if (m == null) continue;
                var ps = m.GetParameters();
                if (ps.Length == 1)
                {
                    if (value != null && !ps[0].ParameterType.IsInstanceOfType(value)) { Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name); continue; }
                    if (value == null && ps[0].ParameterType.IsValueType) continue;
                    Invoke(c, m, new[] { value }, out _);
                }
                else Invoke(c, m, null, out _);
                any = true;
            }
            return any;
        }

        // ---- invokes ----

        internal sealed class InvokeEntry
        {
            public MonoBehaviour target; public string method; public float time; public float repeat;
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            if (FindMethod(target.GetType(), method, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            s_Invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + delay, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (var i in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(i) || i.time > Time.time) continue;
                if (!i.target) { s_Invokes.Remove(i); continue; }
                if (i.repeat > 0f) i.time += i.repeat; else s_Invokes.Remove(i);
                var m = FindMethod(i.target.GetType(), i.method, 0);
                var r = Invoke(i.target, m, m.GetParameters().Length == 0 ? null : new object[] { null }, out bool ok);
                if (ok && r is IEnumerator routine && i.target.gameObject.activeInHierarchy) StartRoutine(i.target, routine, i.method);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = name };
            co.m_Stack.Push(routine);
            Step(co);
            if (!co.m_Done) s_Routines.Add(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var r in s_Routines) if (ReferenceEquals(r.m_Owner, owner) && which(r)) r.m_Stopped = true;
        }

        static bool Ready(Coroutine r)
        {
            switch (r.m_Wait)
            {
                case null: return Time.frameCount >= r.m_ResumeFrame;
                case WaitForSeconds w: return Time.time >= r.m_ResumeTime && Time.frameCount >= r.m_ResumeFrame;
                case Coroutine other: return other.m_Done;
                case AsyncOperation op: return op.isDone;
                case WaitForEndOfFrame _: return s_InEndOfFrame && Time.frameCount >= r.m_ResumeFrame;
                case WaitForFixedUpdate _: return s_InFixed && Time.frameCount >= r.m_ResumeFrame;
                default: return Time.frameCount >= r.m_ResumeFrame;
            }
        }

        static void StepRoutines(Func<Coroutine, bool> phase)
        {
            foreach (var r in s_Routines.ToArray())
            {
                if (r.m_Stopped || !r.m_Owner || r.m_Done) { r.m_Done = true; continue; }
                if (!phase(r) || !Ready(r)) continue;
                Step(r);
            }
            s_Routines.RemoveAll(r => r.m_Done);
        }

        static void Step(Coroutine co)
        {
            while (true)
            {
                if (co.m_Stopped || co.m_Stack.Count == 0) { co.m_Done = true; return; }
                var top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.m_Done = true; return; }
                if (co.m_Stopped) { co.m_Done = true; return; }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
                    continue;
                }
                var cur = top.Current;
                co.m_Wait = cur;
                co.m_ResumeFrame = Time.frameCount + 1;
                switch (cur)
                {
                    case IEnumerator nested: co.m_Stack.Push(nested); co.m_Wait = null; continue;
                    case WaitForSeconds w: co.m_ResumeTime = Time.time + w.m_Seconds; return;
                    case WaitForEndOfFrame _: if (!s_InEndOfFrame) co.m_ResumeFrame = Time.frameCount; return;
                    default: return;
                }
            }
        }

        // ---- destroy ----

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Deactivate(go);
                    DestroyTree(go);
                    go.transform.m_Parent?.m_Children.Remove(go.transform);
                    go.transform.m_Parent = null;
                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not permitted.");
                    break;
                case Component c:
                    if (c.m_OnEnableCalled) CallOnDisable(c);
                    if (c.m_Awoken) Call(c, "OnDestroy");
                    c.m_Destroyed = true;
                    c.gameObject.m_Components.Remove(c);
                    s_Components.Remove(c);
                    break;
                case ScriptableObject so:
                    Call(so, "OnDisable");
                    Call(so, "OnDestroy");
                    so.m_Destroyed = true;
                    s_Assets.Remove(so);
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.m_Children.ToArray()) DestroyTree(child.gameObject);
            foreach (var c in go.m_Components.ToArray())
            {
                if (c.m_OnEnableCalled) CallOnDisable(c);
                if (c.m_Awoken) Call(c, "OnDestroy");
                c.m_Destroyed = true;
                s_Components.Remove(c);
            }
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        internal static void Call(ScriptableObject so, string message)
        {
            var m = FindMethod(so.GetType(), message, 0);
            if (m != null) Invoke(so, m, null, out _);
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return s_Assets.Where(a => type.IsInstanceOfType(a) && !a.m_Destroyed).ToArray();
            var gos = s_Objects.Where(g => !g.m_Destroyed && !g.IsAsset && (includeInactive || g.activeInHierarchy)).ToArray();
            if (type == typeof(GameObject)) return gos;
            return gos.SelectMany(g => g.m_Components).Where(c => type.IsInstanceOfType(c) && !c.m_Destroyed).Cast<Object>().ToArray();
        }

        internal static void Quit()
        {
            if (s_QuitRequested) return;
            foreach (var c in s_Components.ToArray()) if (!c.m_Destroyed && c.m_Awoken) Call(c, "OnApplicationQuit");
            PlayerPrefs.Save();
            s_QuitRequested = true;
        }

        // ---- scenes ----

        internal static (string name, Action build)? Declared(int buildIndex) => s_Declared.TryGetValue(buildIndex, out var d) ? d : ((string, Action)?)null;
        internal static int BuildIndexOf(string name) => s_Declared.Where(d => d.Value.name == name || d.Value.name.EndsWith("/" + name)).Select(d => d.Key).DefaultIfEmpty(-1).First();

        internal static Scene LoadNow(int buildIndex, LoadSceneMode mode)
        {
            var d = Declared(buildIndex) ?? throw new ArgumentException("Scene with build index " + buildIndex + " is not in the build");
            if (mode == LoadSceneMode.Single)
                foreach (var s in s_Loaded.ToArray()) UnloadNow(s);
            var sd = new SceneData(d.name, buildIndex);
            var previousBuild = s_BuildScene;
            s_BuildScene = sd;
            s_Loaded.Add(sd);
            try { Build(d.build); }
            finally { s_BuildScene = previousBuild; }
            sd.isLoaded = true;
            if (mode == LoadSceneMode.Single || s_ActiveScene == null)
            {
                s_ActiveScene = sd;
                Time.s_LevelLoadTime = Time.time;
            }
            Debug.Log("Loaded scene " + sd.name + " (" + buildIndex + ")");
            SceneManager.RaiseLoaded(new Scene(sd), mode);
            return new Scene(sd);
        }

        internal static void UnloadNow(SceneData sd)
        {
            if (!s_Loaded.Contains(sd)) return;
            foreach (var g in s_Objects.Where(g => g.transform.parent == null && g.m_Scene == sd).ToArray()) DestroyNow(g);
            s_Loaded.Remove(sd);
            sd.isLoaded = false;
            if (s_ActiveScene == sd) s_ActiveScene = s_Loaded.LastOrDefault();
            SceneManager.RaiseUnloaded(new Scene(sd));
        }

        // ---- cloning ----

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)ScriptableObject.CreateInstance(so.GetType());
                var assetMap = new Dictionary<object, object> { [so] = copy };
                CopyFields(so, copy, so.GetType(), assetMap);
                copy.name = so.name + "(Clone)";
                return copy;
            }
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            s_DeferDepth++;
            GameObject clone;
            try
            {
                clone = CloneTree(srcGo, map, parent == null ? SceneForNewObject() : parent.root.gameObject.m_Scene);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c && c.GetType() != typeof(Transform)) CopyFields(c, pair.Value, c.GetType(), map);
                clone.name = srcGo.name + "(Clone)";
                var t = clone.transform;
                var st = srcGo.transform;
                if (parent != null)
                {
                    t.m_Parent = parent;
                    parent.m_Children.Add(t);
                    if (worldPositionStays || position.HasValue) { t.position = st.position; t.rotation = st.rotation; }
                }
                if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
                else if (parent == null) { t.localPosition = st.position; t.localRotation = st.rotation; t.localScale = st.lossyScale; }
                if (!s_PendingWake.Contains(clone)) s_PendingWake.Add(clone);
            }
            finally { s_DeferDepth--; }
            if (s_DeferDepth == 0) WakePending();
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, SceneData scene)
        {
            var go = new GameObject(src.name, scene) { layer = src.layer, tag = src.tag };
            go.m_Transform = (Transform)Construct(src.transform.GetType(), go);
            go.m_Components.Add(go.m_Transform);
            map[src] = go;
            map[src.transform] = go.transform;
            if (!src.activeSelf) go.SetActive(false);
            var st = src.transform;
            go.transform.localPosition = st.localPosition;
            go.transform.localRotation = st.localRotation;
            go.transform.localScale = st.localScale;
            foreach (var c in src.m_Components)
            {
                if (c is Transform) continue;
                var nc = Construct(c.GetType(), go);
                go.m_Components.Add(nc);
                s_Components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in st.m_Children)
            {
                var cg = CloneTree(child.gameObject, map, scene);
                cg.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(cg.transform);
            }
            return go;
        }

        static readonly Assembly s_StubAssembly = typeof(Engine).Assembly;

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Transform) || t == typeof(MonoBehaviour)) continue;
                bool engineType = t.Assembly == s_StubAssembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!Serializable(f.FieldType)) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.IsSerializable || t.Assembly == s_StubAssembly && t.IsValueType;
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                // A null field stays null in the copy; Unity's serializer fills a null field of a
                // plain serializable class with a new instance, so a clone never holds null there.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return v;
                case UnityEventBase ev: return ev.CloneFor(map);
                case Array arr:
                    var na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                    for (int i = 0; i < arr.Length; i++) na.SetValue(CloneValue(arr.GetValue(i), map), i);
                    return na;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) nl.Add(CloneValue(item, map));
                    return nl;
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum) return v;
            if (type.Assembly == s_StubAssembly && type.IsValueType) return v;
            object copy = type.IsValueType ? Activator.CreateInstance(type) : (type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type));
            // Recording the copy makes a plain class object that two fields share map to one copy
            // within this clone; Unity serializes such objects inline, so a clone gets a separate
            // copy for each field.
            if (!type.IsValueType) map[v] = copy;
            CopyFields(v, copy, type, map);
            return copy;
        }

        // ---- the main thread's SynchronizationContext ----

        sealed class EngineContext : SynchronizationContext
        {
            readonly ConcurrentQueue<(SendOrPostCallback, object)> m_Queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) => m_Queue.Enqueue((d, state));
            /// <summary>
            /// Send runs the callback at once on the calling thread; Unity's context does so only
            /// on the main thread, and from other threads it queues the work and blocks until the
            /// main thread runs it.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state) => d(state);
            public override SynchronizationContext CreateCopy() => this;
            public bool TryTake(out (SendOrPostCallback, object) work) => m_Queue.TryDequeue(out work);
        }
    }
}
