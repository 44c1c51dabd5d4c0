// Stand-in for the Unity engine's player loop (Unity engine, not available here): the scene's
// objects, message dispatch by method name, loading mode, the frame step, destroys, triggers, scenes.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static long orderCounter;
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        // loading mode (Host.Build / prefab building)
        static int loadingDepth;
        static List<Component> pending = new List<Component>();

        internal static bool inFrame;
        static double fixedAccumulator;

        internal static readonly ConcurrentQueue<Action> mainThreadQueue = new ConcurrentQueue<Action>();
        internal static int workCount;

        struct Scheduled { public Object obj; public double time; }
        static readonly List<Scheduled> destroyQueue = new List<Scheduled>();

        static readonly HashSet<long> overlapping = new HashSet<long>();
        static readonly Dictionary<MonoBehaviour, int> guiDepth = new Dictionary<MonoBehaviour, int>();

        // scenes and prefabs
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static int loadedLevel = -1;
        internal static string loadedLevelName = "";
        static object pendingLevel;

        internal static long NextOrder() { return ++orderCounter; }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static List<GameObject> Scene() { return new List<GameObject>(objects); }

        // ---- messages ----

        static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            MethodInfo found;
            lock (methodCache)
            {
                if (methodCache.TryGetValue(key, out found)) return found;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                {
                    MethodInfo zero = null, one = null;
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition) continue;
                        int n = m.GetParameters().Length;
                        if (n == 0 && zero == null) zero = m;
                        if (n == 1 && one == null) one = m;
                    }
                    found = withArg ? (one ?? zero) : (zero ?? one);
                }
                methodCache[key] = found;
                return found;
            }
        }

        internal static bool HasMethod(Component c, string name) { return FindMethod(c.GetType(), name, false) != null; }

        // Calls a method by name (private included); returns false when there is none.
        internal static bool Invoke(Component c, string name, object arg, bool withArg)
        {
            MethodInfo m = FindMethod(c.GetType(), name, withArg);
            if (m == null) return false;
            Call(c, m, arg);
            return true;
        }

        static object Call(Component c, MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[0];
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                if (arg == null && pt.IsValueType) arg = Activator.CreateInstance(pt);
                if (arg != null && !pt.IsInstanceOfType(arg))
                {
                    try { arg = Convert.ChangeType(arg, pt); }
                    catch (Exception)
                    {
                        Debug.LogError("Failed to call function " + m.Name + " of class " + c.GetType().Name + ": the argument is a " + arg.GetType().Name);
                        return null;
                    }
                }
                args = new[] { arg };
            }
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
                return null;
            }
        }

        static void Message(MonoBehaviour mb, string name) { Invoke(mb, name, null, false); }

        // ---- life cycle ----

        internal static void Created(List<Component> comps)
        {
            if (loadingDepth > 0)
            {
                foreach (Component c in comps) { c.pendingLoad = true; pending.Add(c); }
                return;
            }
            foreach (Component c in comps) Wake(c, true);
        }

        static void Wake(Component c, bool enable)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed || mb.pendingLoad || mb.gameObject_.isAsset || !mb.gameObject_.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Message(mb, "Awake");
            }
            if (enable) Enable(mb);
        }

        static void Enable(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.live || !mb.awoken || !mb.enabledFlag || !mb.gameObject_.activeInHierarchy) return;
            mb.live = true;
            Message(mb, "OnEnable");
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.live) return;
            mb.live = false;
            Message(mb, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.pendingLoad) return;
            if (b.enabledFlag) Enable(mb); else Disable(mb);
        }

        static void Subtree(GameObject go, List<GameObject> into, bool onlyActiveSelf)
        {
            into.Add(go);
            foreach (Transform child in go.tr.children.ToArray())
                if (!onlyActiveSelf || child.gameObject_.activeSelf_) Subtree(child.gameObject_, into, onlyActiveSelf);
        }

        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset) return;
            var list = new List<GameObject>();
            Subtree(go, list, true);
            foreach (GameObject g in list)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (!nowActive && c is Animator) ((Animator)c).ResetState();
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.pendingLoad || mb.destroyed) continue;
                    if (nowActive) Wake(mb, true);
                    else
                    {
                        Disable(mb);
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        // Loading mode: components created inside get no messages until the outermost call returns.
        internal static void Load(Action build)
        {
            if (loadingDepth > 0) { build(); return; }
            loadingDepth++;
            List<Component> mine;
            try { build(); }
            finally
            {
                loadingDepth--;
                mine = pending;
                pending = new List<Component>();
            }
            FinishLoad(mine);
        }

        static void FinishLoad(List<Component> comps)
        {
            foreach (Component c in comps) c.pendingLoad = false;
            foreach (Component c in comps) Wake(c, false);
            foreach (Component c in comps)
                if (c is MonoBehaviour) Enable((MonoBehaviour)c);
        }

        internal static GameObject BuildPrefab(Func<GameObject> build)
        {
            List<Component> saved = pending;
            pending = new List<Component>();
            loadingDepth++;
            GameObject root = null;
            List<Component> mine;
            try { root = build(); }
            finally
            {
                loadingDepth--;
                mine = pending;
                pending = saved;
            }
            var hierarchy = new List<GameObject>();
            if (root != null)
            {
                if (root.tr.parent != null) root.tr.SetParent(null, true);
                Subtree(root, hierarchy, false);
                foreach (GameObject g in hierarchy)
                {
                    g.isAsset = true;
                    objects.Remove(g);
                    foreach (Component c in g.components) c.pendingLoad = false;
                }
            }
            var strays = mine.FindAll(c => !c.gameObject_.isAsset);
            if (loadingDepth > 0) { foreach (Component c in strays) pending.Add(c); }
            else FinishLoad(strays);
            return root;
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new Scheduled { obj = obj, time = Time.timeD + Math.Max(0f, delay) });
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject)
            {
                GameObject go = (GameObject)obj;
                var list = new List<GameObject>();
                Subtree(go, list, false);
                foreach (GameObject g in list)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour) Disable((MonoBehaviour)c);
                foreach (GameObject g in list)
                    foreach (Component c in g.components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && !mb.destroyed)
                        {
                            mb.StopAllCoroutines();
                            if (mb.awoken) Message(mb, "OnDestroy");
                        }
                    }
                if (!go.destroyed && go.tr.parent != null) go.tr.DetachRaw();
                foreach (GameObject g in list)
                {
                    foreach (Component c in g.components) c.destroyed = true;
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component)
            {
                Component c = (Component)obj;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Disable(mb);
                    mb.StopAllCoroutines();
                    if (mb.awoken) Message(mb, "OnDestroy");
                }
                c.destroyed = true;
                if (c.gameObject_ != null) c.gameObject_.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void ProcessDestroys()
        {
            if (destroyQueue.Count == 0) return;
            var due = new List<Object>();
            for (int i = 0; i < destroyQueue.Count; i++)
            {
                if (destroyQueue[i].time <= Time.timeD + 1e-6)
                {
                    due.Add(destroyQueue[i].obj);
                    destroyQueue.RemoveAt(i);
                    i--;
                }
            }
            foreach (Object o in due) DestroyNow(o);
        }

        // ---- frame ----

        static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.live && !mb.destroyed) list.Add(mb);
                }
            return list;
        }

        static List<T> SceneComponents<T>() where T : Component
        {
            var list = new List<T>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is T && !c.destroyed) list.Add((T)c);
            }
            return list;
        }

        internal static void Frame()
        {
            // as the phone's app ends, no frame runs once Application.Quit was called
            if (Host.QuitRequested) return;
            if (inFrame) throw new InvalidOperationException("Host.Step called from inside a frame");
            inFrame = true;
            try
            {
                Time.BeginFrame(Host.FrameTime);
                Action a;
                while (mainThreadQueue.TryDequeue(out a))
                {
                    try { a(); }
                    catch (Exception ex) { Debug.LogException(ex); }
                }
                Input.BeginFrame();

                foreach (MonoBehaviour mb in Live())
                {
                    if (!mb.live || mb.started) continue;
                    mb.started = true;
                    Message(mb, "Start");
                }
                if (Time.timeScale > 0)
                {
                    fixedAccumulator += Time.deltaTime;
                    while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
                    {
                        fixedAccumulator -= Time.fixedDeltaTime;
                        foreach (MonoBehaviour mb in Live())
                            if (mb.live && mb.started) Message(mb, "FixedUpdate");
                    }
                }

                // This frame step sends no LateUpdate, which Unity sends after Update and the
                // coroutines.
                foreach (MonoBehaviour mb in Live())
                    if (mb.live && mb.started) Message(mb, "Update");

                foreach (Coroutine co in coroutines.ToArray())
                    if (co.Ready() && co.owner.gameObject_.activeInHierarchy) co.Advance();

                foreach (Animator anim in SceneComponents<Animator>())
                    if (anim.enabled && !anim.destroyed) anim.Tick(Time.deltaTime);

                // Unlike Unity, overlaps are checked once per frame after Update, coroutines and
                // animators rather than in the physics step, and only OnTriggerEnter2D is sent,
                // while Unity also sends OnTriggerStay2D and OnTriggerExit2D.
                if (Time.timeScale > 0) Triggers();

                RunGUI();

                ProcessDestroys();

                if (pendingLevel != null)
                {
                    object level = pendingLevel;
                    pendingLevel = null;
                    DoLoadLevel(level);
                }
                Input.EndFrame();
            }
            finally
            {
                inFrame = false;
            }
        }

        static void RunGUI()
        {
            var list = Live().FindAll(mb => HasMethod(mb, "OnGUI"));
            int Depth(MonoBehaviour mb) { int d; return guiDepth.TryGetValue(mb, out d) ? d : 0; }
            var sorted = new List<KeyValuePair<int, MonoBehaviour>>();
            for (int i = 0; i < list.Count; i++) sorted.Add(new KeyValuePair<int, MonoBehaviour>(i, list[i]));
            sorted.Sort((x, y) => { int c = Depth(x.Value).CompareTo(Depth(y.Value)); return c != 0 ? c : x.Key.CompareTo(y.Key); });
            foreach (var kv in sorted)
            {
                MonoBehaviour mb = kv.Value;
                if (!mb.live) continue;
                GUI.BeginBehaviour();
                // OnGUI runs once per live script per frame in this stub, while Unity calls it
                // several times a frame, once for each GUI event such as layout, repaint and
                // input.
                Message(mb, "OnGUI");
                guiDepth[mb] = GUI.depth;
            }
            GUI.EndPass();
            foreach (MonoBehaviour mb in new List<MonoBehaviour>(guiDepth.Keys))
                if (mb.destroyed) guiDepth.Remove(mb);
        }

        static bool Related(GameObject a, GameObject b)
        {
            for (Transform t = a.transform; t != null; t = t.parent) if (t.gameObject_ == (object)b) return true;
            for (Transform t = b.transform; t != null; t = t.parent) if (t.gameObject_ == (object)a) return true;
            return false;
        }

        static void Triggers()
        {
            var cols = SceneComponents<Collider2D>().FindAll(c => c.enabled);
            var now = new HashSet<long>();
            var entered = new List<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if (Related(a.gameObject, b.gameObject) || !a.Overlaps(b)) continue;
                    int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                    long key = ia < ib ? ((long)ia << 32) | (uint)ib : ((long)ib << 32) | (uint)ia;
                    now.Add(key);
                    if (!overlapping.Contains(key)) entered.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
                }
            overlapping.Clear();
            overlapping.UnionWith(now);
            foreach (var p in entered)
            {
                if (p.Key.destroyed || p.Value.destroyed) continue;
                p.Key.gameObject.SendMessage("OnTriggerEnter2D", p.Value, SendMessageOptions.DontRequireReceiver);
                if (p.Key.destroyed || p.Value.destroyed) continue;
                p.Value.gameObject.SendMessage("OnTriggerEnter2D", p.Key, SendMessageOptions.DontRequireReceiver);
            }
        }

        internal static void Focus(bool focused)
        {
            foreach (MonoBehaviour mb in Live())
                if (mb.live) Invoke(mb, "OnApplicationFocus", focused, true);
        }

        // ---- levels ----

        internal static void LoadLevel(object level)
        {
            if (inFrame) pendingLevel = level;
            else DoLoadLevel(level);
        }

        static void DoLoadLevel(object level)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.tr.parent == null && !go.keepOnLoad) DestroyNow(go);
            overlapping.Clear();
            int index = -1;
            string name = level as string;
            if (level is int)
            {
                index = (int)level;
                if (index >= 0 && index < scenes.Count) name = scenes[index].Key;
            }
            else index = scenes.FindIndex(s => s.Key == name);
            if (index >= 0 && index < scenes.Count)
            {
                loadedLevel = index;
                loadedLevelName = scenes[index].Key;
                Load(scenes[index].Value);
            }
            else
            {
                string shown = name ?? level.ToString();
                loadedLevelName = shown;
                // An unknown level only gives a plain log line and a notice to the host in this
                // stub, whereas Unity logs an error that the level is not in the build settings.
                Debug.Log("LoadLevel: " + shown);
                Host.RaiseLevelRequested(shown);
            }
        }

        internal static Type FindType(string className)
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = null;
                try { t = asm.GetType(className, false); } catch (Exception) { }
                if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
            }
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { types = ex.Types; }
                foreach (Type t in types)
                    if (t != null && t.Name == className && typeof(Component).IsAssignableFrom(t)) return t;
            }
            return null;
        }

        internal static void ResetAll()
        {
            // Objects kept with DontDestroyOnLoad live as long as the process, as in a player, so the
            // scripts' static singletons that hold them stay valid across resets.
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.tr.parent == null && !go.keepOnLoad) DestroyNow(go);
            foreach (GameObject p in prefabs.Values) if (p != null) DestroyPrefab(p);
            objects.RemoveAll(go => go.destroyed);
            coroutines.RemoveAll(co => co.owner.destroyed);
            destroyQueue.Clear();
            overlapping.Clear();
            guiDepth.Clear();
            scenes.Clear();
            prefabBuilders.Clear();
            prefabs.Clear();
            pending = new List<Component>();
            loadingDepth = 0;
            pendingLevel = null;
            loadedLevel = -1;
            loadedLevelName = "";
            fixedAccumulator = 0;
            Action a;
            while (mainThreadQueue.TryDequeue(out a)) { }
        }

        static void DestroyPrefab(GameObject root)
        {
            var list = new List<GameObject>();
            Subtree(root, list, false);
            foreach (GameObject g in list)
            {
                foreach (Component c in g.components) c.destroyed = true;
                g.destroyed = true;
            }
        }
    }
}
