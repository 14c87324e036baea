// Stand-in for the Unity engine's player loop (Unity can't be had here). The host calls Engine.Frame / Engine.Run to
// advance a simulated clock: Start once before a behaviour's first Update, then Update, coroutines, Invoke and tweens.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float resumeAt;
        internal Coroutine waitFor;
        internal int steppedFrame = -1;
        internal bool done;
    }

    /// <summary>The host's side of the stand-in: runs frames and quits the application.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        /// <summary>Exceptions that scripts threw inside engine calls; each is also logged, as the engine does.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static void Frame(float deltaTime = FrameTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            var live = Lifecycle.Behaviours().ToList();
            foreach (var b in live.Where(b => !b.started && Lifecycle.Running(b)))
            {
                b.started = true;
                Lifecycle.Call(b, "Start");
            }
            // Start and Update are the only per-frame calls here: this stub never calls
            // FixedUpdate or LateUpdate, which Unity also calls.
            foreach (var b in live.Where(b => b.started && Lifecycle.Running(b))) Lifecycle.Call(b, "Update");
            Lifecycle.StepCoroutines();
            foreach (var invoke in Lifecycle.invokes.Where(i => i.at <= Time.time).ToList())
            {
                Lifecycle.invokes.Remove(invoke);
                if (invoke.owner != null) Lifecycle.Call(invoke.owner, invoke.method);
            }
            DG.Tweening.DOTween.Step(Time.deltaTime);
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += FrameTime) Frame();
        }

        public static void Pause(bool paused) => Lifecycle.CallAll("OnApplicationPause", paused);

        public static void Quit()
        {
            Lifecycle.CallAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }

    static class Lifecycle
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<Behaviour> Behaviours() => objects.ToList().SelectMany(o => o.components.OfType<Behaviour>());
        internal static bool Running(Behaviour b) => !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy;

        internal static void CallAll(string method, params object[] args)
        {
            foreach (var b in Behaviours().Where(b => !b.destroyed && b.awoken).ToList()) Call(b, method, args);
        }

        internal static void Call(object target, string name, params object[] args)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[(type, name)] = method;
            }
            if (method == null) return;
            try
            {
                if (method.Invoke(target, args) is IEnumerator routine && target is MonoBehaviour owner) StartCoroutine(owner, routine);
            }
            catch (TargetInvocationException e)
            {
                Engine.Exceptions.Add(e.InnerException);
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Awake the first time, then OnEnable, as the engine does for an active object.</summary>
        internal static void Enable(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject root, bool active)
        {
            var list = new List<Behaviour>();
            void Collect(GameObject go)
            {
                list.AddRange(go.components.OfType<Behaviour>());
                foreach (var child in go.transform.children.ToList())
                    if (child.gameObject.activeSelf) Collect(child.gameObject);
            }
            Collect(root);
            foreach (var b in list)
            {
                if (b.destroyed || b.gameObject.activeInHierarchy != active) continue;
                if (active) Enable(b);
                else
                {
                    if (b.enabled && b.awoken) Call(b, "OnDisable");
                    if (b is MonoBehaviour m) StopCoroutines(m);
                }
            }
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b && b.awoken)
            {
                if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            if (c is MonoBehaviour m) StopCoroutines(m);
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        internal static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var child in go.transform.children.ToList()) DestroyObject(child.gameObject);
            foreach (var c in go.components.ToList().Where(c => !(c is Transform))) DestroyComponent(c);
            go.transform.parent?.children.Remove(go.transform);
            go.transform.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co == null) return;
            co.done = true;
            coroutines.Remove(co);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.Where(c => c.owner == (object)owner).ToList()) StopCoroutine(co);
        }

        internal static void StepCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || co.steppedFrame == Time.frameCount || co.resumeAt > Time.time + 1e-4f) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy) StopCoroutine(co);
                else Step(co);
            }
        }

        static void Step(Coroutine co)
        {
            co.steppedFrame = Time.frameCount;
            co.waitFor = null;
            while (!co.done)
            {
                if (co.stack.Count == 0)
                {
                    StopCoroutine(co);
                    return;
                }
                bool moved;
                try { moved = co.stack.Peek().MoveNext(); }
                catch (Exception e)
                {
                    Engine.Exceptions.Add(e);
                    Debug.LogException(e);
                    StopCoroutine(co);
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                switch (co.stack.Peek().Current)
                {
                    case WaitForSeconds wait: co.resumeAt = Time.time + wait.seconds; return;
                    case Coroutine other: co.waitFor = other; return;
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    default: co.resumeAt = 0; return;
                }
            }
        }
    }

    /// <summary>Instantiate: copies an object with its children and components, and points every field of the copy
    /// that referred into the original at the copy's own part.</summary>
    static class Cloner
    {
        internal static T Clone<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            // Only a GameObject or a component can be copied here; Unity's Instantiate also copies
            // other objects, such as materials and ScriptableObjects.
            GameObject source = original as GameObject ?? (original as Component)?.gameObject
                ?? throw new NotSupportedException("Instantiate takes a GameObject or a component here");
            var copy = Copy(source, map, pairs);
            copy.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            if (copy.activeInHierarchy) Lifecycle.ActiveChanged(copy, true);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name) { selfActive = source.selfActive };
            map[source] = copy;
            map[source.transform] = copy.transform;
            var rect = (RectTransform)copy.transform;
            rect.localPosition = source.transform.localPosition;
            rect.localScale = source.transform.localScale;
            rect.localEulerAngles = source.transform.localEulerAngles;
            rect.sizeDelta = ((RectTransform)source.transform).sizeDelta;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(cc);
                map[c] = cc;
                pairs.Add((c, cc));
            }
            foreach (var child in source.transform.children)
                Copy(child.gameObject, map, pairs).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Events.UnityEventBase e: return Activator.CreateInstance(e.GetType());
                case Array array:
                    var copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(Remap(item, map));
                    return newList;
                // Other values, such as instances of [Serializable] classes and the items of a
                // copied list, are shared with the original here, while Unity's Instantiate gives
                // the copy its own deep copies of serialized class values.
                default: return value;
            }
        }
    }
}
