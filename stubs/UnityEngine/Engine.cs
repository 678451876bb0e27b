// Stand-in for the Unity engine: the frame loop, input, physics bodies, maths and the rest of the
// engine's surface that the game's scripts and the start call. Nothing is drawn or heard, and
// gravity and collisions are not computed: the start reports those.
namespace UnityEngine
{
    // The host's part, which Unity keeps to itself: the build list of scenes, and frames.
    public static class Host
    {
        public static Action[] scenes;
        internal static List<Transform> roots = new List<Transform>();
        internal static List<GameObject> toDestroy = new List<GameObject>();
        internal static int sceneToLoad = -1;

        public static void Load(int index)
        {
            roots.Clear();
            scenes[index]();
        }

        // Start on new scripts of active objects, then Update in hierarchy order, then the bodies
        // move, then the frame's Destroys and scene load.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (var _script in Scripts().Where(s => !s.started && s.gameObject.activeInHierarchy))
            {
                _script.started = true;
                GameObject.Call(_script, "Start");
            }
            foreach (var _script in Scripts().Where(s => s.started && s.gameObject.activeInHierarchy))
            {
                GameObject.Call(_script, "Update");
            }
            foreach (var _body in Active().SelectMany(g => g.components.OfType<Rigidbody2D>()))
            {
                _body.transform.position += (Vector3)(deltaTime * _body.velocity);
            }
            foreach (var _object in toDestroy)
            {
                _object.transform.Detach();
                foreach (var _part in Tree(_object.transform))
                {
                    _part.gameObject.destroyed = true;
                }
            }
            toDestroy.Clear();
            Input.pressed.Clear();
            if (sceneToLoad >= 0)
            {
                var _index = sceneToLoad;
                sceneToLoad = -1;
                Load(_index);
            }
        }

        internal static List<GameObject> Active() => roots.SelectMany(Tree).Select(t => t.gameObject).Where(g => g.activeInHierarchy).ToList();

        private static List<MonoBehaviour> Scripts() => Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        private static IEnumerable<Transform> Tree(Transform transform) => transform.children.SelectMany(Tree).Prepend(transform);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Space, Escape, LeftShift, RightShift, LeftArrow, RightArrow
    }

    public static class Input
    {
        // Set by the host for the next frame: keys pressed in it, and keys held.
        public static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        public static float GetAxisRaw(string axisName) => (held.Contains(KeyCode.RightArrow) ? 1 : 0) - (held.Contains(KeyCode.LeftArrow) ? 1 : 0);
    }

    public class Camera : Component
    {
        public static Camera main => Host.Active().FirstOrDefault(g => g.CompareTag("MainCamera"))?.GetComponent<Camera>();

        // One world unit a pixel, from the camera's position.
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        // Mass 1: the force acts for one frame.
        public void AddForce(Vector2 force)
        {
            velocity += Time.deltaTime * force;
        }
    }

    public class Collider2D : Component
    {
    }

    public class Collision2D
    {
        private ContactPoint2D _contact;

        public Collision2D(GameObject gameObject, ContactPoint2D contact)
        {
            this.gameObject = gameObject;
            _contact = contact;
        }

        public GameObject gameObject { get; }

        public Transform transform => gameObject.transform;

        public int GetContacts(ContactPoint2D[] contacts)
        {
            contacts[0] = _contact;
            return 1;
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
        public Vector2 point;
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        // No sound device: the clip's name goes to the console.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Debug.Log("(sound " + clip.name + ")");
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => _random.Next(minInclusive, maxExclusive);
    }

    // Kept in a file beside the program, so that values outlive its run.
    public static class PlayerPrefs
    {
        private static string _path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, int> _values;

        private static Dictionary<string, int> Values => _values ??= File.Exists(_path)
            ? File.ReadAllLines(_path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Values.GetValueOrDefault(key);

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(_path, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        // Recorded for the host's loop to end on.
        public static bool quitRequested;

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => new Vector2(0, 0);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public static Vector2 operator *(float d, Vector2 a) => new Vector2(d * a.x, d * a.y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static float Distance(Vector3 a, Vector3 b)
        {
            var _d = a - b;
            return MathF.Sqrt(_d.x * _d.x + _d.y * _d.y + _d.z * _d.z);
        }

        // The target itself once it is within reach.
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var _distance = Distance(current, target);
            if (_distance <= maxDistanceDelta)
            {
                return target;
            }
            var _d = target - current;
            var _step = maxDistanceDelta / _distance;
            return current + new Vector3(_d.x * _step, _d.y * _step, _d.z * _step);
        }
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color green => new Color(0, 1, 0, 1);

        public static Color yellow => new Color(1, 0.92f, 0.016f, 1);

        public static Color red => new Color(1, 0, 0, 1);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loaded at the end of the frame, from the host's build list.
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.sceneToLoad = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
        public float fontSize;
    }
}
