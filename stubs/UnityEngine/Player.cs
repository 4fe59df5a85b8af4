// Stand-in for the Unity engine (see README): the player loop that a host program drives. It keeps the
// scene, calls the scripts' message methods by reflection (Awake, Start, Update, coroutines,
// LateUpdate, OnGUI, OnApplicationQuit) on active, enabled components only, with a fixed time step so
// that runs repeat exactly, and holds the device settings and input the host feeds in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Player
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object waitingFor;
            public double resumeAt;
            public int steppedFrame;
            public bool done;
        }

        /// <summary>
        /// Every frame advances time by exactly this step, whatever the real time, while Unity's
        /// Time.deltaTime follows the measured duration of the previous frame.
        /// </summary>
        public const float DeltaTime = 1f / 30f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        internal static readonly List<WWW> requests = new List<WWW>();
        static AsyncOperation loading;
        static string loadingScene;
        static int loadingFrames;

        internal static bool Building;
        internal static double time;
        internal static int frame;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        internal static bool mouseDown, nextMouseDown;
        internal static Vector3 mousePosition;
        internal static readonly List<Touch> touches = new List<Touch>(), nextTouches = new List<Touch>();

        // Device settings the host sets.
        public static int ScreenWidth = 1024, ScreenHeight = 768;
        public static string DeviceId = "3f2c9a1e-5b7d-4e21-9c3a-7d8e6f1a2b4c";
        public static string DataPath = System.IO.Path.GetTempPath();
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
        public static bool LocationEnabled = true;
        public static float Latitude, Longitude;
        public static string[] CameraDevices = new string[0];
        public static Action<string> LogSink = line => Console.Error.WriteLine(line);
        public static Action<string> OutputSink = line => Console.WriteLine(line);

        // What the app did that a person would see or hear outside the screen.
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static readonly List<KeyValuePair<Rect, Texture>> Drawn = new List<KeyValuePair<Rect, Texture>>();

        public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(o => o.InScene).ToArray(); } }
        public static bool Busy { get { return requests.Count > 0 || loading != null; } }

        public static void Reset()
        {
            ClearScene();
            requests.Clear();
            keysDown.Clear(); nextKeys.Clear(); touches.Clear(); nextTouches.Clear();
            Exceptions.Clear();
            mouseDown = nextMouseDown = false;
            loading = null; time = 0; frame = 0;
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        // Replaces the whole scene (its assets too) by the one the named builder makes.
        public static void LoadScene(string name)
        {
            ClearScene();
            Building = true;
            try { scenes[name](); }
            finally { Building = false; }
            foreach (GameObject go in objects.ToArray()) AwakeTree(go);
        }

        static void ClearScene()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); routines.Clear(); destroyQueue.Clear(); Drawn.Clear();
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            loading = new AsyncOperation();
            loadingScene = name;
            loadingFrames = 0;
            return loading;
        }

        // An object made as an asset (a prefab) takes no part in the loop until Instantiate copies it.
        public static GameObject NewPrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isAsset = true;
            return go;
        }

        public static GameObject Find(string name)
        {
            // When no active object has the name, an inactive one in the scene is returned, unlike
            // Unity's GameObject.Find, which returns only active objects and gives null otherwise.
            return SceneObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? SceneObjects.FirstOrDefault(o => o.name == name);
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        // Input for the next frame.
        public static void PressKey(KeyCode key) { nextKeys.Add(key); }
        public static void Tap(Vector3 screenPosition) { mousePosition = screenPosition; nextMouseDown = true; }
        public static void Touch(Vector2 screenPosition, Vector2 deltaPosition)
        {
            nextTouches.Add(new Touch { position = screenPosition, deltaPosition = deltaPosition });
        }

        public static void SendPointer(GameObject target, EventTriggerType type)
        {
            var data = new PointerEventData();
            foreach (Component c in target.components.ToArray())
            {
                if (type == EventTriggerType.PointerEnter && c is IPointerEnterHandler) ((IPointerEnterHandler)c).OnPointerEnter(data);
                if (type == EventTriggerType.PointerDown && c is IPointerDownHandler) ((IPointerDownHandler)c).OnPointerDown(data);
                if (type == EventTriggerType.PointerUp && c is IPointerUpHandler) ((IPointerUpHandler)c).OnPointerUp(data);
                if (type == EventTriggerType.PointerExit && c is IPointerExitHandler) ((IPointerExitHandler)c).OnPointerExit(data);
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / DeltaTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        // Runs frames until no request or scene load has been pending for the quiet time.
        public static void Settle(float quiet = 0.5f, float limit = 120f)
        {
            double quietSince = time, end = time + limit;
            while (time < end)
            {
                Frame();
                if (Busy) quietSince = time;
                else if (time - quietSince >= quiet - 1e-6) return;
            }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour m in Live()) Invoke(m, "OnApplicationQuit", null, false);
            Settle(0);
        }

        public static void Frame()
        {
            frame++;
            time += DeltaTime;
            Swap();
            // An asynchronous load here always finishes on its fourth frame, and until then its
            // progress rises by 0.3 per frame up to 0.9; in Unity both the timing and the progress
            // follow the real loading work.
            if (loading != null && ++loadingFrames >= 4)
            {
                AsyncOperation op = loading;
                loading = null;
                LoadScene(loadingScene);
                op.Finish();
            }
            else if (loading != null) loading.progress = Math.Min(0.9f, loadingFrames * 0.3f);
            foreach (WWW w in requests.ToArray()) if (w.Tick()) requests.Remove(w);
            for (int round = 0; round < 10; round++)
            {
                var pending = Live().Where(m => !m.started && m.enabled).ToArray();
                if (pending.Length == 0) break;
                foreach (MonoBehaviour m in pending)
                    if (!m.started && m.isActiveAndEnabled && !m.destroyed)
                    {
                        m.started = true;
                        Invoke(m, "Start", null, false);
                    }
            }
            Call("Update");
            foreach (Routine r in routines.ToArray())
                if (!r.done && r.steppedFrame != frame && Ready(r)) Step(r);
            routines.RemoveAll(r => r.done);
            foreach (AudioSource source in SceneObjects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<AudioSource>()))
                if (source.enabled) source.Advance(DeltaTime);
            Call("LateUpdate");
            Drawn.Clear();
            // OnGUI runs once per frame here, with no event behind it, while Unity may call it
            // several times per frame, once for each GUI event such as layout and repaint.
            Call("OnGUI");
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
        }

        static void Swap()
        {
            keysDown.Clear(); keysDown.UnionWith(nextKeys); nextKeys.Clear();
            mouseDown = nextMouseDown; nextMouseDown = false;
            touches.Clear(); touches.AddRange(nextTouches); nextTouches.Clear();
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.InScene && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour && !c.destroyed && ((MonoBehaviour)c).awoken) yield return (MonoBehaviour)c;
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour m in Live().ToArray())
                if (m.started && m.isActiveAndEnabled && !m.destroyed) Invoke(m, message, null, false);
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.InScene || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !((MonoBehaviour)c).awoken && !c.destroyed)
                {
                    ((MonoBehaviour)c).awoken = true;
                    Invoke(c, "Awake", null, false);
                }
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        internal static bool Invoke(Component target, string methodName, object argument, bool withArgument)
        {
            Type type = target.GetType();
            string key = type.FullName + ":" + methodName + ":" + withArgument;
            MethodInfo method;
            if (!methodCache.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && (m.GetParameters().Length == 0 || (withArgument && m.GetParameters().Length == 1)));
                methodCache[key] = method;
            }
            if (method == null) return false;
            try
            {
                object[] args = method.GetParameters().Length == 0 ? null : new[] { argument };
                object result = method.Invoke(target, args);
                // Any message method that returns an IEnumerator is started as a coroutine, Update
                // and LateUpdate included, while Unity accepts a coroutine only for some messages,
                // such as Start, and reports an error for Update.
                if (result is IEnumerator) StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (ArgumentException e) { Report(e); }
            return true;
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            LogSink(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        static bool Ready(Routine r)
        {
            // A coroutine ends once its object is destroyed or deactivated.
            if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { r.done = true; return false; }
            if (r.waitingFor is WWW) return ((WWW)r.waitingFor).isDone;
            if (r.waitingFor is WaitForSeconds) return time >= r.resumeAt - 1e-6;
            if (r.waitingFor is AsyncOperation) return ((AsyncOperation)r.waitingFor).isDone;
            // Any other yielded value, null included, resumes on the next frame, so a yielded
            // IEnumerator is not run and waited for as a nested coroutine, as it is in Unity.
            return true;
        }

        static void Step(Routine r)
        {
            r.steppedFrame = frame;
            try
            {
                if (!r.body.MoveNext()) { r.done = true; return; }
                r.waitingFor = r.body.Current;
                if (r.waitingFor is WaitForSeconds) r.resumeAt = time + ((WaitForSeconds)r.waitingFor).seconds;
            }
            catch (Exception e) { r.done = true; Report(e); }
        }

        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.SetParent(null, false);
                MarkDestroyed(go);
            }
            else if (obj is Component)
            {
                Component c = (Component)obj;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
        }
    }
}
