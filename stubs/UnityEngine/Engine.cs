// A stand-in for the Unity engine: the frame loop, scenes, time, input and the screen's text form.
// The host drives it: Engine.Step() runs one frame of 1/60 s. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<string> rays = new List<string>();
        static int frame;
        static string pendingScene;
        static AsyncOperation pendingOp;
        public static bool quit;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void Run(float seconds)
        {
            for (int end = frame + (int)Math.Round(seconds * 60); frame < end && !quit;) Step();
        }

        public static void Step()
        {
            frame++;
            Time.time = frame / 60f;
            // Unity measures deltaTime from the real time between frames; here it never varies.
            Time.deltaTime = 1 / 60f;
            List<MonoBehaviour> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.started))
            {
                if (!b.enabled || !b.gameObject.activeInHierarchy) continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            // Only Awake, Start and Update are sent here; Unity also sends messages such as
            // OnEnable, FixedUpdate, LateUpdate and OnDestroy, which never run in this stub.
            foreach (MonoBehaviour b in live)
                if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                // A coroutine ends with its object's deactivation or destruction.
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) coroutines.Remove(co);
                else if (co.frame < frame && co.ready()) Resume(co);
            }
            // Bodies only move by velocity × deltaTime each frame, with none of the gravity, drag
            // or collisions that Unity's physics applies.
            foreach (Rigidbody2D body in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Rigidbody2D>().ToList())
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            Input.wasButton = Input.button;
            if (pendingOp != null)
            {
                // Progress jumps to 0.9 on the first frame, where Unity's rises as the scene
                // loads; the hold at 0.9 while allowSceneActivation is false matches Unity.
                if (pendingOp.progress < 0.9f) pendingOp.progress = 0.9f;
                // Activation comes at the end of the frame after it was allowed.
                else if (!pendingOp.allowed) pendingOp.allowed = pendingOp.allowSceneActivation;
                else
                {
                    (pendingScene, pendingOp.progress, pendingOp.isDone) = (pendingOp.scene, 1, true);
                    pendingOp = null;
                }
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Remove(go);
                scenes[name]();
            }
            foreach (GameObject go in doomed.ToList()) Remove(go);
            doomed.Clear();
        }

        internal static void Load(string name, AsyncOperation op)
        {
            if (!scenes.ContainsKey(name)) Debug.LogError("Scene '" + name + "' is not registered");
            else if (op == null) pendingScene = name;
            else (op.scene, pendingOp) = (name, op);
        }

        // Everything destroyed, kept objects too; time and input back to 0.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) Remove(go);
            (frame, Time.time, Time.deltaTime, quit, pendingScene, pendingOp) = (0, 0, 0, false, null, null);
            (Input.mousePosition, Input.button, Input.wasButton) = (Vector3.zero, false, false);
            coroutines.Clear();
            doomed.Clear();
            rays.Clear();
            PlayerPrefs.values = null;
        }

        static void Remove(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children.ToList()) Remove(child.gameObject);
            go.transform.parent?.children.Remove(go.transform);
        }

        internal static void Resume(Coroutine co)
        {
            if (!co.routine.MoveNext())
            {
                coroutines.Remove(co);
                return;
            }
            co.frame = frame;
            object wait = co.routine.Current;
            if (wait is WaitForSeconds w)
            {
                float until = Time.time + w.seconds;
                co.ready = () => Time.time >= until - 1e-4f;
            }
            else if (wait is AsyncOperation op) co.ready = () => op.isDone;
            else co.ready = () => true;
            if (!coroutines.Contains(co)) coroutines.Add(co);
        }

        // Lifecycle methods are found by name, private ones too.
        internal static object Call(object target, string name)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = key.Item1; m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            return m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        // The mouse, in screen pixels of a 640×480 screen; the button as it was unless given.
        public static void Mouse(float x, float y, bool? pressed = null)
        {
            Input.mousePosition = new Vector3(x, y);
            Input.button = pressed ?? Input.button;
        }

        // Clicks the Button of the active object of that name; false when there is none or it is off.
        public static bool Click(string name)
        {
            Button button = objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy)?.GetComponent<Button>();
            if (button == null || !button.enabled) return false;
            button.onClick.Invoke();
            return true;
        }

        // The screen's stand-in: every active object in hierarchy and sibling order, with what it shows.
        public static string Show()
        {
            var text = new StringBuilder();
            foreach (GameObject go in objects.Where(o => o.transform.parent == null)) Show(go.transform, "", text);
            foreach (string ray in rays) text.AppendLine(ray);
            return text.ToString();
        }

        static void Show(Transform t, string indent, StringBuilder text)
        {
            if (!t.gameObject.activeSelf) return;
            text.Append(indent).Append(t.name).Append(' ').Append((Vector2)t.position);
            if (t.localScale.x != 1 || t.localScale.y != 1) text.Append(" scale ").Append((Vector2)t.localScale);
            if (t.eulerAngles != Vector3.zero) text.Append(" rotation ").Append(t.eulerAngles);
            foreach (Component c in t.gameObject.components) text.Append(c.Describe() is string d ? " " + d : "");
            text.AppendLine();
            foreach (Transform child in t.children) Show(child, indent + "  ", text);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static bool button, wasButton;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 is tracked, so Down and Up for any other button are always false, unlike
        /// Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int b) => b == 0 && button && !wasButton;
        public static bool GetMouseButtonUp(int b) => b == 0 && !button && wasButton;
    }

    public class AsyncOperation
    {
        internal string scene;
        internal bool allowed;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }

    public static class Application
    {
        /// <summary>
        /// Settable and placed under the local application-data folder here; Unity's is read-only
        /// and chosen by the platform.
        /// </summary>
        public static string persistentDataPath { get; set; } =
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
        public static void Quit() => Engine.quit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) => Engine.Load(name, null);

        public static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation();
            Engine.Load(name, op);
            return op;
        }
    }
}
