// Stand-in for the Unity engine (UnityEngine): the members that the game's scripts call, and the few
// that the host (the example and the tests) needs to play the engine's part. No physics, no
// rendering: the host moves the bodies and sends the collisions, and GUI calls are kept in a list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Takes a GameObject out of its scene; null, or one already destroyed, is let be.</summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            // Removes the object at once, unlike Unity, which destroys it at the end of the
            // current frame. A component passed here is ignored, where Unity would remove that
            // component.
            if (go != null && go.scene != null)
            {
                go.scene.objects.Remove(go);
                go.scene = null;
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal Scene scene;
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        /// <summary>Like the engine, a new GameObject joins the active scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene = SceneManager.GetActiveScene();
            scene.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>This object's component, else the nearest parent's.</summary>
        public T GetComponentInParent<T>() where T : class
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Calls the named method, private ones too, on each component.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in components.ToList())
            {
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null)
                {
                    m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
                    received = true;
                }
            }
            // Throws MissingMethodException when no component has the method, where Unity only
            // logs an error for a missing receiver.
            if (!received && options == SendMessageOptions.RequireReceiver)
                throw new MissingMethodException(name, methodName);
        }

        /// <summary>The first object of the active scene with this name, or null.</summary>
        public static GameObject Find(string name)
        {
            // Inactive objects are found too, unlike Unity, whose GameObject.Find returns only
            // active ones.
            return SceneManager.GetActiveScene().objects.FirstOrDefault(o => o.name == name);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// Ignored here, so AddComponent adds no required components, unlike Unity, which adds them
        /// along with the component.
        /// </summary>
        public RequireComponent(Type type, Type type2 = null, Type type3 = null) { }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
        /// <summary>The direction the object faces, set by LookAt.</summary>
        public Vector3 forward = new Vector3(0, 0, 1);

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            forward = d * (1 / d.magnitude);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        private readonly List<IEnumerator> coroutines = new List<IEnumerator>();
        private readonly List<Repeat> invokes = new List<Repeat>();

        private class Repeat
        {
            public string method;
            public float next, rate;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new Repeat { method = methodName, next = Time.time + time, rate = repeatRate });
        }

        /// <summary>Runs the routine to its first yield; the player loop resumes it each frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Whatever the routine yields is ignored and it is resumed once every frame, so a
            // yielded wait lasts only one frame, unlike Unity.
            if (routine.MoveNext())
                coroutines.Add(routine);
        }

        internal void Call(string method)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (m != null)
                m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal void Tick()
        {
            foreach (IEnumerator routine in coroutines.ToList())
                if (!routine.MoveNext())
                    coroutines.Remove(routine);
            foreach (Repeat invoke in invokes.ToList())
            {
                if (Time.time >= invoke.next)
                {
                    invoke.next += invoke.rate;
                    Call(invoke.method);
                }
            }
        }
    }

    /// <summary>The host's frame: the engine's calls on the active scene's active objects.</summary>
    public static class PlayerLoop
    {
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // Awake comes on the first frame after an object is made, unlike Unity, which calls it
            // when the object is created or its scene is loaded.
            Each(b => { if (!b.awoken) { b.awoken = true; b.Call("Awake"); } });
            Each(b => { if (b.enabled && !b.started) { b.started = true; b.Call("Start"); } });
            Each(b => { if (b.enabled && b.started) b.Call("Update"); });
            Each(b => b.Tick());
            GUI.drawn.Clear();
            Each(b => { if (b.enabled) b.Call("OnGUI"); });
            Input.EndFrame();
        }

        /// <summary>Runs frames of deltaTime until the given seconds have passed.</summary>
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            for (float t = 0; t < seconds; t += deltaTime)
                Frame(deltaTime);
        }

        static void Each(Action<MonoBehaviour> call)
        {
            Scene scene = SceneManager.GetActiveScene();
            // Checks only each object's own active flag, so components under an inactive parent
            // still run, unlike Unity, which goes by activeInHierarchy.
            foreach (MonoBehaviour b in scene.objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
                if (b.gameObject.scene == scene && b.gameObject.activeSelf)
                    call(b);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return a.Equals(b); }
        public static bool operator !=(Vector3 a, Vector3 b) { return !a.Equals(b); }
        public override bool Equals(object other) { return other is Vector3 v && x == v.x && y == v.y && z == v.z; }
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }
    }

    public static class Mathf
    {
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Abs(float f) { return Math.Abs(f); }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
    }

    public class LineRenderer : Component
    {
        public bool enabled = true;
        private Vector3[] positions = new Vector3[0];

        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    /// <summary>What the host hands to OnCollisionEnter, for the other object.</summary>
    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    /// <summary>An orthographic camera looking along +z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                GameObject go = SceneManager.GetActiveScene().objects.FirstOrDefault(o => o.tag == "MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(p), new Vector3(0, 0, 1));
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>The first active BoxCollider whose box holds the ray's x and y.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            BoxCollider box = SceneManager.GetActiveScene().objects.Where(o => o.activeSelf)
                .SelectMany(o => o.components.OfType<BoxCollider>()).FirstOrDefault(b =>
                    Math.Abs(ray.origin.x - b.transform.position.x - b.center.x) <= b.size.x / 2
                    && Math.Abs(ray.origin.y - b.transform.position.y - b.center.y) <= b.size.y / 2);
            hit = new RaycastHit { transform = box == null ? null : box.transform };
            return box != null;
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        private static readonly HashSet<int> down = new HashSet<int>(), up = new HashSet<int>();

        public static bool GetMouseButtonDown(int button) { return down.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains(button); }

        /// <summary>The host presses or releases a button for the next frame.</summary>
        public static void Press(int button) { down.Add(button); }
        public static void Release(int button) { up.Add(button); }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        public static DeviceType deviceType = DeviceType.Desktop;
    }

    public static class Time
    {
        public static float deltaTime, time;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>Kept in a small JSON file in the user's application-data folder.</summary>
    public static class PlayerPrefs
    {
        static string File
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PlayerPrefs", "prefs.json"); }
        }

        static Dictionary<string, string> Load()
        {
            return System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Load().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(File));
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(prefs));
        }
    }

    public static class Application
    {
        public static bool isEditor;
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting and the process goes on, unlike a Unity player, which closes.
        /// </summary>
        public static void Quit()
        {
            if (quitting != null)
                quitting();
        }
    }

    public static class Screen
    {
        public static int width = 800, height = 600;
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    /// <summary>Stands for the screen: what OnGUI drew this frame.</summary>
    public static class GUI
    {
        public static readonly List<Tuple<Rect, string, Texture>> drawn = new List<Tuple<Rect, string, Texture>>();

        public static void Label(Rect position, string text) { drawn.Add(Tuple.Create(position, text, (Texture)null)); }
        public static void DrawTexture(Rect position, Texture image) { drawn.Add(Tuple.Create(position, (string)null, image)); }
    }

    /// <summary>Reads its address with .NET, a file:// address included, as soon as it is made.</summary>
    public class WWW
    {
        public string text, error;

        public WWW(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                text = uri.IsFile ? System.IO.File.ReadAllText(uri.LocalPath) : new HttpClient().GetStringAsync(uri).Result;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public class Scene
    {
        public int buildIndex { get; internal set; }
        internal readonly List<GameObject> objects = new List<GameObject>();
    }

    public static class SceneManager
    {
        private static Scene active = new Scene { buildIndex = -1 };
        private static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();

        public static Scene GetActiveScene() { return active; }

        /// <summary>The host registers the code that builds the scene with this build index.</summary>
        public static void AddScene(int buildIndex, Action build) { builders[buildIndex] = build; }

        /// <summary>
        /// Builds the new scene at once, unlike Unity, whose LoadScene finishes in the next frame.
        /// </summary>
        public static void LoadScene(int buildIndex)
        {
            foreach (GameObject go in active.objects.ToList())
                Object.Destroy(go);
            active = new Scene { buildIndex = buildIndex };
            builders[buildIndex]();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class InputField : MonoBehaviour
    {
        /// <summary>
        /// Setting text fires nothing here, unlike Unity's InputField, whose onValueChanged
        /// listeners run.
        /// </summary>
        public string text = string.Empty;
    }
}
