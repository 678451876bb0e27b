// Stand-in for the Unity engine: objects, components and the transform hierarchy, only as far as
// the game's scripts and the start use them.
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // Carried out at the end of the frame; the object then compares equal to null.
        public static void Destroy(Object obj)
        {
            // Only a GameObject can be destroyed in this stub: a component passed here fails the
            // cast, while Unity's Destroy removes just that component.
            Host.toDestroy.Add((GameObject)obj);
        }

        // Copies the object, its children and its components; fields that point into the copied
        // tree point to the copy.
        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
        {
            var _copies = new Dictionary<Object, Object>();
            var _copy = Copy(original, parent, _copies);
            if (worldPositionStays)
            {
                _copy.transform.position = original.transform.position;
            }
            foreach (var _component in _copies.Values.OfType<Component>())
            {
                for (var _type = _component.GetType(); _type != typeof(Object); _type = _type.BaseType)
                {
                    foreach (var _field in _type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (_field.GetValue(_component) is Object _value && _copies.TryGetValue(_value, out var _target))
                        {
                            _field.SetValue(_component, _target);
                        }
                    }
                }
            }
            return _copy;
        }

        private static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var _copy = new GameObject(original.name) { tag = original.tag };
            _copy.SetActive(original.activeSelf);
            _copy.transform.parent = parent;
            _copy.transform.localPosition = original.transform.localPosition;
            _copy.transform.localScale = original.transform.localScale;
            copies[original] = _copy;
            copies[original.transform] = _copy.transform;
            foreach (var _component in original.components.Skip(1))
            {
                // The clone keeps the original script's started flag, so a copy of a script that
                // has already started never gets Start here; Unity runs Start on each clone.
                var _clone = (Component)_component.MemberwiseClone();
                _copy.components.Add(_clone);
                copies[_component] = _clone;
            }
            foreach (var _child in original.transform.children)
            {
                Copy(_child.gameObject, _copy.transform, copies);
            }
            return _copy;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (a is null || b is null)
            {
                return (a is null || a.destroyed) && (b is null || b.destroyed);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();

        // A new object joins the loaded scene.
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>().parent = null;
        }

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable runs here, unlike Unity, which calls them at once for an added
            // script.
            var _component = new T { gameObject = this };
            components.Add(_component);
            return _component;
        }

        // Calls that method, private or not, on each of the object's components that has it.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var _component in components.ToList())
            {
                Call(_component, methodName, value);
            }
        }

        internal static void Call(Component component, string methodName, object value = null)
        {
            var _method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            _method?.Invoke(component, _method.GetParameters().Length == 0 ? null : new[] { value });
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
    }

    // World positions are the parent's plus the local one: no rotation or scale.
    public class Transform : Component
    {
        private Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public Transform parent
        {
            get => _parent;
            // The local position is kept, so the world position shifts with the new parent;
            // Unity's parent setter keeps the world position instead.
            set
            {
                Detach();
                _parent = value;
                (value == null ? Host.roots : value.children).Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Finds only a direct child by exact name; Unity's Find also takes a slash-separated path.
        /// </summary>
        public Transform Find(string name) => children.Find(c => c.gameObject.name == name);

        public void Translate(Vector3 translation)
        {
            localPosition += translation;
        }

        internal void Detach()
        {
            (_parent == null ? Host.roots : _parent.children).Remove(this);
        }
    }
}
