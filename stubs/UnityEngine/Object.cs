// Stand-in for the Unity engine (not the engine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with only the members that src/ and example/ call.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object reads as null, as in the engine.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
        {
            GameObject copy = Copy(original);
            copy.transform.SetParent(parent, worldPositionStays);
            return copy;
        }
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
        /// <summary>
        /// Only GameObjects are removed at the end of Step in this stub, so a destroyed component
        /// stays; Unity destroys components too.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Doomed.Add(obj);

        // A deep copy in the scene whose references into the copied hierarchy point at the copy's own parts.
        static GameObject Copy(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, map);
            copy.name = original.name + "(Clone)";
            foreach (Object part in map.Values.ToList())
                for (System.Type t = part.GetType(); t != typeof(Component) && t != typeof(GameObject); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(part);
                        if (v is Object o && map.ContainsKey(o)) f.SetValue(part, map[o]);
                        else if (v is Object[] a && a.Any(e => e is object && map.ContainsKey(e)))
                        {
                            var b = (Object[])a.Clone();
                            for (int i = 0; i < b.Length; i++) if (b[i] is object && map.ContainsKey(b[i])) b[i] = map[b[i]];
                            f.SetValue(part, b);
                        }
                    }
            return copy;
        }
        static GameObject Clone(GameObject o, Dictionary<Object, Object> map)
        {
            var c = new GameObject(o.name) { tag = o.tag, activeSelf = o.activeSelf };
            map[o] = c;
            map[o.transform] = c.transform;
            c.transform.localPosition = o.transform.localPosition;
            c.transform.localRotation = o.transform.localRotation;
            foreach (Component k in o.components)
            {
                var n = (Component)k.MemberwiseClone();
                n.gameObject = c;
                if (n is MonoBehaviour m) m.awoken = m.started = false;
                c.components.Add(n);
                map[k] = n;
            }
            foreach (Transform child in o.transform.children)
                Clone(child.gameObject, map).transform.SetParent(c.transform, false);
            return c;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> Scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Scene.Add(this);
        }
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was == activeInHierarchy) return;
            // SetActive(false) calls no OnDisable here, and SetActive(true) calls OnEnable only on
            // scripts already awake, leaving the rest to the next Step; Unity calls OnDisable, or
            // Awake and OnEnable, inside SetActive.
            if (!value) Engine.Routines.RemoveAll(r => r.Method == null && !r.Owner.gameObject.activeInHierarchy);
            else
                foreach (MonoBehaviour b in Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                    if (b.awoken && b.enabled) Engine.Call(b, "OnEnable");
        }
        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next Engine.Step in this stub, so fields set right after
            // AddComponent are in place before it; Unity runs Awake inside AddComponent on an
            // active object.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        // Calls the method on each MonoBehaviour of the object; an IEnumerator one runs as a coroutine.
        public void SendMessage(string methodName, object value = null)
        {
            // A method no script has is silently skipped here; Unity's SendMessage by default logs
            // an error when nothing receives it.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                if (value == null) Engine.Call(b, methodName); else Engine.Call(b, methodName, value);
        }

        public static GameObject Find(string name) => Scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Engine.Routine { Owner = this, Body = routine };
            Engine.Routines.Add(r);
            Engine.Advance(r);
        }
        public void StopAllCoroutines() => Engine.Routines.RemoveAll(r => ReferenceEquals(r.Owner, this) && r.Method == null);
        public void Invoke(string methodName, float time) =>
            Engine.Routines.Add(new Engine.Routine { Owner = this, Method = methodName, Due = Engine.Now + time });
        public static void print(object message) => System.Console.WriteLine(message);
    }

    public class Transform : Component
    {
        Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent => _parent;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }
        public Quaternion rotation
        {
            get => _parent is null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays) { position = p; rotation = r; }
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        // The engine's old form: turns in place about the axis, the angle in radians.
        public void RotateAround(Vector3 axis, float angle) => rotation = Quaternion.AngleAxis(angle * 180 / System.MathF.PI, axis) * rotation;
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            if (d.magnitude > 0) rotation = Quaternion.LookRotation(d);
        }
    }
}
