// Stand-in for the Unity engine (UnityEngine), which is not on this machine and which no registry
// serves: only the members the game's scripts and the example call. It draws nothing and has no
// physics or animation system; Engine at the bottom is the host part (frames, scene loading).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }

        /// <summary>
        /// Unity also accepts a component and keeps its GameObject; here a component argument
        /// throws InvalidCastException. The mark is read only when LoadScene clears roots.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }

        /// <summary>
        /// Unity clones any object. Here only a GameObject made by Prefab can be instantiated, and
        /// the copy is a fresh build, not a clone of the prefab's current state.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object {
            return (T)(Object)Engine.Instantiate((GameObject)(Object)original);
        }
    }

    public class GameObject : Object {
        /// <summary>
        /// Unity throws when an undefined tag is assigned; this stub accepts any string.
        /// </summary>
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, dying;
        // A prefab is built afresh by this for each Instantiate, so nothing needs a deep copy.
        Func<GameObject> make;

        public GameObject(string name) {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            Engine.objects.Add(this);
        }

        public static GameObject Prefab(Func<GameObject> make) {
            GameObject prefab = new GameObject("prefab");
            Engine.objects.Remove(prefab);
            prefab.make = make;
            return prefab;
        }

        internal GameObject Make() { return make(); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (!Engine.building) Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() {
            return components.OfType<T>().Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        /// <summary>
        /// Unity logs an error when no script has the method; here nothing happens. Only this
        /// object's scripts are called, not its children's.
        /// </summary>
        public void SendMessage(string methodName) {
            foreach (Component component in components.ToList()) Engine.Send(component, methodName);
        }

        // An absolute path "/A/B" starts at a root object.
        public static GameObject Find(string name) {
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            // A name without a slash matches only root objects here, while Unity's Find searches
            // every active object by name.
            GameObject root = Engine.objects.FirstOrDefault(o => o.transform.parent == null && o.name == parts[0]);
            if (root == null || parts.Length == 1) return root;
            Transform found = root.transform.Find(parts[1]);
            return found == null ? null : found.gameObject;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(o => o.tag == tag).ToArray(); }
    }

    public class Component : Object {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentsInChildren<T>().FirstOrDefault(); }
    }

    public class Transform : Component, IEnumerable {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;

        public Transform parent {
            get { return parentTransform; }
            set {
                if (parentTransform != null) parentTransform.children.Remove(this);
                // Unity keeps the world position when the parent is set; this stub keeps
                // localPosition, so the object moves with its new parent.
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Vector3 position {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        // A relative path "A/B/C" from this transform; null where a part is missing.
        public Transform Find(string path) {
            Transform found = this;
            foreach (string part in path.Split('/')) {
                found = found.children.FirstOrDefault(child => child.name == part);
                if (found == null) return null;
            }
            return found;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Component {
        public Vector2 offsetMax, offsetMin;
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component {
        public bool interactable = true, blocksRaycasts = true;
    }

    public class SpriteRenderer : Behaviour {
        public Color color = new Color(1, 1, 1);
    }

    public class AudioSource : Behaviour {
        /// <summary>
        /// Plays nothing and ignores the delay; it only logs the source's name.
        /// </summary>
        public void PlayDelayed(float delay) { Debug.Log("Sound: " + name); }
    }

    public class Camera : Behaviour {
        /// <summary>
        /// Always a camera here, even in a scene without one. Unity gives null when no camera is
        /// tagged MainCamera.
        /// </summary>
        public static Camera main = new Camera();

        // The screen is laid over the world one to one.
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    // Animation clips are the scene's: it says what a flag set leads to (a state, a clip's event).
    public class Animator : Behaviour {
        public readonly Dictionary<string, bool> flags = new Dictionary<string, bool>();
        public string state = "";
        public Action<string, bool> onSetBool = (flag, value) => { };

        public bool GetBool(string flag) { return flags.TryGetValue(flag, out bool value) && value; }

        public void SetBool(string flag, bool value) {
            flags[flag] = value;
            onSetBool(flag, value);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(state); }
    }

    public struct AnimatorStateInfo {
        readonly string state;
        public AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) { return name == state; }
    }

    public class TextAsset : Object {
        public readonly byte[] bytes;
        public TextAsset(byte[] bytes) { this.bytes = bytes; }
    }

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static float Distance(Vector3 a, Vector3 b) {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color Lerp(Color from, Color to, float t) {
            t = Math.Clamp(t, 0, 1);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t,
                             from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    public static class Time {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum KeyCode { None, Escape }

    public static class Input {
        public static bool multiTouchEnabled = true;
        public static Vector3 mousePosition;
        internal static KeyCode keyDown;
        internal static bool mouseDown;

        public static bool GetKeyDown(KeyCode key) { return key == keyDown; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
    }

    public static class SleepTimeout {
        public const int NeverSleep = -1;
    }

    public static class Screen {
        public static int sleepTimeout;
    }

    public enum SystemLanguage { Chinese, Dutch, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Turkish, Unknown }

    public static class Application {
        public static string persistentDataPath = ".";
        /// <summary>
        /// Ignored: each frame advances game time by a sixtieth of a second regardless.
        /// </summary>
        public static int targetFrameRate;
        public static string loadedLevelName { get; internal set; }

        // Starts from the current culture, e.g. "English (United States)" gives English.
        public static SystemLanguage systemLanguage =
            Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out SystemLanguage language) ? language : SystemLanguage.Unknown;

        /// <summary>
        /// A name that no scene was added under throws KeyNotFoundException at the frame's end,
        /// where Unity only logs an error.
        /// </summary>
        public static void LoadLevel(string name) { Engine.pendingScene = name; }
    }

    public static class Resources {
        // Text resources ship as Resources/<path>.txt beside the game's assembly.
        public static Object Load(string path, Type systemTypeInstance) {
            // The type argument is ignored: only .txt files load, always as a TextAsset.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset(File.ReadAllBytes(file)) : null;
        }
    }

    // Kept as "key value" lines in a file under persistentDataPath.
    public static class PlayerPrefs {
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, int> Read() {
            if (!File.Exists(FilePath)) return new Dictionary<string, int>();
            return File.ReadAllLines(FilePath).Select(line => line.Split(' ')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]));
        }

        public static int GetInt(string key, int defaultValue) { return Read().TryGetValue(key, out int value) ? value : defaultValue; }

        public static void SetInt(string key, int value) {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            // Every set writes the file at once, and every get reads it afresh. Unity keeps prefs
            // in memory and writes them on quit or on Save.
            File.WriteAllLines(FilePath, prefs.Select(pair => pair.Key + " " + pair.Value));
        }
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine(message); }
    }

    // The host's part: scene loading, the frame loop, coroutines and delayed destroys.
    public static class Engine {
        const float frameTime = 1f / 60;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        internal static string pendingScene;
        static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static float time;

        class Routine {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float due;
        }

        public static IEnumerable<GameObject> Roots { get { return objects.Where(o => o.transform.parent == null).ToList(); } }

        // The scene's objects are made by build; the scene then wakes as a whole.
        public static void AddScene(string name, Action build) {
            if (!sceneNames.Contains(name)) sceneNames.Add(name);
            scenes[name] = build;
        }

        public static void Reset() {
            foreach (GameObject root in Roots) DestroyNow(root);
            doomed.Clear();
            routines.Clear();
            pendingScene = null;
            Time.timeScale = 1;
            time = 0;
        }

        public static void LoadScene(string name) {
            foreach (GameObject root in Roots) if (!root.kept) DestroyNow(root);
            Application.loadedLevelName = name;
            int first = objects.Count;
            building = true;
            scenes[name]();
            building = false;
            WakeFrom(first);
            foreach (GameObject o in objects.ToList())
                foreach (Component component in o.components.ToList()) Send(component, "OnLevelWasLoaded", sceneNames.IndexOf(name));
            DestroyDue();
        }

        public static void PressKey(KeyCode key) { Input.keyDown = key; }

        public static void Tap(Vector3 screenPosition) {
            Input.mousePosition = screenPosition;
            Input.mouseDown = true;
        }

        public static void Run(float seconds) {
            for (float t = 0; t < seconds; t += frameTime) Frame();
        }

        static void Frame() {
            Time.deltaTime = frameTime * Time.timeScale;
            time += Time.deltaTime;
            List<Component> live = objects.SelectMany(o => o.components).Where(c => c.awoken).ToList();
            foreach (Component component in live.Where(c => !c.started)) {
                component.started = true;
                Send(component, "Start");
            }
            // FixedUpdate runs once per frame here, not on Unity's own fixed timestep.
            foreach (Component component in live) Send(component, "FixedUpdate");
            foreach (Component component in live) Send(component, "Update");
            foreach (Routine routine in routines.ToList()) {
                if (routine.owner == null) routines.Remove(routine);
                else if (routine.due <= time) Step(routine);
            }
            DestroyDue();
            Input.keyDown = KeyCode.None;
            Input.mouseDown = false;
            if (pendingScene == null) return;
            string scene = pendingScene;
            pendingScene = null;
            LoadScene(scene);
        }

        internal static void Wake(Component component) {
            component.awoken = true;
            Send(component, "Awake");
        }

        static void WakeFrom(int first) {
            for (int i = first; i < objects.Count; i++)
                foreach (Component component in objects[i].components.ToList()) if (!component.awoken) Wake(component);
        }

        internal static GameObject Instantiate(GameObject prefab) {
            int first = objects.Count;
            bool wasBuilding = building;
            building = true;
            GameObject copy = prefab.Make();
            building = wasBuilding;
            if (!building) WakeFrom(first);
            return copy;
        }

        // Unity's messages: a script's method of that name, public or not, if it has one. As in
        // Unity, an exception is reported and the game goes on.
        internal static void Send(Component component, string message, params object[] args) {
            if (!(component is MonoBehaviour) || component.destroyed || component.gameObject.dying) return;
            string key = component.GetType().FullName + "." + message;
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || method.GetParameters().Length != args.Length) return;
            try {
                method.Invoke(component, args);
            } catch (TargetInvocationException e) {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps) {
            Step(new Routine { owner = owner, steps = steps });
        }

        static void Step(Routine routine) {
            routines.Remove(routine);
            if (!routine.steps.MoveNext()) return;
            // Only WaitForSeconds delays. Any other yielded value, a nested IEnumerator included,
            // simply resumes on the next frame instead of running as a sub-step the way Unity
            // does.
            WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
            routine.due = time + (wait == null ? 0 : wait.seconds);
            routines.Add(routine);
        }

        internal static void Destroy(Object obj, float delay) {
            // An object destroyed at once gets no more messages, though it stays until the frame ends.
            if (delay == 0 && obj is GameObject dying) dying.dying = true;
            doomed.Add(new KeyValuePair<Object, float>(obj, time + delay));
        }

        static void DestroyDue() {
            foreach (KeyValuePair<Object, float> entry in doomed.ToList()) {
                if (entry.Value > time + frameTime / 2) continue;
                doomed.Remove(entry);
                if (entry.Key is GameObject o) DestroyNow(o);
                else if (entry.Key is Component component) {
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                }
            }
        }

        static void DestroyNow(GameObject o) {
            foreach (Transform child in o.transform) DestroyNow(child.gameObject);
            o.destroyed = true;
            foreach (Component component in o.components) component.destroyed = true;
            o.transform.parent = null;
            objects.Remove(o);
        }
    }
}
