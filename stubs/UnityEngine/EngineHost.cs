// Stand-in for the Unity engine (UnityEngine): the player loop and its host API (frames, scene loads, keys, reset for tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        private sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string methodName;
            public double due;
            public int frame;
            public bool removed;
        }

        private sealed class DestroyEntry
        {
            public Object target;
            public double due;
        }

        private const double Epsilon = 1e-6;

        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        private static readonly List<DestroyEntry> s_destroyQueue = new List<DestroyEntry>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_magicCache = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<(Type, string), List<MethodInfo>> s_namedCache = new Dictionary<(Type, string), List<MethodInfo>>();

        private static string s_pendingScene;
        private static AsyncOperation s_pendingOperation;
        private static bool s_inFrame;
        private static bool s_inEndOfFrame;

        public static event Action<string> SceneLoaded;

        public static string ResourcesRoot
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static bool EchoLogToConsole { get; set; } = true;

        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Each call is one frame. FixedUpdate runs exactly once here, while Unity runs it zero or
        /// more times to keep its fixed timestep. LateUpdate and OnGUI are never called by this
        /// loop, unlike in Unity.
        /// </summary>
        public static void Frame()
        {
            s_inFrame = true;
            try
            {
                Input.BeginFrame();
                ProcessSceneLoad();
                RunStarts();
                RunPhase("FixedUpdate");
                RunStarts();
                RunPhase("Update");
                ProcessInvokes();
                StepCoroutines(false);
                s_inEndOfFrame = true;
                StepCoroutines(true);
                s_inEndOfFrame = false;
                ProcessDestroyQueue();
                Time.Advance();
                Input.EndFrame();
            }
            finally
            {
                s_inFrame = false;
                s_inEndOfFrame = false;
            }
        }

        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        /// <summary>
        /// Not part of Unity: it tears down the scene between tests. It calls OnDisable and
        /// OnDestroy through the root trees, then empties the object, behaviour, coroutine, invoke
        /// and destroy lists and resets Time, Input and the PlayerPrefs and Resources caches.
        /// </summary>
        public static void Reset()
        {
            for (int pass = 0; pass < 10 && s_objects.Count > 0; ++pass)
            {
                foreach (GameObject go in s_objects.ToArray())
                {
                    if (!go.m_destroyed && go.m_transform.m_parent == null)
                    {
                        DestroyGameObject(go);
                    }
                }
            }
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
            }
            s_objects.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroyQueue.Clear();
            s_pendingScene = null;
            s_pendingOperation = null;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            SceneManager.s_activeSceneName = "";
            PlayerPrefs.DropCache();
            Resources.ClearCache();
        }

        internal static IEnumerable<GameObject> SceneObjects
        {
            get { return s_objects.ToArray(); }
        }

        internal static void RegisterGameObject(GameObject go)
        {
            s_objects.Add(go);
        }

        internal static void RegisterBehaviour(MonoBehaviour mb)
        {
            s_behaviours.Add(mb);
        }

        internal static void RequestSceneLoad(string sceneName, AsyncOperation operation)
        {
            s_pendingScene = sceneName;
            s_pendingOperation = operation;
        }

        private static void ProcessSceneLoad()
        {
            if (s_pendingScene == null)
            {
                return;
            }
            AsyncOperation operation = s_pendingOperation;
            string sceneName = s_pendingScene;
            s_pendingScene = null;
            s_pendingOperation = null;
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_dontDestroyOnLoad)
                {
                    DestroyGameObject(go);
                }
            }
            SceneManager.s_activeSceneName = sceneName;
            Action<string> handler = SceneLoaded;
            if (handler != null)
            {
                try
                {
                    handler(sceneName);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            if (operation != null)
            {
                operation.Complete();
            }
        }

        internal static MethodInfo FindMagic(Type type, string methodName)
        {
            (Type, string) key = (type, methodName);
            if (s_magicCache.TryGetValue(key, out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null)
                {
                    break;
                }
            }
            s_magicCache[key] = found;
            return found;
        }

        private static void Invoke(MonoBehaviour mb, MethodInfo method, object[] args)
        {
            try
            {
                object result = method.Invoke(mb, args);
                if (result is IEnumerator routine && Object.IsAlive(mb))
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void CallMagic(MonoBehaviour mb, string methodName)
        {
            MethodInfo method = FindMagic(mb.GetType(), methodName);
            if (method != null)
            {
                Invoke(mb, method, null);
            }
        }

        private static bool Runnable(MonoBehaviour mb)
        {
            return !mb.m_destroyed && mb.m_enabled && mb.m_awoken && mb.m_gameObject != null && !mb.m_gameObject.m_destroyed && mb.m_gameObject.activeInHierarchy;
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (!mb.m_started && Runnable(mb))
                {
                    mb.m_started = true;
                    CallMagic(mb, "Start");
                }
            }
        }

        private static void RunPhase(string methodName)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (!Runnable(mb) || !mb.m_started)
                {
                    continue;
                }
                MethodInfo method = FindMagic(mb.GetType(), methodName);
                if (method != null)
                {
                    Invoke(mb, method, null);
                }
            }
            s_behaviours.RemoveAll(b => b.m_destroyed);
        }

        internal static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                CallMagic(mb, "Awake");
            }
            if (!mb.m_destroyed && mb.m_enabled && mb.m_gameObject != null && mb.m_gameObject.activeInHierarchy)
            {
                CallMagic(mb, "OnEnable");
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> list, bool activeOnly)
        {
            list.Add(go);
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                if (!activeOnly || child.m_gameObject.m_activeSelf)
                {
                    CollectTree(child.m_gameObject, list, activeOnly);
                }
            }
        }

        internal static void ActivateTree(GameObject root)
        {
            if (!root.activeInHierarchy)
            {
                return;
            }
            List<GameObject> list = new List<GameObject>();
            CollectTree(root, list, true);
            foreach (GameObject go in list)
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.m_destroyed && go.activeInHierarchy)
                    {
                        AwakeAndEnable(mb);
                    }
                }
            }
        }

        internal static void ChangeActive(GameObject go, bool value)
        {
            bool wasActive = go.activeInHierarchy;
            go.m_activeSelf = value;
            if (wasActive != go.activeInHierarchy)
            {
                HierarchyActiveChanged(go, wasActive);
            }
        }

        internal static void HierarchyActiveChanged(GameObject go, bool wasActive)
        {
            if (!go.m_isScene)
            {
                return;
            }
            if (!wasActive)
            {
                ActivateTree(go);
                return;
            }
            List<GameObject> list = new List<GameObject>();
            CollectTree(go, list, true);
            foreach (GameObject d in list)
            {
                foreach (Component c in d.m_components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.m_destroyed)
                    {
                        if (mb.m_awoken && mb.m_enabled)
                        {
                            CallMagic(mb, "OnDisable");
                        }
                        StopCoroutines(mb, co => true);
                    }
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            GameObject go = mb.m_gameObject;
            if (go == null || !go.m_isScene || mb.m_destroyed || !go.activeInHierarchy)
            {
                return;
            }
            if (mb.m_enabled)
            {
                AwakeAndEnable(mb);
            }
            else if (mb.m_awoken)
            {
                CallMagic(mb, "OnDisable");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            GameObject go = owner.m_gameObject;
            if (owner.m_destroyed || go == null || go.m_destroyed || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_owner = owner;
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_done)
                {
                    return;
                }
                if (!moved)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    co.m_stack.Push(nested);
                    continue;
                }
                SetWait(co, yielded);
                return;
            }
        }

        private static void SetWait(Coroutine co, object yielded)
        {
            co.m_wait = yielded;
            if (yielded is WaitForEndOfFrame)
            {
                co.m_waitFrame = s_inFrame && !s_inEndOfFrame ? Time.s_frameCount : NextFrame();
                return;
            }
            co.m_waitFrame = NextFrame();
            if (yielded is WaitForSeconds wait)
            {
                co.m_waitUntil = Time.s_time + wait.m_seconds;
            }
        }

        private static int NextFrame()
        {
            return s_inFrame ? Time.s_frameCount + 1 : Time.s_frameCount;
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            object wait = co.m_wait;
            if (wait is WaitForEndOfFrame)
            {
                return endOfFrame && Time.s_frameCount >= co.m_waitFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return Time.s_frameCount >= co.m_waitFrame && Time.s_time + Epsilon >= co.m_waitUntil;
            }
            if (wait is Coroutine other)
            {
                return other.m_done || !Object.IsAlive(other.m_owner);
            }
            if (wait is AsyncOperation operation)
            {
                return operation.isDone;
            }
            return Time.s_frameCount >= co.m_waitFrame;
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done)
                {
                    continue;
                }
                MonoBehaviour owner = co.m_owner;
                if (owner.m_destroyed || owner.m_gameObject == null || owner.m_gameObject.m_destroyed || !owner.m_gameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                if (Ready(co, endOfFrame))
                {
                    Step(co);
                }
            }
        }

        private static void Finish(Coroutine co)
        {
            co.m_done = true;
            co.m_stack.Clear();
            s_coroutines.Remove(co);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (ReferenceEquals(co.m_owner, owner) && match(co))
                {
                    Finish(co);
                }
            }
        }

        private static List<MethodInfo> NamedMethods(Type type, string methodName)
        {
            if (s_namedCache.TryGetValue((type, methodName), out List<MethodInfo> cached))
            {
                return cached;
            }
            List<MethodInfo> found = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == methodName && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
                    {
                        found.Add(m);
                    }
                }
            }
            s_namedCache[(type, methodName)] = found;
            return found;
        }

        private static MethodInfo FindMethod(Type type, string methodName, bool withArgument, object argument)
        {
            MethodInfo noArgs = null;
            Type declaring = null;
            foreach (MethodInfo m in NamedMethods(type, methodName))
            {
                if (noArgs != null && m.DeclaringType != declaring)
                {
                    break;
                }
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0 && noArgs == null)
                {
                    noArgs = m;
                    declaring = m.DeclaringType;
                }
                else if (ps.Length == 1 && withArgument && (argument == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(argument)))
                {
                    return m;
                }
            }
            return noArgs;
        }

        internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string methodName, object value)
        {
            MethodInfo method = FindMethod(mb.GetType(), methodName, value != null, value);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
            try
            {
                return (IEnumerator)method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
        {
            InvokeEntry entry = new InvokeEntry();
            entry.owner = owner;
            entry.methodName = methodName;
            entry.due = Time.s_time + time;
            entry.frame = NextFrame();
            s_invokes.Add(entry);
        }

        internal static void CancelInvoke(MonoBehaviour owner)
        {
            foreach (InvokeEntry e in s_invokes)
            {
                if (ReferenceEquals(e.owner, owner))
                {
                    e.removed = true;
                }
            }
            s_invokes.RemoveAll(e => e.removed);
        }

        private static void ProcessInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.removed)
                {
                    continue;
                }
                if (e.owner.m_destroyed)
                {
                    e.removed = true;
                    continue;
                }
                if (Time.s_frameCount < e.frame || Time.s_time + Epsilon < e.due)
                {
                    continue;
                }
                e.removed = true;
                MethodInfo method = FindMethod(e.owner.GetType(), e.methodName, false, null);
                if (method == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.methodName + " couldn't be called.");
                    continue;
                }
                Invoke(e.owner, method, null);
            }
            s_invokes.RemoveAll(e => e.removed);
        }

        private static bool Deliver(GameObject go, string methodName, object value, bool hasValue)
        {
            bool received = false;
            foreach (Component c in go.m_components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_destroyed)
                {
                    continue;
                }
                MethodInfo method = FindMethod(mb.GetType(), methodName, hasValue, value);
                if (method == null)
                {
                    continue;
                }
                received = true;
                ParameterInfo[] ps = method.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    args = new object[] { hasValue ? value : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
                }
                Invoke(mb, method, args);
            }
            return received;
        }

        internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
        {
            if (go.m_destroyed || !go.activeInHierarchy)
            {
                return;
            }
            if (!Deliver(go, methodName, value, hasValue) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal static void QueueDestroy(Object target, float delay)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component c)
            {
                go = c.m_gameObject;
            }
            if (go != null && !go.m_isScene)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            DestroyEntry entry = new DestroyEntry();
            entry.target = target;
            entry.due = Time.s_time + Math.Max(0f, delay);
            s_destroyQueue.Add(entry);
        }

        private static void ProcessDestroyQueue()
        {
            for (int pass = 0; pass < 100; ++pass)
            {
                List<DestroyEntry> due = s_destroyQueue.FindAll(e => Time.s_time + Epsilon >= e.due);
                if (due.Count == 0)
                {
                    return;
                }
                s_destroyQueue.RemoveAll(e => due.Contains(e));
                foreach (DestroyEntry e in due)
                {
                    DestroyNow(e.target);
                }
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (target.m_destroyed)
            {
                return;
            }
            if (target is GameObject go)
            {
                DestroyGameObject(go);
                return;
            }
            if (target is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            if (target is Component component)
            {
                GameObject owner = component.m_gameObject;
                if (component is MonoBehaviour mb && owner != null && owner.m_isScene && mb.m_awoken)
                {
                    if (mb.m_enabled && owner.activeInHierarchy)
                    {
                        CallMagic(mb, "OnDisable");
                    }
                    CallMagic(mb, "OnDestroy");
                }
                component.m_destroyed = true;
                if (owner != null)
                {
                    owner.m_components.Remove(component);
                }
                if (component is MonoBehaviour stopped)
                {
                    StopCoroutines(stopped, co => true);
                    CancelInvoke(stopped);
                }
                return;
            }
            target.m_destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.m_destroying)
            {
                return;
            }
            List<GameObject> list = new List<GameObject>();
            CollectTree(go, list, false);
            foreach (GameObject d in list)
            {
                d.m_destroying = true;
            }
            if (go.m_isScene)
            {
                foreach (GameObject d in list)
                {
                    if (!d.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (Component c in d.m_components.ToArray())
                    {
                        if (c is MonoBehaviour mb && !mb.m_destroyed && mb.m_awoken && mb.m_enabled)
                        {
                            CallMagic(mb, "OnDisable");
                        }
                    }
                }
                foreach (GameObject d in list)
                {
                    foreach (Component c in d.m_components.ToArray())
                    {
                        if (c is MonoBehaviour mb && !mb.m_destroyed && mb.m_awoken)
                        {
                            CallMagic(mb, "OnDestroy");
                        }
                    }
                }
            }
            Transform parent = go.m_transform.m_parent;
            if (parent != null)
            {
                parent.m_children.Remove(go.m_transform);
            }
            foreach (GameObject d in list)
            {
                d.m_destroyed = true;
                foreach (Component c in d.m_components)
                {
                    c.m_destroyed = true;
                }
                s_objects.Remove(d);
            }
            if (go.m_isScene)
            {
                s_coroutines.RemoveAll(co =>
                {
                    if (co.m_owner.m_destroyed)
                    {
                        co.m_done = true;
                        return true;
                    }
                    return false;
                });
                s_invokes.RemoveAll(e => e.owner.m_destroyed);
            }
        }
    }
}
