// Stand-in for the Unity engine, not the engine: the player's frame loop, scenes, time, input,
// screen and Resources. The host (the example, the tests) registers scenes and assets, holds the
// input and runs the frames.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<Object> doomed = new List<Object>();
        /// <summary>
        /// Scenes asked for by LoadSceneAsync, in the order asked.
        /// </summary>
        internal static Queue<string> pendingScenes = new Queue<string>();
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static string sceneName { get; private set; }

        /// <summary>
        /// The objects of the current scene, in the order they were made.
        /// </summary>
        public static IReadOnlyList<GameObject> objects { get { return scene; } }

        public static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
        }

        /// <summary>
        /// Host side: drops the scenes still asked for, then loads this one.
        /// </summary>
        public static void LoadScene(string name)
        {
            pendingScenes.Clear();
            Load(name);
        }

        /// <summary>
        /// Every object of the current scene goes, the scene is built, then each behaviour wakes.
        /// </summary>
        static void Load(string name)
        {
            scene.Clear();
            Physics.contacts.Clear();
            sceneName = name;
            builders[name]();
            foreach (GameObject obj in scene.ToArray()) Awake(obj);
            SceneManagement.SceneManager.sceneLoaded?.Invoke(name);
        }

        /// <summary>
        /// One frame is one fixed step: Start where due, FixedUpdate, the physics step, Update, then
        /// the end of the frame, where destroyed objects go and the first scene asked for before
        /// this frame loads.
        /// </summary>
        public static void Frame()
        {
            int asked = pendingScenes.Count;
            // Behaviours made during this frame wait for the next one.
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started) continue;
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours) Send(behaviour, "FixedUpdate");
            Physics.Step();
            foreach (MonoBehaviour behaviour in behaviours) Send(behaviour, "Update");

            foreach (Object obj in doomed)
            {
                if (obj is GameObject gone) scene.Remove(gone);
                if (obj is Component part) part.gameObject.components.Remove(part);
            }
            doomed.Clear();
            Input.EndFrame();
            Time.time += Time.deltaTime;
            if (asked > 0) Load(pendingScenes.Dequeue());
        }

        internal static void Awake(GameObject obj)
        {
            foreach (Component part in obj.components.ToArray())
                if (part is MonoBehaviour) Send(part, "Awake");
        }

        /// <summary>
        /// Calls a message method by name, private or public, if the component's type has one.
        /// </summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(target, args);
        }

        static List<MonoBehaviour> Behaviours()
        {
            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject obj in scene.ToArray())
                foreach (Component part in obj.components)
                    if (part is MonoBehaviour behaviour) behaviours.Add(behaviour);
            return behaviours;
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return 0.02f; } }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    /// <summary>
    /// Answers with what the host holds for the current frame.
    /// </summary>
    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> buttons = new HashSet<string>();
        static HashSet<string> buttonsBefore = new HashSet<string>();

        /// <summary>
        /// Host side: axes not named are 0, buttons not named are up, until the next call.
        /// </summary>
        public static void Hold(Dictionary<string, float> heldAxes, HashSet<string> heldButtons)
        {
            axes = heldAxes;
            buttons = heldButtons;
        }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        public static float GetAxisRaw(string axisName)
        {
            return GetAxis(axisName);
        }

        /// <summary>
        /// True only in the frame the button goes down.
        /// </summary>
        public static bool GetButtonDown(string buttonName)
        {
            return buttons.Contains(buttonName) && !buttonsBefore.Contains(buttonName);
        }

        internal static void EndFrame()
        {
            buttonsBefore = new HashSet<string>(buttons);
        }
    }

    /// <summary>
    /// Answers from what the host registered, in registration order; nothing there gives null.
    /// A registered GameObject is a prefab and leaves the scene.
    /// </summary>
    public static class Resources
    {
        static List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

        public static void Register(string path, Object asset)
        {
            assets.Add(new KeyValuePair<string, Object>(path, asset));
            if (asset is GameObject prefab) Engine.scene.Remove(prefab);
        }

        public static Object Load(string path)
        {
            return assets.Find(asset => asset.Key == path).Value;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)assets.Find(asset => asset.Key == path && asset.Value is T).Value;
        }

        public static Object[] LoadAll(string path)
        {
            return assets.FindAll(asset => asset.Key == path || asset.Key.StartsWith(path + "/")).ConvertAll(asset => asset.Value).ToArray();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Host side: told the name of each scene built.
        /// </summary>
        public static Action<string> sceneLoaded;

        /// <summary>
        /// A load takes a frame: the scene loads at the end of the next one. Each ask loads the
        /// scene once more, in turn.
        /// </summary>
        public static void LoadSceneAsync(string sceneName)
        {
            Engine.pendingScenes.Enqueue(sceneName);
        }
    }
}
