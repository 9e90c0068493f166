// The headless host that does Unity's part (not a Unity API): it keeps the scene's objects, builds the
// scenes that the host program registers, runs the frames with their lifecycle calls and coroutines, and
// takes a player's keys, focus changes and taps. Everything the stand-ins print goes through Print.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.05f;
        public static readonly List<string> log = new List<string>();
        public static bool echo = true;
        public static bool quit;
        public static string dataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("HUNGRY_DINO_DATA") ?? "PlayerData");

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        internal static string activeScene = string.Empty;
        internal static string pendingScene;

        public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

        public static string ActiveScene { get { return activeScene; } }

        public static void Print(string line)
        {
            log.Add(line);
            if (echo)
            {
                Console.WriteLine(line);
            }
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // Ends the scene's objects but the kept ones, builds the named scene, then wakes it.
        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
            {
                Object.Destroy(go);
            }
            activeScene = name;
            int first = objects.Count;
            building = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.Skip(first).Where(o => o.transform.parent == null).ToList())
            {
                if (go.activeInHierarchy)
                {
                    Activate(go);
                }
            }
        }

        // Keeps an object built in code as an asset (a prefab): out of the scene, never woken.
        public static T MakePrefab<T>(T prefab) where T : Object
        {
            GameObject go = prefab is Component c ? c.gameObject : prefab as GameObject;
            go.isAsset = true;
            Forget(go);
            return prefab;
        }

        static void Forget(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
            {
                Forget(child.gameObject);
            }
        }

        public static void PressKey(KeyCode key)
        {
            keysPressed.Add(key);
        }

        public static void SetFocus(bool focus)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                Call(mb, "OnApplicationFocus", focus);
            }
        }

        // The player leaves the game for a while: focus goes, the real clock runs on, focus comes back.
        public static void Away(float seconds)
        {
            SetFocus(false);
            Time.unscaledTime += seconds;
            SetFocus(true);
        }

        // A tap does nothing where the control can't be used or is covered, as on a device.
        public static bool Tap(Selectable control)
        {
            if (control == null || !control.interactable || !control.enabled || !control.gameObject.activeInHierarchy || Covered(control))
            {
                return false;
            }
            if (control is Button button)
            {
                button.onClick.Invoke();
            }
            else if (control is Toggle toggle && !(toggle.isOn && toggle.group != null && !toggle.group.allowSwitchOff))
            {
                toggle.isOn = !toggle.isOn;
            }
            return true;
        }

        // A tap goes to what is drawn on top: a control is covered by an active object drawn after it (later in
        // the scene's order, parents before their children) whose raycast-target Image is the size of its canvas.
        public static bool Covered(Selectable control)
        {
            List<GameObject> drawn = objects.Where(o => o.transform.parent == null).SelectMany(Tree).ToList();
            return drawn.Skip(drawn.IndexOf(control.gameObject) + 1).Any(o => o.activeInHierarchy && Covers(o));
        }

        static bool Covers(GameObject go)
        {
            Image image = go.GetComponent<Image>();
            Transform canvas = go.transform;
            while (canvas != null && canvas.GetComponent<Canvas>() == null)
            {
                canvas = canvas.parent;
            }
            return image != null && image.enabled && image.raycastTarget && canvas != null
                && ((RectTransform)go.transform).sizeDelta.Equals(((RectTransform)canvas).sizeDelta);
        }

        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds - 0.0001f && !quit; t += FrameTime)
            {
                Step();
            }
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.time += FrameTime;
            Time.unscaledTime += FrameTime;
            keysDown.Clear();
            keysDown.UnionWith(keysPressed);
            keysPressed.Clear();
            foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started))
            {
                if (Running(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (Running(mb) && mb.started)
                {
                    Call(mb, "Update");
                }
            }
            RunCoroutines(false);
            RunCoroutines(true);
            foreach (AsyncOperation op in loading.ToList())
            {
                op.progress = Math.Min(op.progress + 0.1f, 0.9f);
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    loading.Remove(op);
                    LoadScene(op.scene);
                    op.isDone = true;
                    op.progress = 1f;
                }
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
            keysDown.Clear();
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && c.Ready(endOfFrame))
                {
                    c.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        // Ends everything and starts again on another data folder (for the tests).
        public static void Reset(string folder)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList())
            {
                Object.DestroyImmediate(go);
            }
            objects.Clear();
            coroutines.Clear();
            loading.Clear();
            keysPressed.Clear();
            log.Clear();
            quit = false;
            pendingScene = null;
            activeScene = string.Empty;
            Time.time = Time.unscaledTime = 0;
            Time.frameCount = 0;
            Random.InitState(0);
            dataPath = Path.GetFullPath(folder);
            PlayerPrefs.Load();
        }

        static bool Running(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
            {
                foreach (GameObject inner in Tree(child.gameObject))
                {
                    yield return inner;
                }
            }
        }

        // Awake (once) and OnEnable for what has just become active in the hierarchy.
        internal static void Activate(GameObject root)
        {
            if (building)
            {
                return;
            }
            foreach (GameObject go in Tree(root).ToList())
            {
                if (go.activeInHierarchy)
                {
                    foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                    {
                        Wake(mb);
                    }
                }
            }
        }

        internal static void Wake(Component component)
        {
            if (component is MonoBehaviour mb && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    Call(mb, "OnEnable");
                }
            }
        }

        // OnDisable, and the end of the coroutines, for what is about to leave the active hierarchy.
        internal static void Deactivate(GameObject root)
        {
            if (!root.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject go in Tree(root).Where(o => o.activeInHierarchy).ToList())
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    mb.StopAllCoroutines();
                    if (mb.awoken && mb.enabled && !building)
                    {
                        Call(mb, "OnDisable");
                    }
                }
            }
        }

        internal static void Dispose(GameObject root)
        {
            foreach (GameObject go in Tree(root).ToList())
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
                objects.Remove(go);
            }
        }

        // The scripts declare their messages private, as Unity allows: find them on the most derived type.
        internal static void Call(MonoBehaviour mb, string message, params object[] args)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                }
                methods[(type, message)] = method;
            }
            try
            {
                method?.Invoke(mb, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
            }
        }
    }
}
