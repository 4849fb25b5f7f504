// Stand-in for the Unity engine: the player loop behind it (life cycle, messages, coroutines, destroy queue, cloning, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class Timer { public MonoBehaviour owner; public string method; public double due; }

        const double Eps = 1e-6;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Timer> invokes = new List<Timer>();
        internal static List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        // Callbacks that outside SDK stand-ins deliver on the next frame, as a device SDK answers later.
        internal static List<System.Action> nextFrame = new List<System.Action>();
        internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static double scaledTime, unscaledTime, levelLoadTime, fixedAcc;
        internal static float deltaTime, unscaledDeltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
        internal static int frameCount, deferDepth, assetDepth;
        internal static bool inFixed, inEndPass;
        internal static string pendingScene, activeScene = "";
        static List<GameObject> deferred = new List<GameObject>();

        // ---- life cycle ----
        internal static void Register(GameObject g)
        {
            objects.Add(g);
            if (assetDepth > 0) g.isAsset = true;
            if (deferDepth > 0) deferred.Add(g);
        }

        internal static void Attach(GameObject g, Component c)
        {
            c.go = g;
            g.comps.Add(c);
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (deferDepth > 0) { if (!deferred.Contains(g)) deferred.Add(g); }
            else Activate(mb);
        }

        internal static void Activate(MonoBehaviour mb)
        {
            GameObject g = mb.go;
            if (mb.destroyed || g.isAsset || !g.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.on && !mb.live && !mb.destroyed && g.activeInHierarchy) { mb.live = true; Send(mb, "OnEnable"); }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.live) return;
            mb.live = false;
            Send(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.on) Deactivate(mb);
            else if (mb.awoken || deferDepth == 0) Activate(mb);
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            if (now == was || g.isAsset) return;
            if (!now) SleepTree(g, true);
            else if (deferDepth > 0) ForTree(g, o => { if (!deferred.Contains(o)) deferred.Add(o); });
            else WakeTree(g);
        }

        static void WakeTree(GameObject g)
        {
            if (!g.act || g.destroyed) return;
            foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour mb) Activate(mb);
            foreach (Transform t in g.transform.children.ToArray()) WakeTree(t.go);
        }

        static void SleepTree(GameObject g, bool root)
        {
            if (!root && !g.act) return;
            foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour mb) { Deactivate(mb); StopRoutines(mb); }
            foreach (Transform t in g.transform.children.ToArray()) SleepTree(t.go, false);
        }

        static void ForTree(GameObject g, Action<GameObject> a)
        {
            a(g);
            foreach (Transform t in g.transform.children.ToArray()) ForTree(t.go, a);
        }

        internal static void Defer(Action build)
        {
            deferDepth++;
            try { build(); }
            finally
            {
                if (--deferDepth == 0)
                {
                    GameObject[] list = deferred.ToArray();
                    deferred.Clear();
                    foreach (GameObject g in list)
                        if (!g.destroyed && !g.isAsset && g.activeInHierarchy)
                            foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour mb) Activate(mb);
                }
            }
        }

        internal static void MarkAsset(GameObject g)
        {
            ForTree(g, o => { o.isAsset = true; foreach (Component c in o.comps) if (c is MonoBehaviour mb) { Deactivate(mb); StopRoutines(mb); } });
        }

        // ---- destroy ----
        internal static void DestroyNow(Object obj)
        {
            // A Transform is skipped here without a message, while Unity logs an error that a
            // Transform cannot be destroyed and the GameObject must be destroyed instead.
            if (obj is null || obj.destroyed || obj is Transform) return;
            if (obj is GameObject g)
            {
                if (g.activeInHierarchy && !g.isAsset) SleepTree(g, true);
                Kill(g);
                g.transform.parentT?.children.Remove(g.transform);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Deactivate(mb);
                    StopRoutines(mb);
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Kill(GameObject g)
        {
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour mb) { StopRoutines(mb); if (mb.awoken) Send(mb, "OnDestroy"); }
            foreach (Transform t in g.transform.children.ToArray()) Kill(t.go);
            foreach (Component c in g.comps) c.destroyed = true;
            g.destroyed = true;
            objects.Remove(g);
        }

        // ---- messages ----
        static Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static Dictionary<Type, bool> editTypes = new Dictionary<Type, bool>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue(type, out Dictionary<string, MethodInfo> d)) methods[type] = d = new Dictionary<string, MethodInfo>();
            if (d.TryGetValue(name, out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1) { m = mi; break; }
            return d[name] = m;
        }

        static object Call(Object target, MethodInfo m, object arg)
        {
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static object Invoke(MonoBehaviour mb, string name, object arg, bool report)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m != null) return Call(mb, m, arg);
            if (report) Debug.LogError("Trying to call method " + mb.GetType().Name + "." + name + " which could not be found.");
            return null;
        }

        static bool Gated(Type t)
        {
            if (!Host.EditMode) return false;
            if (!editTypes.TryGetValue(t, out bool ok)) editTypes[t] = ok = t.IsDefined(typeof(ExecuteInEditMode), true);
            return !ok;
        }

        // Sends an engine message (life cycle, contacts, application events).
        internal static void Send(MonoBehaviour mb, string name, object arg = null)
        {
            if (Gated(mb.GetType()) || Find(mb.GetType(), name) == null) return;
            if (Invoke(mb, name, arg, false) is IEnumerator e && !mb.destroyed && mb.go.activeInHierarchy) StartRoutine(mb, e, null);
        }

        internal static void SendAll(GameObject g, string name, object arg)
        {
            if (g == null || g.isAsset || !g.activeInHierarchy) return;
            foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour mb) Send(mb, name, arg);
        }

        internal static void SendMessage(GameObject g, string name, object value, bool upwards)
        {
            if (!g.activeInHierarchy) return;
            bool found = false;
            for (GameObject o = g; o != null; o = upwards ? o.transform.parentT?.go : null)
                foreach (Component c in o.comps.ToArray())
                    if (c is MonoBehaviour mb && Find(mb.GetType(), name) is MethodInfo m) { found = true; Call(mb, m, value); }
            if (!found) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- coroutines and timers ----
        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator e, string method)
        {
            if (e == null) { Debug.LogError("Coroutine '" + method + "' couldn't be started!"); return null; }
            if (mb.destroyed || mb.go.isAsset || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = mb, method = method };
            co.stack.Push(e);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour mb) { foreach (Coroutine c in coroutines) if (c.owner == (object)mb) c.done = true; }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator sub) { co.stack.Push(sub); continue; }
                co.waitFrame = frameCount + 1;
                co.waitTime = double.MinValue;
                co.waitOn = y;
                co.realtime = co.endOfFrame = false;
                if (y is WaitForSeconds w) co.waitTime = scaledTime + w.seconds;
                else if (y is WaitForSecondsRealtime r) { co.waitTime = unscaledTime + r.waitTime; co.realtime = true; }
                else if (y is WaitForEndOfFrame) { co.endOfFrame = true; co.waitFrame = inEndPass ? frameCount + 1 : frameCount; }
                return;
            }
        }

        static bool Ready(Coroutine co, bool endPass)
        {
            if (co.endOfFrame) return endPass && frameCount >= co.waitFrame;
            if (endPass || frameCount < co.waitFrame) return false;
            if ((co.realtime ? unscaledTime : scaledTime) + Eps < co.waitTime) return false;
            if (co.waitOn is Coroutine c) return c.done;
            if (co.waitOn is CustomYieldInstruction cy) return !cy.keepWaiting;
            return true;
        }

        static void RunCoroutines(bool endPass)
        {
            inEndPass = endPass;
            foreach (Coroutine co in coroutines.ToArray()) if (!co.done && Ready(co, endPass)) Step(co);
            coroutines.RemoveAll(c => c.done);
            inEndPass = false;
        }

        static void RunTimers()
        {
            foreach (Timer t in invokes.ToArray())
            {
                if (!invokes.Contains(t) || scaledTime + Eps < t.due) continue;
                invokes.Remove(t);
                if (!t.owner.destroyed) Invoke(t.owner, t.method, null, true);
            }
        }

        // ---- the frame ----
        static void Pass(string msg)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && mb.started && !mb.destroyed) Send(mb, msg);
        }

        internal static void Frame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // Delta time is not capped here, while Unity clamps Time.deltaTime to
            // Time.maximumDeltaTime, so a long frame here advances scaled time by the full dt.
            deltaTime = dt * timeScale;
            scaledTime += deltaTime;
            Input.BeginFrame();
            if (pendingScene != null) LoadNow(pendingScene);
            System.Action[] calls = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (System.Action call in calls) call();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.live && !mb.started && !mb.destroyed && !Gated(mb.GetType())) { mb.started = true; Send(mb, "Start"); }
            fixedAcc += deltaTime;
            inFixed = true;
            // There is no maximumDeltaTime cap, so a 1-second frame at the default 0.02 step runs
            // FixedUpdate 50 times in one frame. Unity, with its default cap of one third of a
            // second, runs about 16.
            while (fixedDeltaTime > 0 && deltaTime > 0 && fixedAcc + Eps >= fixedDeltaTime) { fixedAcc -= fixedDeltaTime; Pass("FixedUpdate"); }
            inFixed = false;
            Pass("Update");
            RunCoroutines(false);
            RunTimers();
            Pass("LateUpdate");
            Pass("OnRenderObject");
            RunCoroutines(true);
            // Queued Destroy calls take effect only after LateUpdate, OnRenderObject and
            // end-of-frame coroutines, so those still see the object alive. Unity finishes delayed
            // destruction after the Update loop and before rendering.
            List<KeyValuePair<Object, double>> due = destroyQueue.FindAll(kv => kv.Value <= scaledTime + Eps);
            destroyQueue.RemoveAll(kv => kv.Value <= scaledTime + Eps);
            foreach (KeyValuePair<Object, double> kv in due) DestroyNow(kv.Key);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void LoadNow(string name)
        {
            pendingScene = null;
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && !g.isAsset && !g.keep && g.transform.parentT == null) DestroyNow(g);
            activeScene = name;
            levelLoadTime = scaledTime;
            Defer(builders[name]);
        }

        // ---- RectTransform swap ----
        internal static RectTransform MakeRect(GameObject g)
        {
            if (g.comps[0] is RectTransform r) return r;
            Transform old = g.transform;
            RectTransform rt = new RectTransform { go = g, lp = old.lp, lr = old.lr, ls = old.ls, parentT = old.parentT, children = old.children };
            foreach (Transform c in rt.children) c.parentT = rt;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            g.comps[0] = rt;
            old.destroyed = true;
            return rt;
        }

        // ---- Instantiate ----
        static readonly HashSet<Type> bookkeeping = new HashSet<Type> { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        internal static Object Clone(Object original, Transform parent, bool hasParent)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                // An object with no GameObject is copied member by member, so reference fields
                // such as lists stay shared with the original, while Unity's Instantiate copies
                // serialized data into new containers.
                Object o = original.ShallowClone();
                o.objName = original.objName + "(Clone)";
                return o;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Defer(() =>
            {
                GameObject copy = CopyTree(src, map);
                copy.objName = src.objName + "(Clone)";
                Transform t = copy.transform;
                if (hasParent && parent != null) { t.parentT = parent; parent.children.Add(t); }
                else if (!hasParent) { t.lp = src.transform.position; t.lr = src.transform.rotation; }
                foreach (KeyValuePair<object, object> kv in map)
                    if (kv.Key is Component sc) CopyFields(sc, kv.Value, map);
            });
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.objName) { tag = src.tag, layer = src.layer };
            g.act = src.act;
            map[src] = g;
            if (src.transform is RectTransform) MakeRect(g);
            Transform st = src.transform, dt = g.transform;
            dt.lp = st.lp; dt.lr = st.lr; dt.ls = st.ls;
            map[st] = dt;
            foreach (Component c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(g, n);
                map[c] = n;
            }
            foreach (Transform ch in st.children)
            {
                Transform ct = CopyTree(ch.go, map).transform;
                ct.parentT = dt;
                dt.children.Add(ct);
            }
            return g;
        }

        static bool IsEngine(Type t) { return t.Namespace != null && (t.Namespace == "UnityEngine" || t.Namespace.StartsWith("UnityEngine.")); }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            // Nested lists and arrays of lists pass this check, so a List<List<int>> field is
            // copied here, although Unity does not serialize it.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsEngine(t)
                || (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t));
        }

        // Engine types copy all their state; game types copy their public and [SerializeField] fields, as the engine serializes them.
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && !bookkeeping.Contains(t); t = t.BaseType)
            {
                bool engine = IsEngine(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (engine || (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map));
            }
            if (src is Behaviour b) ((Behaviour)dst).on = b.on;
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            // A null field stays null here, while Unity's serializer gives the clone a new
            // instance for a null field of a custom serializable class.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            // A struct is returned as a boxed copy without walking its fields. Its lists are then
            // shared with the original, and its references to objects inside the cloned hierarchy
            // are not redirected to the copies, unlike Unity.
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) l.Add(CopyValue(x, map));
                return l;
            }
            if (v is Delegate d)
            {
                Delegate r = null;
                foreach (Delegate one in d.GetInvocationList())
                    r = Delegate.Combine(r, one.Target != null && map.TryGetValue(one.Target, out object nt) ? Delegate.CreateDelegate(t, nt, one.Method) : one);
                return r;
            }
            if (!Serializable(t) || typeof(Delegate).IsAssignableFrom(t)) return v;
            object c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, c, map);
            return c;
        }
    }
}
