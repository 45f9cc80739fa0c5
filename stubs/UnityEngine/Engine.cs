// Stand-in for the Unity engine (UnityEngine): the player loop (life cycle, messages, invokes, coroutines, destroy, loading).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class Invocation { public MonoBehaviour mb; public string name; public float due, rate; public long seq; }

    internal static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> pendingDestroys = new List<Object>();
        internal static List<KeyValuePair<float, Object>> timedDestroys = new List<KeyValuePair<float, Object>>();
        internal static HashSet<string> reported = new HashSet<string>();
        internal static List<string> errors = new List<string>();
        internal static GameObject constructingFor;
        internal static int orderCounter, deferDepth;
        internal static long invokeSeq;
        internal static bool inFrame;
        internal static int pendingLevel = -1;

        // ---------- messages ----------
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();

        // First method of that name up the class chain (parameterless only, or with at most one parameter).
        internal static MethodInfo FindMethod(Type type, string name, bool allowArg)
        {
            var key = (type, name, allowArg);
            if (methodCache.TryGetValue(key, out var mi)) return mi;
            for (var t = type; t != null && t != typeof(object) && mi == null; t = t.BaseType)
                foreach (var m in t.GetMethods(All))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= (allowArg ? 1 : 0)) { mi = m; break; }
            methodCache[key] = mi;
            return mi;
        }

        internal static void Report(object target, string what, Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string line = "Exception in " + target.GetType().Name + "." + what + ": " + e.GetType().Name + ": " + e.Message;
            // An exception that repeats the same line is reported only the first time, and only to
            // standard error, while Unity logs every occurrence.
            if (!reported.Add(line)) return;
            errors.Add(line);
            string frame = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
            Console.Error.WriteLine(line + (string.IsNullOrEmpty(frame) ? "" : "  [" + frame + "]"));
        }

        internal static bool Call(object target, string name, object arg = null, bool withArg = false)
        {
            var mi = FindMethod(target.GetType(), name, withArg);
            if (mi == null) return false;
            try
            {
                var ps = mi.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    var p = ps[0].ParameterType;
                    if (arg == null && p.IsValueType) arg = Activator.CreateInstance(p);
                    args = new[] { arg };
                }
                mi.Invoke(target, args);
            }
            catch (Exception e) { Report(target, name, e); }
            return true;
        }

        internal static bool Send(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool any = false;
            if (go != null && !go.destroyed && go.activeInHierarchy)
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) any |= Call(mb, name, value, true);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
            return any;
        }

        // ---------- objects ----------
        internal static IEnumerable<GameObject> Live() { return objects.Where(o => !o.destroyed).ToList(); }

        internal static IEnumerable<Transform> Tree(Transform root, bool includeInactive = true)
        {
            if (root == null) yield break;
            if (!includeInactive && !root.gameObject.activeInHierarchy) yield break;
            var stack = new Stack<Transform>(); stack.Push(root);
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                if (!includeInactive && !t.gameObject.activeSelfFlag) continue;
                yield return t;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (var go in Live())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (var c in go.components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.destroyed && (includeInactive || !(c is Behaviour b) || b.enabledFlag)) yield return c;
            }
        }

        internal static Component Attach(GameObject go, Type type)
        {
            var prev = constructingFor; constructingFor = go;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { Report(go, "AddComponent<" + type.Name + ">", e); return null; }
            finally { constructingFor = prev; }
            c.SetOwner(go);
            go.components.Add(c);
            if (c is MonoBehaviour mb && go.inScene)
            {
                behaviours.Add(mb); pendingStart.Add(mb);
                if (deferDepth > 0) pendingAwake.Add(mb); else Refresh(mb);
            }
            return c;
        }

        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            var go = mb.gameObject;
            bool act = go.inScene && !go.destroyed && go.activeInHierarchy;
            if (!mb.awoken)
            {
                if (!act || deferDepth > 0) return;
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.destroyed) return;
                act = !go.destroyed && go.activeInHierarchy;
            }
            bool shouldLive = act && mb.enabledFlag;
            if (shouldLive == mb.live) return;
            mb.live = shouldLive;
            Call(mb, shouldLive ? "OnEnable" : "OnDisable");
        }

        internal static void RefreshTree(GameObject go)
        {
            if (!go.inScene) return;
            foreach (var t in Tree(go.transform).ToList())
                foreach (var c in t.gameObject.components.ToArray())
                    if (c is MonoBehaviour mb) Refresh(mb);
        }

        internal static void BeginDefer() { deferDepth++; }
        internal static void EndDefer()
        {
            if (--deferDepth > 0) return;
            while (pendingAwake.Count > 0)
            {
                var list = pendingAwake; pendingAwake = new List<MonoBehaviour>();
                foreach (var mb in list.OrderBy(m => m.order)) Refresh(mb);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject go) { DestroyGameObject(go); return; }
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            if (obj is Component c)
            {
                if (c is MonoBehaviour mb) { if (mb.live) { mb.live = false; Call(mb, "OnDisable"); } if (mb.awoken) Call(mb, "OnDestroy"); }
                c.destroyed = true;
                c.gameObject?.components.Remove(c);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            var tree = Tree(go.transform).Select(t => t.gameObject).ToList();
            foreach (var g in tree) g.destroyed = true;          // re-entrant Destroy calls become no-ops
            foreach (var g in tree)
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
            foreach (var g in tree)
                foreach (var c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                    c.destroyed = true;
                }
            var p = go.transform.parentT;
            if (p != null) { p.children.Remove(go.transform); go.transform.parentT = null; }
        }

        // ---------- instantiate ----------
        internal static Object Instantiate(Object original)
        {
            if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject h && h.prefabBuild != null)
            {
                GameObject made;
                BeginDefer();
                try { made = h.prefabBuild(h.prefabPath); }
                finally { EndDefer(); }
                if (made != null) made.name = h.name + "(Clone)";
                return made;
            }
            if (original is Material m) return new Material(m) { name = m.name + "(Clone)" };
            if (original is GameObject g) return CloneTree(g);
            if (original is Component c)
            {
                var copy = CloneTree(c.gameObject);
                int idx = c.gameObject.components.IndexOf(c);
                return idx >= 0 && idx < copy.components.Count ? copy.components[idx] : copy.GetComponent(c.GetType());
            }
            // Any other kind of Object throws here, though Unity's Instantiate copies any
            // UnityEngine.Object.
            throw new NotSupportedException("Instantiate of " + original.GetType().Name + " is not supported by the stand-in.");
        }

        // Copy of a scene object: same hierarchy, components member-wise copied, references into the tree remapped.
        static GameObject CloneTree(GameObject src)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var made = new List<(Component from, Component to)>();
            BeginDefer();
            try
            {
                var root = CloneNode(src, null, map, made);
                // Only fields that point straight at an object in the cloned tree are remapped;
                // references inside arrays or lists still point at the source, whereas Unity
                // remaps those too.
                foreach (var (from, to) in made)
                    for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(from) is Object o && map.TryGetValue(o, out var n)) f.SetValue(to, n);
                root.name = src.name + "(Clone)";
                return root;
            }
            finally { EndDefer(); }
        }

        static GameObject CloneNode(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> made)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go; map[src.transform] = go.transform;
            var st = src.transform;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = st.localPosition; go.transform.localRotation = st.localRotation; go.transform.localScale = st.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = go.AddComponent(c.GetType());
                if (copy == null) continue;
                // Every field is copied as it stands, private and unserialized ones included, and
                // lists and other references end up shared with the source; Unity copies only
                // serialized fields and gives the copy its own arrays and lists.
                for (var t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (t != typeof(MonoBehaviour) && t != typeof(Behaviour) && !f.IsInitOnly) f.SetValue(copy, f.GetValue(c));
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                map[c] = copy; made.Add((c, copy));
            }
            foreach (var child in st.children.ToList()) CloneNode(child.gameObject, go.transform, map, made);
            return go;
        }

        // ---------- invokes and coroutines ----------
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            if (FindMethod(mb.GetType(), name, false) == null) { Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called."); return; }
            invokes.Add(new Invocation { mb = mb, name = name, due = Time.time + Math.Max(0f, time), rate = rate, seq = ++invokeSeq });
        }

        static void RunInvokes()
        {
            for (int guard = 0; guard < 100000; guard++)
            {
                Invocation next = null;
                foreach (var i in invokes)
                    if (i.due <= Time.time && (next == null || i.due < next.due || (i.due == next.due && i.seq < next.seq))) next = i;
                if (next == null) return;
                if (next.mb == null) { invokes.Remove(next); continue; }
                if (next.rate > 0f) { next.due += next.rate; next.seq = ++invokeSeq; }
                else invokes.Remove(next);
                Call(next.mb, next.name);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, root = routine, methodName = name };
            c.stack.Push(routine);
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(c.owner, "Coroutine " + (c.methodName ?? top.GetType().Name), e); c.done = true; return; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                var cur = top.Current;
                switch (cur)
                {
                    case WaitForSeconds w: c.mode = 1; c.until = Time.time + w.seconds; return;
                    case WaitForEndOfFrame _: c.mode = 2; return;
                    case Coroutine other: if (other.done) continue; c.mode = 3; c.waitFor = other; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    // Any other yielded value is a one-frame wait here, whereas Unity makes some
                    // of its own yield instructions wait longer.
                    default: c.mode = 0; return;
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                bool due = endOfFrame ? c.mode == 2
                    : c.lastFrame != Time.frameCount && (c.mode == 0 || (c.mode == 1 && Time.time >= c.until) || (c.mode == 3 && c.waitFor.done));
                if (due) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---------- frame ----------
        static void ForEachLive(string message)
        {
            behaviours.RemoveAll(b => b.destroyed);
            foreach (var mb in behaviours.ToArray())
                if (mb.live && mb.started && !mb.destroyed && FindMethod(mb.GetType(), message, false) != null) Call(mb, message);
        }

        static void RunStarts()
        {
            var keep = new List<MonoBehaviour>();
            for (int i = 0; i < pendingStart.Count; i++)
            {
                var mb = pendingStart[i];
                if (mb.destroyed || mb.started) continue;
                if (!mb.live) { keep.Add(mb); continue; }
                mb.started = true;
                Call(mb, "Start");
            }
            pendingStart = keep;
        }

        internal static void Frame()
        {
            inFrame = true;
            try
            {
                Time.BeginFrame();
                RunStarts();
                while (Time.NextFixedStep())
                {
                    ForEachLive("FixedUpdate");
                    Physics.Step(Time.fixedDeltaTime);
                    Time.EndFixedStep();
                }
                ForEachLive("Update");
                RunInvokes();
                RunCoroutines(false);
                for (int i = timedDestroys.Count - 1; i >= 0; i--)
                    if (timedDestroys[i].Key <= Time.time) { var o = timedDestroys[i].Value; timedDestroys.RemoveAt(i); if (!pendingDestroys.Contains(o)) pendingDestroys.Add(o); }
                ForEachLive("LateUpdate");
                RunCoroutines(true);
                while (pendingDestroys.Count > 0)
                {
                    var list = pendingDestroys; pendingDestroys = new List<Object>();
                    foreach (var o in list) DestroyNow(o);
                }
            }
            finally { inFrame = false; Input.EndFrame(); }
            objects.RemoveAll(o => o.destroyed);
            if (pendingLevel >= 0) { int l = pendingLevel; pendingLevel = -1; LoadLevelNow(l); }
        }

        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly List<KeyValuePair<string, Func<string, GameObject>>> prefabs = new List<KeyValuePair<string, Func<string, GameObject>>>();
        internal static readonly Dictionary<string, GameObject> handles = new Dictionary<string, GameObject>();

        internal static void LoadLevel(int index)
        {
            if (inFrame) pendingLevel = index; else LoadLevelNow(index);
        }

        static void LoadLevelNow(int index)
        {
            if (!scenes.TryGetValue(index, out var build)) { Debug.LogError("Level " + index + " couldn't be loaded: no scene builder registered."); return; }
            foreach (var go in Live().Where(g => g.transform.parentT == null && !g.dontDestroy)) DestroyNow(go);
            objects.RemoveAll(o => o.destroyed);
            timedDestroys.RemoveAll(k => k.Value == null);
            Application.loadedLevelIndex = index;
            Host.RaiseLog("LoadLevel", new object[] { index });
            BeginDefer();
            try { build(); }
            catch (Exception e) { Report(build.Target ?? (object)"Scene", "SceneBuilder(" + index + ")", e); }
            finally { EndDefer(); }
        }

        internal static GameObject PrefabHandle(string path)
        {
            if (handles.TryGetValue(path, out var h) && h != null) return h;
            KeyValuePair<string, Func<string, GameObject>> best = default;
            foreach (var p in prefabs) if (path.StartsWith(p.Key, StringComparison.Ordinal) && (best.Key == null || p.Key.Length > best.Key.Length)) best = p;
            if (best.Key == null) return null;
            int slash = path.LastIndexOf('/');
            h = new GameObject(slash >= 0 ? path.Substring(slash + 1) : path, false) { prefabPath = path, prefabBuild = best.Value };
            handles[path] = h;
            return h;
        }

        internal static void Quit()
        {
            foreach (var mb in behaviours.ToArray()) if (!mb.destroyed && mb.awoken) Call(mb, "OnApplicationQuit");
        }

        internal static void ResetAll()
        {
            for (int round = 0; round < 3 && objects.Count > 0; round++)
            {
                foreach (var go in Live().Where(g => g.transform.parentT == null)) DestroyNow(go);
                objects.RemoveAll(o => o.destroyed);
            }
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); pendingStart.Clear(); pendingAwake.Clear();
            invokes.Clear(); coroutines.Clear(); pendingDestroys.Clear(); timedDestroys.Clear();
            reported.Clear(); errors.Clear();
            scenes.Clear(); prefabs.Clear(); handles.Clear();
            deferDepth = 0; pendingLevel = -1; inFrame = false;
        }
    }
}
