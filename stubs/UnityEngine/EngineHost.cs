// Stand-in for the Unity player loop: the plain player that runs the game's scripts. The host
// registers scene builders by name and advances time with Step; messages go by name through
// reflection, as the engine sends them. Not the engine: no rendering, no editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly object NoArgument = new object();

        private class InvokeEntry
        {
            public MonoBehaviour Target;
            public string MethodName;
            public float Due;
        }

        private class PendingLoad
        {
            public string Name;
            public bool Additive;
            public AsyncOperation Operation;
        }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Component> pendingAwake = new List<Component>();
        private static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<PendingLoad> loads = new List<PendingLoad>();
        private static readonly List<string> sceneNames = new List<string>();
        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static int deferDepth;

        /// <summary>Seconds of real time one Step advances.</summary>
        public static float FixedStep = 0.02f;

        public static int FrameCount { get; private set; }

        /// <summary>The scenes loaded now, the first one loaded singly and the others additively.</summary>
        public static readonly List<string> LoadedScenes = new List<string>();

        /// <summary>What the stand-ins recorded (bridge calls, URLs, scores, quit), in order.</summary>
        public static readonly List<string> Records = new List<string>();

        /// <summary>Errors and exceptions logged, as the engine logs them and goes on.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>
        /// Android is a fixed default here, which the host may change. Unity reports the platform
        /// the player actually runs on.
        /// </summary>
        public static RuntimePlatform Platform = RuntimePlatform.Android;

        public static bool QuitRequested { get; internal set; }

        /// <summary>Every object of the loaded scenes and those kept across loads, in creation order.</summary>
        public static IEnumerable<GameObject> Objects
        {
            get { return objects.Where(gameObject => !gameObject.destroyed && !gameObject.transform.root.gameObject.isAsset).ToList(); }
        }

        /// <summary>Takes the object out of the scene as a prefab template: it never runs, and Instantiate copies it.</summary>
        public static void MakePrefab(GameObject gameObject)
        {
            gameObject.isAsset = true;
        }

        public static void RegisterScene(string name, Action build)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                sceneNames.Add(name);
            }
            sceneBuilders[name] = build;
        }

        public static void Record(string line)
        {
            Records.Add(line);
            Console.WriteLine("[" + line + "]");
        }

        /// <summary>Advances one frame of FixedStep seconds.</summary>
        public static void Step()
        {
            FrameCount++;
            Time.Advance(FixedStep);
            Input.BeginFrame();
            ProcessLoads();
            RunStarts();
            if (Time.deltaTime > 0f)
            {
                // FixedUpdate runs exactly once per Step here, with the frame's deltaTime, and
                // only while scaled time advances. Unity runs FixedUpdate at its own fixed rate,
                // which can mean zero or several calls in one frame.
                SendToBehaviours("FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            SendToBehaviours("Update");
            RunInvokes();
            RunCoroutines();
            SendToBehaviours("LateUpdate");
            ProcessDestroys();
            Input.EndFrame();
        }

        /// <summary>Advances the given seconds of real time in fixed steps.</summary>
        public static void Run(float seconds)
        {
            int steps = Math.Max(1, (int)Math.Round(seconds / FixedStep));
            for (int i = 0; i < steps && !QuitRequested; i++)
            {
                Step();
            }
        }

        public static void SetFocus(bool focus)
        {
            SendToAll("OnApplicationFocus", focus);
        }

        /// <summary>Ends the run as the player does at quit, then forgets every object and record.</summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in Objects.Where(gameObject => gameObject.transform.parent == null))
            {
                DestroyNow(gameObject);
            }
            objects.Clear();
            pendingAwake.Clear();
            pendingStart.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            coroutines.Clear();
            loads.Clear();
            LoadedScenes.Clear();
            Records.Clear();
            Errors.Clear();
            FrameCount = 0;
            deferDepth = 0;
            QuitRequested = false;
            Platform = RuntimePlatform.Android;
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            Serialization.Reset();
            PlayGameServices.Reset();
            GA_Queue.Items.Clear();
        }

        public static T Asset<T>(string name) where T : Object
        {
            return (T)Serialization.NamedAsset(typeof(T), name);
        }

        #region Objects and messages

        internal static void Register(GameObject gameObject)
        {
            objects.Add(gameObject);
        }

        internal static void BeginDefer()
        {
            deferDepth++;
        }

        // Objects made while deferred wake up together, after their fields are set.
        internal static void EndDefer()
        {
            if (--deferDepth > 0)
            {
                return;
            }
            List<Component> waking = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (Component component in waking)
            {
                if (!component.destroyed && component.owner.activeInHierarchy)
                {
                    Wake(component);
                }
            }
        }

        internal static void ComponentAdded(Component component)
        {
            if (deferDepth > 0)
            {
                pendingAwake.Add(component);
            }
            else if (component.owner.activeInHierarchy)
            {
                Wake(component);
            }
        }

        private static void Wake(Component component)
        {
            if (component.awoken)
            {
                return;
            }
            component.awoken = true;
            Send(component, "Awake");
            Enable(component);
        }

        private static void Enable(Component component)
        {
            var behaviour = component as Behaviour;
            if (behaviour != null && behaviour.enabled && !behaviour.destroyed && behaviour.owner.activeInHierarchy)
            {
                Send(behaviour, "OnEnable");
                ScheduleStart(behaviour);
            }
        }

        internal static void ScheduleStart(Behaviour behaviour)
        {
            if (!behaviour.started && !pendingStart.Contains(behaviour))
            {
                pendingStart.Add(behaviour);
            }
        }

        // Runs a change that may activate or deactivate part of a hierarchy, and sends the messages.
        internal static void ChangeActivation(GameObject gameObject, Action change)
        {
            var wasActive = new HashSet<GameObject>(gameObject.transform.SelfAndDescendants()
                .Select(transform => transform.gameObject).Where(child => child.activeInHierarchy));
            change();
            foreach (Transform transform in gameObject.transform.SelfAndDescendants())
            {
                GameObject child = transform.gameObject;
                bool active = child.activeInHierarchy;
                if (active && !wasActive.Contains(child))
                {
                    Activated(child);
                }
                else if (!active && wasActive.Contains(child))
                {
                    Deactivated(child);
                }
            }
        }

        private static void Activated(GameObject gameObject)
        {
            foreach (Component component in gameObject.components.ToList())
            {
                if (deferDepth > 0)
                {
                    pendingAwake.Add(component);
                }
                else if (!gameObject.activeInHierarchy)
                {
                    return;
                }
                else if (!component.awoken)
                {
                    Wake(component);
                }
                else
                {
                    Enable(component);
                }
            }
        }

        private static void Deactivated(GameObject gameObject)
        {
            foreach (Component component in gameObject.components.ToList())
            {
                var behaviour = component as Behaviour;
                if (behaviour != null && behaviour.awoken && behaviour.enabled)
                {
                    Send(behaviour, "OnDisable");
                }
                if (component is MonoBehaviour)
                {
                    StopCoroutines((MonoBehaviour)component, null);
                }
            }
        }

        internal static bool Send(Component component, string methodName)
        {
            return Call(component, methodName, NoArgument, false) != NoArgument;
        }

        /// <summary>
        /// Calls the named method (any visibility, with one argument or none) and returns its result,
        /// or NoArgument when the component has no such method. Exceptions are logged, as the engine does.
        /// </summary>
        internal static object Call(Component component, string methodName, object value, bool logMissing)
        {
            MethodInfo method = FindMethod(component.GetType(), methodName, value);
            if (method == null)
            {
                if (logMissing)
                {
                    Debug.LogError(component.GetType().Name + " has no method " + methodName);
                }
                return NoArgument;
            }
            try
            {
                object[] arguments = method.GetParameters().Length == 0 ? null : new[] { value == NoArgument ? null : value };
                return method.Invoke(component, arguments);
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException);
                return null;
            }
        }

        private static MethodInfo FindMethod(Type type, string methodName, object value)
        {
            string key = type.FullName + "." + methodName + "/" + (value == NoArgument ? "-" : value == null ? "null" : value.GetType().FullName);
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type current = type; current != null && found == null; current = current.BaseType)
            {
                MethodInfo[] candidates = current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(method => method.Name == methodName && !method.IsGenericMethodDefinition).ToArray();
                if (value != NoArgument)
                {
                    found = candidates.FirstOrDefault(method => method.GetParameters().Length == 1 && Accepts(method.GetParameters()[0].ParameterType, value));
                }
                found = found ?? candidates.FirstOrDefault(method => method.GetParameters().Length == 0);
            }
            methods[key] = found;
            return found;
        }

        private static bool Accepts(Type parameterType, object value)
        {
            return value == null ? !parameterType.IsValueType : parameterType.IsInstanceOfType(value);
        }

        internal static bool SendMessage(GameObject gameObject, string methodName, object value)
        {
            if (!gameObject.activeInHierarchy)
            {
                return false;
            }
            bool received = false;
            foreach (Component component in gameObject.components.ToList())
            {
                if (!component.destroyed && component is MonoBehaviour)
                {
                    received |= Call(component, methodName, value, false) != NoArgument;
                }
            }
            return received;
        }

        internal static void SendMessageUpwards(GameObject gameObject, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            for (Transform current = gameObject.transform; current != null; current = current.parent)
            {
                received |= SendMessage(current.gameObject, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("Nothing on " + gameObject.name + " or its parents took the message " + methodName);
            }
        }

        private static void SendToAll(string methodName, object value)
        {
            foreach (GameObject gameObject in Objects)
            {
                SendMessage(gameObject, methodName, value);
            }
        }

        private static void SendToBehaviours(string methodName)
        {
            foreach (GameObject gameObject in Objects)
            {
                foreach (Component component in gameObject.components.ToList())
                {
                    var behaviour = component as Behaviour;
                    if (behaviour != null && behaviour.started && behaviour.isActiveAndEnabled)
                    {
                        Send(behaviour, methodName);
                    }
                }
            }
        }

        private static void RunStarts()
        {
            bool startedAny = true;
            while (startedAny)
            {
                startedAny = false;
                foreach (Behaviour behaviour in pendingStart.ToList())
                {
                    if (behaviour.destroyed || behaviour.started)
                    {
                        pendingStart.Remove(behaviour);
                    }
                    else if (behaviour.awoken && behaviour.isActiveAndEnabled)
                    {
                        pendingStart.Remove(behaviour);
                        behaviour.started = true;
                        Send(behaviour, "Start");
                        startedAny = true;
                    }
                }
            }
        }

        #endregion

        #region Destruction

        internal static void QueueDestroy(Object obj)
        {
            if (obj != null && !destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        private static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                List<Object> batch = destroyQueue.ToList();
                destroyQueue.Clear();
                batch.ForEach(DestroyNow);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            var gameObject = obj as GameObject;
            if (gameObject == null)
            {
                var component = obj as Component;
                // A Transform passed here is silently left alone. Unity refuses to destroy a
                // Transform component and logs an error saying to destroy the game object instead.
                if (component != null && !(component is Transform))
                {
                    DestroyComponents(new List<Component> { component });
                    component.owner.components.Remove(component);
                }
                else if (component == null)
                {
                    obj.destroyed = true;
                }
                return;
            }
            List<GameObject> hierarchy = gameObject.transform.SelfAndDescendants().Select(transform => transform.gameObject).ToList();
            DestroyComponents(hierarchy.SelectMany(child => child.components).ToList());
            foreach (GameObject child in hierarchy)
            {
                child.destroyed = true;
                objects.Remove(child);
            }
            Transform parent = gameObject.transform.parent;
            if (!ReferenceEquals(parent, null))
            {
                parent.children.Remove(gameObject.transform);
            }
        }

        private static void DestroyComponents(List<Component> components)
        {
            foreach (Component component in components)
            {
                var behaviour = component as Behaviour;
                if (behaviour != null && behaviour.awoken && behaviour.enabled && behaviour.owner.activeInHierarchy)
                {
                    Send(behaviour, "OnDisable");
                }
            }
            foreach (Component component in components.Where(component => component.awoken))
            {
                Send(component, "OnDestroy");
            }
            foreach (Component component in components)
            {
                component.destroyed = true;
            }
        }

        #endregion

        #region Invoke and coroutines

        internal static void AddInvoke(MonoBehaviour target, string methodName, float time)
        {
            invokes.Add(new InvokeEntry { Target = target, MethodName = methodName, Due = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour target, string methodName)
        {
            invokes.RemoveAll(entry => entry.Target == target && entry.MethodName == methodName);
        }

        internal static bool IsInvoking(MonoBehaviour target, string methodName)
        {
            return invokes.Any(entry => entry.Target == target && entry.MethodName == methodName);
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.OrderBy(entry => entry.Due).ToList())
            {
                if (entry.Target == null)
                {
                    invokes.Remove(entry);
                }
                else if (Time.time >= entry.Due - 1e-4f && invokes.Remove(entry))
                {
                    Call(entry.Target, entry.MethodName, NoArgument, true);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("No coroutine started: " + owner.name + " is not active");
                return null;
            }
            var coroutine = new Coroutine(owner, methodName, routine);
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine coroutine in coroutines.Where(coroutine => coroutine.owner == owner && (methodName == null || coroutine.methodName == methodName)).ToList())
            {
                coroutine.finished = true;
                coroutines.Remove(coroutine);
            }
        }

        // Runs the coroutine up to its next yield; an IEnumerator yielded runs nested.
        private static void Advance(Coroutine coroutine)
        {
            while (!coroutine.finished)
            {
                IEnumerator routine = coroutine.routines.Peek();
                bool more;
                try
                {
                    more = routine.MoveNext();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    coroutine.finished = true;
                    coroutines.Remove(coroutine);
                    return;
                }
                if (!more)
                {
                    coroutine.routines.Pop();
                    if (coroutine.routines.Count == 0)
                    {
                        coroutine.finished = true;
                        coroutines.Remove(coroutine);
                    }
                    continue;
                }
                object yielded = routine.Current;
                if (yielded is IEnumerator)
                {
                    coroutine.routines.Push((IEnumerator)yielded);
                    continue;
                }
                coroutine.waitingFor = yielded;
                coroutine.resumeFrame = FrameCount + 1;
                var wait = yielded as WaitForSeconds;
                coroutine.resumeTime = wait != null ? Time.time + wait.seconds : 0f;
                return;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.finished)
                {
                    continue;
                }
                if (coroutine.owner == null || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.finished = true;
                    coroutines.Remove(coroutine);
                    continue;
                }
                object waitingFor = coroutine.waitingFor;
                bool ready;
                if (waitingFor is WaitForSeconds)
                {
                    // A yield of WaitForFixedUpdate or WaitForEndOfFrame lands in the final branch
                    // and resumes on the next frame, after Update. Unity resumes these after the
                    // next FixedUpdate, or at the end of the current frame.
                    ready = Time.time >= coroutine.resumeTime - 1e-4f;
                }
                else if (waitingFor is Coroutine)
                {
                    ready = ((Coroutine)waitingFor).finished;
                }
                else if (waitingFor is AsyncOperation)
                {
                    ready = ((AsyncOperation)waitingFor).isDone;
                }
                else
                {
                    ready = FrameCount >= coroutine.resumeFrame;
                }
                if (ready)
                {
                    Advance(coroutine);
                }
            }
        }

        #endregion

        #region Scenes

        internal static AsyncOperation RequestLoad(string name, bool additive)
        {
            if (name == null || !sceneBuilders.ContainsKey(name))
            {
                Debug.LogError("No scene named '" + name + "' is registered with the host; nothing loaded");
                return null;
            }
            var load = new PendingLoad { Name = name, Additive = additive, Operation = new AsyncOperation() };
            loads.Add(load);
            return load.Operation;
        }

        // Loads requested during a frame happen at the start of the next one.
        private static void ProcessLoads()
        {
            List<PendingLoad> due = loads.ToList();
            loads.Clear();
            foreach (PendingLoad load in due)
            {
                if (!load.Additive)
                {
                    foreach (GameObject gameObject in Objects.Where(gameObject => gameObject.transform.parent == null && !gameObject.keptOnLoad))
                    {
                        DestroyNow(gameObject);
                    }
                    LoadedScenes.Clear();
                }
                LoadedScenes.Add(load.Name);
                BeginDefer();
                try
                {
                    sceneBuilders[load.Name]();
                }
                finally
                {
                    EndDefer();
                }
                // An async load finishes inside a single Step, at the start of the frame after the
                // request. The engine's async loads may take several frames to complete.
                load.Operation.isDone = true;
                if (!load.Additive)
                {
                    // The level index passed here is the scene's position in registration order
                    // with RegisterScene, which stands in for the engine's build-settings index.
                    SendToAll("OnLevelWasLoaded", sceneNames.IndexOf(load.Name));
                }
            }
        }

        #endregion
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public class Application
    {
        public static RuntimePlatform platform
        {
            get { return EngineHost.Platform; }
        }

        public static void LoadLevel(string name)
        {
            EngineHost.RequestLoad(name, false);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return EngineHost.RequestLoad(levelName, false);
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            return EngineHost.RequestLoad(levelName, true);
        }

        public static void OpenURL(string url)
        {
            EngineHost.Record("OpenURL " + url);
        }

        public static void Quit()
        {
            // No OnApplicationQuit message is sent here, although Unity sends it to every game
            // object before quitting. The flag only stops Run; a direct Step call still advances.
            EngineHost.Record("Application.Quit");
            EngineHost.QuitRequested = true;
        }
    }

    public class Time
    {
        private static float scale = 1f;

        public static float time { get; private set; }

        public static float deltaTime { get; private set; }

        // At 0, scaled time stops: deltaTime is 0 and Invoke, WaitForSeconds and physics wait.
        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }

        internal static void Advance(float realSeconds)
        {
            deltaTime = realSeconds * scale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            scale = 1f;
            time = 0f;
            deltaTime = 0f;
        }
    }

    public class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            EngineHost.Errors.Add(Convert.ToString(message));
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            LogError(exception);
        }
    }

    public class Screen
    {
        public static int width { get; private set; } = 480;

        public static int height { get; private set; } = 800;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size applies at once here, and the fullscreen argument is ignored. In Unity
            // the resolution switch happens only when the current frame finishes.
            Screen.width = width;
            Screen.height = height;
        }
    }

    public class QualitySettings : Object
    {
        private static int level;

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index)
        {
            level = index;
        }
    }

    public class Resources
    {
        // Prefab data is read from Resources/<path>.json beside the program, and cached.
        public static Object Load(string path)
        {
            return Serialization.LoadPrefab(path);
        }
    }
}
