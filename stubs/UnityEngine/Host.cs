// Stand-in of the Unity player loop (not Unity's code): what a host program calls to register
// scenes, load the first, run frames, tap the screen, press a key and find objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        internal class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        static readonly Dictionary<int, string> sceneNames = new Dictionary<int, string>();
        static readonly Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool sceneStarted, building;
        internal static double time;
        internal static int frame;
        internal static int activeScene = -1;
        internal static int sceneToLoad = -1;

        /// <summary>Forgets everything of an earlier run and takes the player's arguments.</summary>
        public static void Boot(string[] args)
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            sceneNames.Clear();
            sceneBuilders.Clear();
            sceneStarted = building = false;
            time = 0;
            frame = 0;
            activeScene = sceneToLoad = -1;
            Time.timeScale = 1;
            PlayerPrefs.Forget();
            Screen.width = 1080;
            Screen.height = 1920;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "-screen-width") Screen.width = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
                if (args[i] == "-screen-height") Screen.height = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
            }
        }

        public static void AddScene(int buildIndex, string name, Action build)
        {
            sceneNames[buildIndex] = name;
            sceneBuilders[buildIndex] = build;
        }

        public static void LoadFirstScene()
        {
            LoadNow(0);
        }

        internal static int SceneIndex(string name)
        {
            return sceneNames.First(s => s.Value == name).Key;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(go => !go.asset && !go.destroyed);
        }

        /// <summary>A scene object by name, shown or hidden.</summary>
        public static GameObject Find(string name)
        {
            return SceneObjects().FirstOrDefault(go => go.name == name);
        }

        public static T[] FindObjectsOfType<T>()
        {
            return SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();
        }

        /// <summary>The next frame sees a tap (mouse button 0 down) at this screen point.</summary>
        public static void Tap(Vector2 screenPoint)
        {
            Input.mousePosition = screenPoint;
            Input.mouseDown = true;
        }

        /// <summary>The next frame sees this key go down.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.keysDown.Add(key);
        }

        public static void Frame()
        {
            frame++;
            // Every frame lasts a fixed sixtieth of a second times timeScale, where Unity measures
            // the real time between frames.
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            // Scripts woken by a Start are started in the same pass, before any Update.
            List<Behaviour> starting;
            while ((starting = Behaviours().Where(b => b.live && b.enabled && !b.started).ToList()).Count > 0)
                foreach (Behaviour b in starting)
                {
                    b.started = true;
                    // A Start that returns IEnumerator has its result dropped by Call, so its body
                    // never runs. Unity runs such a Start as a coroutine.
                    if (!b.Dead) Call(b, "Start");
                }
            // Only Start and Update are sent in a frame. Unity also sends FixedUpdate and
            // LateUpdate, which no script gets here.
            foreach (Behaviour b in Behaviours().ToList())
                if (b.live && b.enabled && b.started && !b.Dead) Call(b, "Update");
            foreach (Pending p in invokes.ToList())
                if (p.due <= time + 1e-6)
                {
                    invokes.Remove(p);
                    if (!p.owner.Dead) Call(p.owner, p.method);
                }
            foreach (Coroutine c in coroutines.ToList())
                if (!(c.wait is WaitForEndOfFrame) && frame >= c.resumeFrame && time + 1e-6 >= c.resumeAt) Step(c);
            foreach (Coroutine c in coroutines.ToList())
                if (c.wait is WaitForEndOfFrame && frame >= c.resumeFrame) Step(c);
            foreach (GameObject go in destroyQueue.ToList()) DestroyNow(go);
            destroyQueue.Clear();
            Input.mouseDown = false;
            Input.keysDown.Clear();
            if (sceneToLoad >= 0)
            {
                int index = sceneToLoad;
                sceneToLoad = -1;
                LoadNow(index);
            }
        }

        static IEnumerable<Behaviour> Behaviours()
        {
            return SceneObjects().SelectMany(go => go.components.OfType<Behaviour>());
        }

        static void LoadNow(int index)
        {
            foreach (GameObject go in SceneObjects().Where(go => !go.transform.Root.gameObject.persistent).ToList())
                DestroyNow(go);
            sceneStarted = building = true;
            activeScene = index;
            int first = objects.Count;
            try
            {
                sceneBuilders[index]();
            }
            finally
            {
                building = false;
            }
            List<GameObject> built = objects.Skip(first).ToList();
            foreach (GameObject go in built) Cloner.FillDefaults(go);
            foreach (GameObject go in built) Enable(go);
        }

        /// <summary>
        /// Neither OnDisable nor OnDestroy is sent to the scripts of a destroyed object, though
        /// Unity sends both.
        /// </summary>
        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            go.destroyed = true;
            go.transform.SetParent(null, false);
            objects.Remove(go);
            coroutines.RemoveAll(c => ReferenceEquals(c.owner.gameObject, go));
        }

        /// <summary>Wakes and enables the scripts of an active object and its children.</summary>
        internal static void Enable(GameObject go)
        {
            if (go.asset || building || go.destroyed) return;
            foreach (GameObject each in go.GetComponentsInChildren<Transform>().Select(t => t.gameObject).ToList())
            {
                if (!each.activeInHierarchy) continue;
                foreach (Behaviour b in each.components.OfType<Behaviour>().ToList())
                {
                    if (b.live) continue;
                    b.live = true;
                    if (!b.awake)
                    {
                        b.awake = true;
                        Call(b, "Awake");
                    }
                    Call(b, "OnEnable");
                }
            }
        }

        internal static void ActiveChanged(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                Enable(go);
                return;
            }
            foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>())
            {
                // The script stops without an OnDisable call, where Unity sends OnDisable when an
                // object is deactivated.
                b.live = false;
                coroutines.RemoveAll(c => c.owner == b);
            }
        }

        /// <summary>Calls a method of a script by name, as Unity calls its messages; null where it has none.</summary>
        internal static object Call(object target, string name)
        {
            Type type = target.GetType();
            (Type, string) key = (type, name);
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            if (method == null) return null;
            try
            {
                return method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("[error] " + e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner)) c.stopped = true;
            coroutines.RemoveAll(c => c.owner == owner);
        }

        static void Step(Coroutine c)
        {
            if (c.stopped || !coroutines.Contains(c)) return;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine("[error] " + e);
                more = false;
            }
            if (!more || c.stopped)
            {
                coroutines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            c.resumeFrame = frame + (c.wait is WaitForEndOfFrame ? 0 : 1);
            WaitForSeconds seconds = c.wait as WaitForSeconds;
            c.resumeAt = seconds != null ? time + seconds.seconds : 0;
        }

        internal static void Load(int index)
        {
            sceneToLoad = index;
        }
    }
}
