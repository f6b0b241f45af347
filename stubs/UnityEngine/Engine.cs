// Stand-in for the Unity engine: the player loop (messages, frames, scenes, destroys) that the host drives,
// with Time, Input, Cursor, Application, Debug and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static bool building;
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static int? pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static bool quit;
        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);

        public static void RegisterScene(int index, Action build) => scenes[index] = build;
        internal static void RequestScene(int index) => pendingScene = index;

        /// <summary>Unloads the scene and builds scene index at once; the frame loop calls it for a pending load.</summary>
        public static void LoadScene(int index)
        {
            foreach (var o in objects.Where(o => o.transform.parent == null && !o.destroyed).ToList()) DestroyNow(o);
            Sweep();
            Physics.Reset();
            building = true;
            try { scenes[index](); }
            finally { building = false; }
            foreach (var o in objects.ToList())
                if (o.activeInHierarchy) foreach (var c in o.components.ToList()) Activate(c);
        }

        /// <summary>One frame of 0.02 s with these keys held (Unity names) and the mouse moved by this much.</summary>
        public static void Frame(IEnumerable<string> keys, float mouseX = 0, float mouseY = 0)
        {
            Input.NextFrame(keys, mouseX, mouseY);
            // Each frame lasts exactly fixedDeltaTime times timeScale. FixedUpdate runs at most
            // once a frame, and only while timeScale is above zero. In Unity, deltaTime follows
            // real frame time and FixedUpdate may run zero or several times in one frame.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in behaviours.ToList())
                if (b.awoken && !b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Physics.Step();
            }
            // No LateUpdate message is sent after Update, unlike Unity, which calls LateUpdate
            // every frame.
            Each("Update");
            foreach (var c in objects.ToList().Where(o => o.activeInHierarchy).SelectMany(o => o.components.ToList()))
                (c as Engine.IAdvance)?.Advance(Time.deltaTime);
            foreach (var o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
            Sweep();
            if (pendingScene is int s) { pendingScene = null; LoadScene(s); }
        }

        internal interface IAdvance { void Advance(float dt); }

        static void Sweep()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void Each(string message)
        {
            foreach (var b in behaviours.ToList())
                if (b.started && b.isActiveAndEnabled && !b.dying && !b.gameObject.dying) Send(b, message);
        }

        internal static void Activate(Component c)
        {
            if (c is MonoBehaviour m && !m.awoken) { m.awoken = true; Send(m, "Awake"); }
            if (c is Behaviour b && b.enabled && !c.destroyed) Send(b, "OnEnable");
        }

        internal static void Deactivate(Component c)
        {
            if (c is Behaviour b && b.enabled && (!(c is MonoBehaviour m) || m.awoken)) Send(b, "OnDisable");
        }

        /// <summary>Calls the first method of that name found from the most derived class up, private ones too.</summary>
        internal static void Send(Component target, string name, params object[] args)
        {
            var type = target.GetType();
            if (!messages.TryGetValue((type, name), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(mi => mi.Name == name);
                messages[(type, name)] = method;
            }
            if (method == null) return;
            try { method.Invoke(target, method.GetParameters().Length == args.Length ? args : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void SendToObject(GameObject go, string name, params object[] args)
        {
            foreach (var c in go.components.ToList())
                if (c is MonoBehaviour m && m.isActiveAndEnabled && m.awoken) Send(m, name, args);
        }

        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var o in Subtree(child.gameObject)) yield return o;
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                go.transform.SetParent(null, true);
                foreach (var o in Subtree(go).ToList())
                {
                    foreach (var c in o.components.ToList()) DestroyComponent(c, o.activeInHierarchy);
                    o.destroyed = true;
                }
            }
            else if (obj is Component c) { c.gameObject.components.Remove(c); DestroyComponent(c, c.gameObject.activeInHierarchy); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (active) Deactivate(c);
            if (c is MonoBehaviour m && m.awoken) Send(m, "OnDestroy");
            c.destroyed = true;
        }

        /// <summary>Copies the object with its children and components, points references into the original at the copies.</summary>
        internal static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = CloneTree(original, null, map);
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(c);
                        if (v is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
                        else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                        {
                            var arr = (Array)a.Clone();
                            for (int i = 0; i < arr.Length; i++)
                                if (arr.GetValue(i) is Object e && map.TryGetValue(e, out var m)) arr.SetValue(m, i);
                            f.SetValue(c, arr);
                        }
                    }
            copy.name = original.name + "(Clone)";
            copy.SetActive(true);
            if (!building)
                foreach (var o in Subtree(copy).ToList())
                    if (o.activeInHierarchy) foreach (var c in o.components.ToList()) Activate(c);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var src = original.transform;
            var t = src is RectTransform r ? new RectTransform { size = r.size } : new Transform();
            t.localPosition = src.localPosition; t.localRotation = src.localRotation; t.localScale = src.localScale;
            var go = new GameObject(original.name, t) { tag = original.tag, layer = original.layer };
            go.SetActive(parent == null || original.activeSelf);
            map[original] = go; map[src] = t;
            if (parent != null) t.SetParent(parent, false);
            foreach (var c in original.components.Where(c => c != src && !c.destroyed))
            {
                var cc = c.CloneTo(go);
                go.components.Add(cc);
                if (cc is MonoBehaviour m) behaviours.Add(m);
                map[c] = cc;
            }
            foreach (var child in src.children) CloneTree(child.gameObject, t, map);
            return go;
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode { LeftShift }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
        static float dx, dy;
        public static Vector3 mousePosition = new Vector3(960, 540, 0);

        internal static void NextFrame(IEnumerable<string> keys, float mouseX, float mouseY)
        {
            before = held;
            held = new HashSet<string>(keys);
            dx = mouseX; dy = mouseY;
            // A locked cursor stays in the middle of the screen, as in Unity.
            mousePosition = Cursor.lockState == CursorLockMode.Locked ? new Vector3(960, 540, 0)
                : new Vector3(Mathf.Clamp(mousePosition.x + dx, 0, 1920), Mathf.Clamp(mousePosition.y + dy, 0, 1080), 0);
        }

        static string Button(string b) => b switch { "Fire1" => "mouse 0", "Fire2" => "mouse 1", "Jump" => "space", _ => b };

        public static bool GetKey(string k) => held.Contains(k);
        public static bool GetKeyDown(string k) => held.Contains(k) && !before.Contains(k);
        public static bool GetKeyUp(string k) => !held.Contains(k) && before.Contains(k);
        /// <summary>
        /// The key argument is ignored and left shift is always checked; Unity checks the key that
        /// is passed.
        /// </summary>
        public static bool GetKey(KeyCode k) => GetKey("left shift");
        public static bool GetButton(string b) => GetKey(Button(b));
        public static bool GetButtonDown(string b) => GetKeyDown(Button(b));
        public static bool GetButtonUp(string b) => GetKeyUp(Button(b));

        /// <summary>
        /// Horizontal and Vertical jump straight to -1, 0 or 1 from WASD alone. Unity's default
        /// axes also read the arrow keys and ease toward the target value with gravity and
        /// sensitivity.
        /// </summary>
        public static float GetAxis(string axis) => axis switch
        {
            "Horizontal" => (GetKey("d") ? 1 : 0) - (GetKey("a") ? 1 : 0),
            "Vertical" => (GetKey("w") ? 1 : 0) - (GetKey("s") ? 1 : 0),
            "Mouse X" => dx * 0.1f,
            "Mouse Y" => dy * 0.1f,
            _ => 0
        };
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        static string path;
        public static string persistentDataPath
        {
            get
            {
                path ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "oasis-game");
                Directory.CreateDirectory(path);
                return path;
            }
            // Unity's persistentDataPath is read-only; this stub lets the host set it.
            set => path = value;
        }
        /// <summary>
        /// Only sets a flag for the host to read; Unity closes the player.
        /// </summary>
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e) { exceptions++; Console.Error.WriteLine("Exception: " + e); }
        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        /// <summary>How many exceptions the messages have thrown since the start.</summary>
        public static int exceptions;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
    }
}
