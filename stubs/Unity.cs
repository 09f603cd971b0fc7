// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which can't be had here.
// It holds only the members that the game's scripts call, plus Engine, through which example/ builds scenes
// and runs frames. Nothing is drawn: objects are boxes that move, collide and send the scripts their messages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public class HideInInspector : Attribute { }

    public enum KeyCode { W, A, D, Space }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && last.Contains(key);
    }

    public static class Time
    {
        internal static int frame;
        /// <summary>
        /// Every frame lasts a fixed 0.02 s in this stub, unlike Unity, where deltaTime is the
        /// measured length of the previous frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => frame * deltaTime;
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public static float Sign(float f) => f >= 0 ? 1 : -1;
    }

    // Seeded the same at each start, so that a run can be repeated.
    public static class Random
    {
        internal static System.Random random;
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// Quit here only raises quitting and the process goes on; in a built Unity player, Quit
        /// closes the application.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public class Object
    {
        public string name;
        internal bool gone;

        // False for null and for a destroyed object, as in Unity.
        public static implicit operator bool(Object o) => (object)o != null && !o.gone;

        internal Object Clone() => (Object)MemberwiseClone();

        // Copies a GameObject with its children and components; fields that pointed inside the original point at the copies.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = Engine.Copy((GameObject)(Object)original, map);
            foreach (var o in map.Values)
                for (var t = o.GetType(); t != null; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(o) is Object v && map.TryGetValue(v, out var n)) f.SetValue(o, n);
            copy.name = original.name + "(Clone)";
            // Only the position is set: the rotation argument is ignored here, unlike Unity, which
            // gives the copy that rotation.
            copy.transform.position = position;
            return (T)(Object)copy;
        }

        // A later Destroy of the same object never puts off an earlier one.
        public static void Destroy(Object obj, float t = 0)
        {
            Engine.dying[obj] = Engine.dying.TryGetValue(obj, out var due) ? Math.Min(due, Time.time + t) : Time.time + t;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> parts = new List<Component>();

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Of the component types passed, only RectTransform has an effect here; Unity adds
            // each listed component.
            Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)parts[0];
        public T GetComponent<T>() => parts.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);

        Component Add(Component c)
        {
            c.gameObject = this;
            parts.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.who == this && i.method == methodName);
        public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => i.who == this && i.method == methodName);
        public static void print(object message) => Console.WriteLine(message);

        // Start, Update and the contact messages are found by name, private ones too.
        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class Transform : Component
    {
        public Vector3 localPosition, eulerAngles, localScale = new Vector3(1, 1, 1);
        Transform up;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => up;
            set { up?.children.Remove(this); up = value; value?.children.Add(this); }
        }

        bool FacesLeft => Math.Abs(eulerAngles.y) == 180;

        // -1 where this object shows mirrored: turned left, or a negative x scale, here or above.
        float Flip => (FacesLeft ? -1 : 1) * (localScale.x < 0 ? -1 : 1) * (up?.Flip ?? 1);

        public Vector3 position
        {
            // Only offsets and an x mirror from a parent's 180° turn or negative x scale are
            // applied here; Unity's position also applies the parents' full rotation and scale.
            get => up == null ? localPosition : new Vector3(up.position.x + localPosition.x * up.Flip, up.position.y + localPosition.y, up.position.z + localPosition.z);
            set => localPosition = up == null ? value : new Vector3((value.x - up.position.x) * up.Flip, value.y - up.position.y, value.z - up.position.z);
        }

        // Moves along the object's own facing.
        public void Translate(Vector3 v)
        {
            localPosition.x += FacesLeft ? -v.x : v.x;
            localPosition.y += v.y;
        }
    }

    public class RectTransform : Transform { }

    public class Camera : Component
    {
        public float orthographicSize = 5, aspect = 16 / 9f;
        /// <summary>
        /// Takes the first camera on any object; Unity's Camera.main takes the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.Live<Camera>().FirstOrDefault();

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    // The speaker: Play writes the clip's name.
    public class AudioSource : Component
    {
        public AudioClip clip;
        float end;
        public bool isPlaying => Time.time < end;

        public void Play()
        {
            end = Time.time + (clip?.length ?? 0);
            Console.WriteLine("sound: " + clip?.name);
        }
    }

    // Loads a clip from the Resources folder beside the program: a WAV file with a 44-byte header.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
            // Only WAV files loaded as AudioClip work here; any other type gives null, where Unity
            // would load the asset of that type.
            if (typeof(T) != typeof(AudioClip) || !File.Exists(file)) return null;
            var bytes = File.ReadAllBytes(file);
            return new AudioClip { name = path, length = (bytes.Length - 44f) / BitConverter.ToInt32(bytes, 28) } as T;
        }
    }

    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        // Whether the boxes overlap by more than margin on both axes (a negative margin: touch).
        internal bool Meets(Collider2D o, float margin)
        {
            Vector3 a = transform.position, b = o.transform.position;
            return Math.Abs(a.x - b.x) < (size.x + o.size.x) / 2 - margin && Math.Abs(a.y - b.y) < (size.y + o.size.y) / 2 - margin;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public void AddForce(Vector2 force) => velocity = new Vector2(velocity.x + force.x / mass * Time.deltaTime, velocity.y + force.y / mass * Time.deltaTime);
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            var hit = new RaycastHit2D();
            foreach (var c in Engine.Live<Collider2D>())
            {
                Vector2 p = c.transform.position;
                float near = 0, far = distance;
                foreach (var (o, d, mid, half) in new[] { (origin.x, direction.x, p.x, c.size.x / 2), (origin.y, direction.y, p.y, c.size.y / 2) })
                {
                    if (d == 0) { if (Math.Abs(o - mid) > half) far = -1; continue; }
                    float t1 = (mid - half - o) / d, t2 = (mid + half - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && (hit.collider == null || near < hit.distance)) hit = new RaycastHit2D { collider = c, distance = near };
            }
            return hit;
        }
    }

    // What the example drives: the scenes in build order, the frames and the keys held in each.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour who, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static Dictionary<Object, float> dying = new Dictionary<Object, float>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static string[] buildOrder;
        static Action<string> build;
        internal static string scene, next;

        public static IEnumerable<GameObject> Objects => objects;
        internal static List<T> Live<T>() => objects.SelectMany(o => o.parts.OfType<T>()).ToList();

        // A new run: time 0, no keys, no recognizer; builds the scene of index 0.
        public static void Start(string[] scenes, Action<string> builder)
        {
            Time.frame = 0;
            Random.random = new System.Random(1);
            Input.held.Clear();
            Microsoft.CognitiveServices.Speech.SpeechRecognizer.started.Clear();
            (buildOrder, build) = (scenes, builder);
            Load(scenes[0]);
        }

        // A prefab is kept out of the scene: it never updates, collides or is found.
        public static GameObject MakePrefab(GameObject g)
        {
            objects.Remove(g);
            g.transform.children.ForEach(c => MakePrefab(c.gameObject));
            return g;
        }

        internal static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)g.Clone();
            map[g] = copy;
            copy.parts = g.parts.Select(p => (Component)(map[p] = p.Clone())).ToList();
            copy.transform.children = g.transform.children.Select(c => Copy(c.gameObject, map).transform).ToList();
            objects.Add(copy);
            return copy;
        }

        public static void Step(params KeyCode[] keys)
        {
            Input.last = Input.held;
            Input.held = new HashSet<KeyCode>(keys);
            foreach (var m in Live<MonoBehaviour>().Where(m => !m.started)) { m.started = true; m.Send("Start"); }
            foreach (var m in Live<MonoBehaviour>().Where(m => m.started)) m.Send("Update");
            foreach (var i in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(i);
                i.who.Send(i.method);
            }
            Physics();
            foreach (var d in dying.Where(d => d.Value <= Time.time).ToList())
            {
                dying.Remove(d.Key);
                Kill(d.Key);
            }
            if (next != null) Load(next);
            Time.frame++;
        }

        static void Load(string name)
        {
            objects.ToList().ForEach(Kill);
            dying.Clear();
            (scene, next) = (name, null);
            build(name);
        }

        static void Kill(Object o)
        {
            o.gone = true;
            if (o is not GameObject g) return;
            objects.Remove(g);
            g.parts.OfType<MonoBehaviour>().ToList().ForEach(m => m.Send("OnDestroy"));
            g.parts.ForEach(p => p.gone = true);
            g.transform.children.ForEach(c => Kill(c.gameObject));
            invokes.RemoveAll(i => i.who.gone);
        }

        // Gravity and ground friction for bodies, whose own motion stops at solid colliders; then contact messages.
        static void Physics()
        {
            var colliders = Live<Collider2D>();
            foreach (var body in Live<Rigidbody2D>())
            {
                var box = body.GetComponent<Collider2D>();
                body.velocity.y -= 9.81f * Time.deltaTime;
                Move(body, box, colliders, 0);
                if (Move(body, box, colliders, 1) && body.velocity.x != 0)
                    body.velocity.x = Math.Sign(body.velocity.x) * Math.Max(0, Math.Abs(body.velocity.x) - 0.4f * 9.81f * Time.deltaTime);
            }
            var met = touching;
            touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!a.Meets(b, -0.001f) || !touching.Add((a, b)) || met.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger) { Tell(a, "OnTriggerEnter2D", b); Tell(b, "OnTriggerEnter2D", a); }
                    else { Tell(a, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject }); Tell(b, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject }); }
                }
        }

        static void Tell(Component c, string message, object arg) => c.gameObject.parts.OfType<MonoBehaviour>().ToList().ForEach(m => m.Send(message, arg));

        // Moves a body along one axis (0: x, 1: y); true where it comes down on a solid collider. It stops at the edge of a
        // solid collider that it meets, and moves no deeper into one that it is already inside, such as a mace that walked into it.
        static bool Move(Rigidbody2D body, Collider2D box, List<Collider2D> colliders, int axis)
        {
            var t = body.transform;
            Vector3 from = t.position, p = from;
            float v = axis == 0 ? body.velocity.x : body.velocity.y;
            var solid = box == null || box.isTrigger ? new List<Collider2D>() : colliders.Where(c => c != box && !c.isTrigger).ToList();
            var inside = solid.Where(c => box.Meets(c, 0.0001f)).ToList();
            if (axis == 0) p.x += v * Time.deltaTime; else p.y += v * Time.deltaTime;
            t.position = p;
            var wall = solid.FirstOrDefault(c => box.Meets(c, 0.0001f) &&
                (!inside.Contains(c) || Math.Sign(v) == Math.Sign(axis == 0 ? c.transform.position.x - from.x : c.transform.position.y - from.y)));
            if (wall == null || v == 0) return false;
            var w = wall.transform.position;
            if (inside.Contains(wall)) p = from;
            else if (axis == 0) p.x = w.x - Math.Sign(v) * (wall.size.x + box.size.x) / 2;
            else p.y = w.y - Math.Sign(v) * (wall.size.y + box.size.y) / 2;
            t.position = p;
            if (axis == 0) body.velocity.x = 0; else body.velocity.y = 0;
            return axis == 1 && v < 0;
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        /// <summary>
        /// A plain field in this stub: Unity's Slider clamps value to between minValue and
        /// maxValue, and its maxValue starts at 1, not 0.
        /// </summary>
        public float value, maxValue;
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // Loads at the end of the frame: the scene's objects go, prefabs and static fields stay.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.next = Engine.buildOrder[sceneBuildIndex];
        public static void LoadScene(string sceneName) => Engine.next = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.scene };
    }
}
