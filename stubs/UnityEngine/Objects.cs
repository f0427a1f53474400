// Stand-in for the Unity engine's objects and components (UnityEngine.dll), which cannot run here.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static Object Instantiate(Object original) => Engine.Instantiate((GameObject)original);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            // Adding a component sends no Awake or OnEnable here, unlike Unity, which calls them
            // at once on an active object.
            if (inScene && c is MonoBehaviour b) Engine.behaviours.Add(b);
        }

        /// <summary>
        /// Only the flag changes; Unity also sends OnEnable or OnDisable to the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new() { T c = new T(); Attach(c); return c; }
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        // Itself, then its children depth first; inactive objects are skipped.
        public T GetComponentInChildren<T>() where T : Component
        {
            if (!activeInHierarchy) return null;
            return GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// Only an exact name matches here, while Unity's Find also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.FindAll(name).FirstOrDefault();

        // Calls the method on each component, private ones too; the value goes to a method that takes one.
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToArray()) received |= Engine.Call(c, methodName, value);
            if (!received) Engine.Log("SendMessage " + methodName + " has no receiver on " + name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Camera camera => GetComponent<Camera>();
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() where T : Component => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform mParent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;

        // Re-parenting keeps the local position.
        public Transform parent
        {
            get => mParent;
            // Unity's parent setter keeps the world position instead.
            set { mParent?.children.Remove(this); mParent = value; value?.children.Add(this); }
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        // The parent's position plus the local position scaled by the parent's scale.
        public Vector3 position
        {
            // Rotation is ignored here, unlike in Unity's position.
            get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 d = value - parent.position, s = parent.lossyScale;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.now + time));
        public void CancelInvoke() => Engine.invokes.RemoveAll(p => ReferenceEquals(p.target, this));
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(p => ReferenceEquals(p.target, this) && p.method == methodName);
        public bool IsInvoking(string methodName) => Engine.invokes.Exists(p => ReferenceEquals(p.target, this) && p.method == methodName);
        public static void print(object message) => Debug.Log(message);
    }
}
