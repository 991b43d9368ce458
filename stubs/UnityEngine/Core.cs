// Stand-in for the core of the Unity engine (UnityEngine): objects, components, transforms, the frame
// loop with its messages, coroutines and Invoke, Instantiate/Destroy, Time, Debug, Application, Screen and
// the attributes. Plain and deterministic: a frame advances Time by 1/60 s times Time.timeScale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objName = "";
        internal bool destroyed, destroyPending;

        public virtual string name { get { return objName; } set { objName = value; } }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && !this; }
        public override int GetHashCode() { return id; }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Instantiate(original, position, rotation, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = Instantiate(original, parent, false);
            Transform t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = Cloner.Clone(source, parent, worldPositionStays);
            if (original is GameObject) return (T)(Object)copy;
            return (T)(Object)copy.GetComponents<Component>()[Array.IndexOf(source.GetComponents<Component>(), original)];
        }

        public static void Destroy(Object obj) { if (obj) { obj.destroyPending = true; Engine.pendingDestroy.Add(obj); } }
        public static void Destroy(Object obj, float t) { if (obj) Engine.delayedDestroy.Add((Time.time + t, obj)); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            if (g) g.transform.root.gameObject.keepOnLoad = true;
        }
        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only constructs the object; Unity's CreateInstance also sends Awake and OnEnable to the
        /// new ScriptableObject, which this stub never does, so setup written in those methods does
        /// not run here.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad, activeFlag = true;
        public Transform transform { get; internal set; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Contains(typeof(RectTransform));
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.roots.Add(this);
            foreach (Type t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(transform is RectTransform)) return transform.BecomeRect();
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                foreach (Type req in new[] { r.m_Type0, r.m_Type1 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b) Engine.behaviours.Add(b);
            if (activeInHierarchy) Engine.Activate(c);
            return c;
        }
        internal void AttachCopy(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b) Engine.behaviours.Add(b);
        }

        public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed); }
        public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
        public bool TryGetComponent<T>(out T c) { c = GetComponent<T>(); return c != null; }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return transform.SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }
        /// <summary>
        /// Compares the strings only; Unity reports an error when the tag is not defined in the
        /// project's tag list, while here any string is accepted and simply fails to match.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool before = activeInHierarchy;
            activeFlag = value;
            if (before != activeInHierarchy) Engine.HierarchyActiveChanged(transform, !before);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject g in Engine.AllObjects())
                if (g.activeInHierarchy && g.name == path[path.Length - 1] && Matches(g.transform.parent, path, path.Length - 2)) return g;
            return null;
        }
        static bool Matches(Transform t, string[] path, int i)
        {
            for (; i >= 0 && path[i] != ""; i--, t = t.parent) if (t == null || t.name != path[i]) return false;
            return true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public virtual Transform transform => gameObject.transform;
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
        public bool TryGetComponent<T>(out T c) { return gameObject.TryGetComponent(out c); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public bool CompareTag(string t) { return gameObject.tag == t; }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        internal bool awoken, started, onEnableCalled;
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (!gameObject.activeInHierarchy) return;
                if (value) Engine.Activate(this); else Engine.Deactivate(this);
            }
        }
        public bool isActiveAndEnabled => enabledFlag && gameObject.activeInHierarchy && !destroyed;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            var co = StartCoroutine((IEnumerator)m.Invoke(this, null));
            co.methodName = methodName;
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.Root == routine) c.done = true; }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.methodName == methodName) c.done = true; }
        public void StopAllCoroutines() { foreach (Coroutine c in Engine.coroutines) if (c.owner == this) c.done = true; }

        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, repeat = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate }); }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public override Transform transform => this;

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/')) { t = t.children.FirstOrDefault(c => c.name == part); if (t == null) return null; }
            return t;
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            bool before = gameObject.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(gameObject);
            parentT = p;
            if (p != null) { p.children.Add(this); gameObject.keepOnLoad = false; } else Engine.roots.Add(gameObject);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (before != gameObject.activeInHierarchy) Engine.HierarchyActiveChanged(this, !before);
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        public void SetSiblingIndex(int i)
        {
            // A root object keeps its place here, whereas Unity's SetSiblingIndex also reorders
            // root objects within their scene.
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(Math.Max(0, Math.Min(i, parentT.children.Count)), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }
        public Vector3 TransformPoint(Vector3 p) { return position + TransformVector(p); }
        public Vector3 TransformVector(Vector3 v) { return rotation * Vector3.Scale(lossyScale, v); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
        public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            float len = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            if (len == 0) return;
            rotation = Quaternion.Euler(-(float)(Math.Asin(d.y / len) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform c in children.ToList()) foreach (Transform d in c.SelfAndDescendants()) yield return d;
        }
        internal RectTransform BecomeRect()
        {
            var r = new RectTransform { localPosition = localPosition, localRotation = localRotation, localScale = localScale };
            r.gameObject = gameObject;
            r.parentT = parentT;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = r;
            r.children.AddRange(children);
            foreach (Transform c in children) c.parentT = r;
            gameObject.components[0] = r;
            gameObject.transform = r;
            return r;
        }
        internal void CopyFrom(Transform t) { localPosition = t.localPosition; localRotation = t.localRotation; localScale = t.localScale; }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Here anchoredPosition is just the x and y of localPosition, while in Unity it is
        /// measured from the anchor reference point to the pivot, so the two agree only in
        /// particular anchor and pivot setups. sizeDelta below is only stored and resizes nothing,
        /// unlike Unity's, which changes the rect.
        /// </summary>
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector2 sizeDelta { get; set; }
    }

    // ---- coroutines and yield instructions ----
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
    public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator Root;
        internal string methodName;
        internal bool done;
        object waitFor;
        int waitFrame;
        float waitTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; Root = routine; stack.Push(routine); }

        internal bool Ready(bool endOfFrame)
        {
            if (waitFor is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            switch (waitFor)
            {
                case null: return Time.frameCount > waitFrame;
                case WaitForSeconds _: return Time.frameCount > waitFrame && Time.time >= waitTime - 1e-5f;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                default: return Time.frameCount > waitFrame;
            }
        }

        internal void Step()
        {
            waitFor = null;
            while (!done)
            {
                if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return; }
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object y = top.Current;
                waitFrame = Time.frameCount;
                switch (y)
                {
                    case IEnumerator e: stack.Push(e); continue;
                    case Coroutine c when c.done: continue;
                    case WaitForSeconds w: waitTime = Time.time + w.seconds; break;
                }
                waitFor = y;
                return;
            }
        }
    }

    // ---- the frame loop ----
    /// <summary>Stand-in only: the host's handle on the engine's frame loop.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<(float, Object)> delayedDestroy = new List<(float, Object)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<Action> endOfFrame = new List<Action>();

        internal class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }

        public static IEnumerable<GameObject> AllObjects() { return roots.ToList().SelectMany(r => r.transform.SelfAndDescendants()).Select(t => t.gameObject); }
        public static IEnumerable<GameObject> RootObjects => roots.ToList();

        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(t, name)] = m;
        }
        internal static object Send(Behaviour b, string message)
        {
            MethodInfo m = FindMethod(b.GetType(), message);
            if (m == null) return null;
            try { return m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
        }

        internal static void Activate(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && b.gameObject.activeInHierarchy && !b.onEnableCalled) { b.onEnableCalled = true; Send(b, "OnEnable"); }
        }
        internal static void Deactivate(Behaviour b)
        {
            if (!b.onEnableCalled) return;
            b.onEnableCalled = false;
            Send(b, "OnDisable");
        }
        internal static void HierarchyActiveChanged(Transform t, bool nowActive)
        {
            foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToList())
            {
                if (nowActive) { if (!t.gameObject.activeInHierarchy) return; Activate(b); }
                else { Deactivate(b); foreach (Coroutine c in coroutines) if (c.owner == b) c.done = true; }
            }
            foreach (Transform d in t.children.ToList()) if (d.gameObject.activeFlag) HierarchyActiveChanged(d, nowActive);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToList()) if (!(c is Transform)) DestroyNow(c);
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform); else roots.Remove(g);
                g.transform.destroyed = true;
            }
            else if (obj is Component comp)
            {
                if (comp is Behaviour b)
                {
                    Deactivate(b);
                    if (b.awoken) Send(b, "OnDestroy");
                    behaviours.Remove(b);
                }
                comp.gameObject.components.Remove(comp);
            }
            obj.destroyed = true;
        }

        static bool Live(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        /// <summary>Runs one frame in Unity's order.</summary>
        public static void RunFrame()
        {
            Time.Advance();
            bool any = true;
            while (any)
            {
                any = false;
                foreach (Behaviour b in behaviours.ToList())
                    if (!b.started && Live(b) && b.awoken)
                    {
                        b.started = any = true;
                        if (Send(b, "Start") is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
                    }
            }
            // Unity runs FixedUpdate and its physics step zero or more times per frame to keep
            // pace with fixedDeltaTime; this loop runs each exactly once per frame, and the
            // physics steps take the frame's scaled deltaTime.
            Message("FixedUpdate");
            Physics.Simulate(Time.deltaTime);
            Physics2D.Simulate(Time.deltaTime);
            Message("Update");
            foreach (Coroutine c in coroutines.ToList()) if (!c.done && c.Ready(false)) c.Step();
            foreach (Invocation i in invokes.OrderBy(i => i.due).ToList())
            {
                if (i.due > Time.time + 1e-5f || !invokes.Contains(i)) continue;
                if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
                if (!i.owner) { invokes.Remove(i); continue; }
                MethodInfo m = FindMethod(i.owner.GetType(), i.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                else Send(i.owner, i.method);
            }
            Message("LateUpdate");
            foreach (Coroutine c in coroutines.ToList()) if (!c.done && c.Ready(true)) c.Step();
            foreach (Action a in endOfFrame.ToList()) a();
            coroutines.RemoveAll(c => c.done);
            foreach (var d in delayedDestroy.Where(d => d.Item1 <= Time.time + 1e-5f).ToList()) { delayedDestroy.Remove(d); Object.Destroy(d.Item2); }
            foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
        }

        static void Message(string name)
        {
            foreach (Behaviour b in behaviours.ToList()) if (b.started && Live(b)) Send(b, name);
        }

        /// <summary>Destroys every object that DontDestroyOnLoad does not keep (a scene change).</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject g in roots.ToList()) if (!g.keepOnLoad) DestroyNow(g);
            invokes.RemoveAll(i => !i.owner);
            coroutines.RemoveAll(c => !c.owner);
        }
    }

    static class Cloner
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static GameObject Clone(GameObject source, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            if (copy.activeInHierarchy) Engine.HierarchyActiveChanged(copy.transform, true);
            return copy;
        }

        static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, activeFlag = s.activeFlag };
            if (s.transform is RectTransform r) g.transform.BecomeRect().sizeDelta = r.sizeDelta;
            g.transform.CopyFrom(s.transform);
            map[s] = g;
            map[s.transform] = g.transform;
            foreach (Component c in s.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                g.AttachCopy(n);
                map[c] = n;
            }
            foreach (Transform child in s.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.SetParent(g.transform, false);
                cc.transform.CopyFrom(child);
            }
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All))
                {
                    bool own = t.Assembly == engine;
                    if (f.IsInitOnly && !own || f.IsNotSerialized) continue;
                    if (!own && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!own && !Serializable(f.FieldType)) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, Copy(f.GetValue(from), map, f.GetValue(to)));
                }
        }

        static bool Serializable(Type t)
        {
            // Every value type passes here, while Unity serializes a custom struct only when it is
            // marked Serializable, so a clone here can carry struct fields that Unity would leave
            // at their defaults.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsSerializable && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object Copy(object v, Dictionary<Object, Object> map, object fresh)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, null), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) nl.Add(Copy(e, map, null));
                    return nl;
                // Unity does not serialize Dictionary fields, so a Unity clone would not carry
                // their entries; here a dictionary that gets this far becomes a new dictionary of
                // the same type holding the same keys and values, which are not copied any
                // further.
                case IDictionary d:
                    var nd = (IDictionary)Activator.CreateInstance(v.GetType());
                    foreach (DictionaryEntry e in d) nd[e.Key] = e.Value;
                    return nd;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            for (Type e = t; e != null; e = e.BaseType)
                if (e.IsGenericType && e.GetGenericTypeDefinition() == typeof(Events.UnityEvent<>) && fresh != null)
                {
                    // The scene's calls go with the copy, each to the copy of its target where that was copied.
                    FieldInfo f = e.GetField("persistentCalls", All);
                    var calls = (IList)f.GetValue(fresh);
                    foreach (Delegate d in (IList)f.GetValue(v))
                        calls.Add(d.Target is Object o && map.TryGetValue(o, out Object m) ? Delegate.CreateDelegate(d.GetType(), m, d.Method) : d);
                    return fresh;
                }
            if (t.Assembly == engine && !t.IsValueType && fresh != null) return fresh;
            if (!t.IsValueType && !t.IsSerializable) return v;
            object n = t.IsValueType ? v : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, n, map);
            return n;
        }
    }

    // ---- time, logging, application, screen ----
    public static class Time
    {
        public const float FrameLength = 1f / 60f;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime => FrameLength;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Fixed at 1/60 s and read-only here, while Unity's fixedDeltaTime can be set and defaults
        /// to 0.02 s.
        /// </summary>
        public static float fixedDeltaTime => FrameLength;
        public static int frameCount { get; private set; }
        internal static float levelLoadTime;
        public static float timeSinceLevelLoad => time - levelLoadTime;
        internal static void Advance()
        {
            frameCount++;
            deltaTime = FrameLength * timeScale;
            time += deltaTime;
            unscaledTime += FrameLength;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                // Unity returns a platform-specific user data folder; this stub uses the
                // GAME_DATA_DIR environment variable. When that variable is unset or empty, it
                // uses a folder named save under the current working directory. Any trailing slash
                // is removed from the result.
                return System.IO.Path.GetFullPath(string.IsNullOrEmpty(dir) ? "save" : dir).TrimEnd('/');
            }
        }
        /// <summary>Stand-in only: set by Quit; the host ends the player when it is set.</summary>
        public static bool quitRequested { get; private set; }
        public static void Quit() { quitRequested = true; }
        /// <summary>
        /// Prints the address instead of opening it in a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    /// <summary>The device's vibration is not rebuilt: each request is printed.</summary>
    public static class Handheld
    {
        public static void Vibrate() { Console.WriteLine("Handheld.Vibrate"); }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        /// <summary>
        /// Fixed values of 1080 by 1920 that callers may overwrite, whereas Unity's Screen.width
        /// and height are read-only and report the real window or display size.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    // ---- attributes ----
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
}
