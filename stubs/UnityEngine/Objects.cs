// Stand-in for the Unity engine (UnityEngine), a plain one with no renderer: GameObject, Component,
// Transform and MonoBehaviour with its messages, Invoke and coroutines. Only the members that the
// game's scripts, the example and the other stand-ins call. The frame loop is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        // Done at the end of the frame in which it falls due, in game time.
        public static void Destroy(Object obj, float t = 0) => Host.destroys.Add((obj, Host.time + t));

        // A copy of the whole hierarchy with its components and their field values; it is in the
        // scene, and wakes at once when active, even when the original is a prefab.
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var source = original as GameObject ?? (original as Component).gameObject;
            source.Copy(null, map).name = source.name + "(Clone)";
            Host.Wake((GameObject)map[source]);
            return (T)map[original];
        }

        public static T[] FindObjectsOfType<T>() => Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool inScene = true;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];

        public GameObject(string name = "New Game Object", params Type[] types)
        {
            this.name = name;
            Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Host.objects.Add(this);
            foreach (var type in types.Where(t => t != typeof(RectTransform)))
                Attach((Component)Activator.CreateInstance(type));
            Host.Wake(this);
        }

        Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = (T)Attach(new T());
            Host.Wake(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Self first, then the children depth first; an object counts when it is itself active.
        public T[] GetComponentsInChildren<T>() => Tree().Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToArray();

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Host.Wake(this);
        }

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SendMessage(string method, object value)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Send(method, value);
        }

        // This object, then its children depth first.
        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree()));

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> map)
        {
            var g = (GameObject)MemberwiseClone();
            map[this] = g;
            g.components = new List<Component>();
            foreach (var c in components) map[c] = g.Attach((Component)c.Clone());
            g.transform.children = new List<Transform>();
            g.transform.parentTransform = null;
            g.transform.parent = parent;
            g.inScene = true;
            Host.objects.Add(g);
            foreach (var child in transform.children) child.gameObject.Copy(g.transform, map);
            return g;
        }

        // Destroys the object with its children and their components.
        internal void Kill()
        {
            foreach (var g in Tree().ToList())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                Host.objects.Remove(g);
            }
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentsInChildren<T>().FirstOrDefault();
        internal object Clone() => MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // Calls the script's method of that name, public or private, if it has one, and starts the
        // coroutine that it returns. As in Unity, an exception is logged and the frame goes on.
        internal object Send(string message, params object[] args)
        {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return null;
            try
            {
                var result = method.Invoke(this, method.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine) StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        public void StartCoroutine(IEnumerator routine) => Host.Run(new Host.Routine { owner = this, body = routine });
        public void StartCoroutine(string methodName) => Send(methodName);
        public void StopCoroutine(IEnumerator routine) => Host.routines.RemoveAll(r => r.body == routine);
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Host.timers.Add(new Host.Timer { owner = this, name = methodName, due = Host.time + time, rate = repeatRate });
        public void CancelInvoke() => Host.timers.RemoveAll(t => ReferenceEquals(t.owner, this));
        public void CancelInvoke(string methodName) => Host.timers.RemoveAll(t => ReferenceEquals(t.owner, this) && t.name == methodName);
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        internal Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 point) => position + Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 s = lossyScale, d = point - position;
            return new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
        }

        // A child by name, or a path of names separated by '/'; inactive children too.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var name in path.Split('/'))
                if ((t = t.children.Find(c => c.name == name)) == null) return null;
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax, sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}
