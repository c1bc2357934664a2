// Stand-in for the Unity engine: the members that src/ calls, plus Engine, the host's part that
// loads scenes and runs frames. No picture, sound or physics: objects keep their state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    public class Object {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>
        /// Unlike Unity, the copy is always active whatever the original's state, only a GameObject
        /// can be copied, and child objects are not copied; each component is a shallow copy whose
        /// Start runs again.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            var from = (GameObject)original;
            var copy = new GameObject(from.name + "(Clone)") { tag = from.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in from.components.Skip(1)) {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                clone.started = false;
                copy.Attach(clone);
            }
            return copy;
        }

        /// <summary>
        /// Unity defers destruction to the end of the frame; this stub removes the object at once,
        /// so it leaves Engine.Objects and GameObject.Find immediately.
        /// </summary>
        public static void Destroy(Object o) {
            o.destroyed = true;
            if (o is GameObject go) {
                Engine.Objects.Remove(go);
                go.components.ForEach(c => c.destroyed = true);
            } else if (o is Component c) {
                c.gameObject.components.Remove(c);
            }
        }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";

        public GameObject(string name) {
            this.name = name;
            AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public AudioSource audio => GetComponent<AudioSource>();
        public Animation animation => GetComponent<Animation>();

        public void SetActive(bool value) {
            // Unlike Unity, deactivating here calls no OnDisable.
            bool enabling = value && !activeSelf;
            activeSelf = value;
            if (enabling) SendMessage("OnEnable");
        }

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.activeSelf && o.name == name);

        public T AddComponent<T>() where T : Component, new() {
            var c = new T { gameObject = this };
            Attach(c);
            return c;
        }

        internal void Attach(Component c) {
            components.Add(c);
            if (activeSelf && c is MonoBehaviour b) Engine.Call(b, "OnEnable");
        }

        public T GetComponent<T>() where T : Component => GetComponents<T>().FirstOrDefault();

        /// <summary>For the host: every component of a type, in the order they were added.</summary>
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        public void SendMessage(string method, object value = null) {
            // A method that no behaviour has is silently skipped here, where Unity's default
            // SendMessage logs an error.
            foreach (var b in GetComponents<MonoBehaviour>()) Engine.Call(b, method, value);
        }
    }

    public class Component : Object {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public AudioSource audio => gameObject.audio;
        public Animation animation => gameObject.animation;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component {
        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component {
        public Vector3 position;
        public Quaternion rotation;
        /// <summary>
        /// Adds Euler angles component by component, unlike Unity, which composes rotations.
        /// </summary>
        public void Rotate(Vector3 eulers) => rotation.eulerAngles = rotation.eulerAngles + eulers;
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x; this.y = y; this.z = z;
        }

        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();
    }

    public struct Rect {
        /// <summary>
        /// The arguments are ignored, unlike Unity's Rect, which keeps them.
        /// </summary>
        public Rect(float x, float y, float width, float height) { }
    }

    public static class Screen {
        /// <summary>
        /// Fixed at 800 by 480, unlike Unity, which reports the real screen.
        /// </summary>
        public static int width => 800;
        public static int height => 480;
    }

    public static class Time {
        public static float time;
        public static float timeScale = 1;
    }

    public enum KeyCode { Y }

    public static class Input {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static void Press(KeyCode key) => down.Add(key);
    }

    public static class PlayerPrefs {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs {
            get {
                if (prefs == null) {
                    var lines = File.Exists(FileName) ? File.ReadAllLines(FileName) : new string[0];
                    prefs = lines.Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);
                }
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key), out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => float.TryParse(GetString(key), out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value.ToString();
        public static void SetFloat(string key, float value) => Prefs[key] = value.ToString();
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static void DeleteAll() => prefs = new Dictionary<string, string>();
        public static void Save() => File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "=" + p.Value));
    }

    public static class Application {
        public static string loadedLevelName { get; internal set; }
        public static void LoadLevel(string name) => Engine.pending = name;
        public static void LoadLevel(int index) => Engine.pending = Engine.Levels[index];
    }

    public class AudioClip : Object {
    }

    /// <summary>Not a Unity name: what AudioSource and Animation share; nothing sounds or moves.</summary>
    public class Playable : Component {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioSource : Playable {
        public AudioClip clip;
        public float volume = 1;
    }

    public class Animation : Playable {
    }

    public class Collision {
        public Transform transform { get; }
        public Collision(Transform other) => transform = other;
    }

    public class RequireComponentAttribute : Attribute {
        public RequireComponentAttribute(Type type) { }
    }

    /// <summary>The engine's own part, not a Unity name: the scene, its loading and its frames.</summary>
    public static class Engine {
        public static string[] Levels;
        public static Action<string> Build;
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static string pending;

        public static void Load(string name) {
            Objects.Clear();
            Application.loadedLevelName = name;
            Build(name);
            Console.WriteLine("Scene: " + name);
        }

        /// <summary>Runs one frame; true when it loaded a scene.</summary>
        public static bool Frame() {
            // Unlike Unity's measured frame time, each frame adds exactly 1/60 second scaled by
            // timeScale.
            Time.time += Time.timeScale / 60f;
            Run("Update");
            Run("LateUpdate");
            Input.down.Clear();
            string next = pending;
            pending = null;
            if (next != null) Load(next);
            return next != null;
        }

        static void Run(string method) {
            foreach (var b in Objects.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList()) {
                if (!b || !b.gameObject.activeSelf) continue;
                if (!b.started) {
                    b.started = true;
                    Call(b, "Start");
                }
                Call(b, method);
            }
        }

        internal static void Call(MonoBehaviour b, string method, object value = null) {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try {
                m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
            } catch (TargetInvocationException e) {
                Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }
}
