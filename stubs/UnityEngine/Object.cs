// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform, shaped to the calls that the game's scripts make. Not Unity's code.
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

        internal virtual bool IsDestroyed => destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.IsDestroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (IsNull(a) && IsNull(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject can be cloned here: a Component argument makes the cast null and the
        /// call throw, whereas Unity clones the component's whole GameObject and returns the copy
        /// of that component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
            => (T)(Object)(original as GameObject).Clone(null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Instantiate(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject clone = (original as GameObject).Clone(parent);
            clone.transform.position = position;
            clone.transform.eulerAngles = rotation.eulerAngles;
            return (T)(Object)clone;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);

        public static void DontDestroyOnLoad(Object target)
            => ((target as Component)?.gameObject ?? (GameObject)target).keep = true;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
            => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep;

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T), null);

        // Awake runs once the component holds its fields: the original's, for a clone.
        Component AddComponent(Type type, Component original)
        {
            foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (!components.Any(require.type.IsInstanceOfType))
                {
                    AddComponent(require.type, null);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            // MonoBehaviour's own field is the engine's bookkeeping, not the component's state.
            for (Type t = type; original != null && t != typeof(Component); t = t.BaseType)
            {
                // Every instance field is copied, private and unserialized ones too, and
                // references into the original's hierarchy still point there; Unity copies only
                // serialized fields and remaps such references to the clone.
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => t != typeof(MonoBehaviour)))
                {
                    field.SetValue(component, field.GetValue(original));
                }
            }
            component.gameObject = this;
            // Awake runs here even when the GameObject is inactive; Unity holds it back until the
            // object first becomes active.
            components.Add(component);
            (component as MonoBehaviour)?.Message("Awake", null);
            return component;
        }

        public static GameObject Find(string name)
            => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        // Calls the method on every MonoBehaviour here, public or private; IEnumerator methods run
        // as coroutines. Inactive objects get no messages.
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                received |= behaviour.Message(methodName, value);
            }
            if (!received)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject clone = new GameObject(name + "(Clone)") { active = active };
            clone.transform.SetParent(parent);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localScale = transform.localScale;
            clone.transform.localEulerAngles = transform.localEulerAngles;
            foreach (Component component in components.Skip(1))
            {
                clone.AddComponent(component.GetType(), component);
            }
            foreach (Transform child in transform.children)
            {
                // Each child clone gets (Clone) added to its name too; Unity adds it only to the
                // root.
                child.gameObject.Clone(clone.transform);
            }
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal override bool IsDestroyed => destroyed || (gameObject is not null && gameObject.destroyed);

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        internal bool isActiveAndEnabled => enabled && !IsDestroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public void StartCoroutine(string methodName) => Message(methodName, null);

        public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.method == methodName);

        // Calls the named method by reflection, as Unity calls Start, Update, OnMouseDown and
        // SendMessage targets; a method that returns IEnumerator is started as a coroutine.
        internal bool Message(string methodName, object value)
        {
            MethodInfo method = Find(GetType(), methodName);
            if (method == null)
            {
                return false;
            }
            object result;
            try
            {
                result = method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            if (result is IEnumerator routine)
            {
                Engine.StartCoroutine(this, routine, methodName);
            }
            return true;
        }

        static MethodInfo Find(Type type, string methodName)
        {
            if (!methods.TryGetValue((type, methodName), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                }
                methods[(type, methodName)] = method;
            }
            return method;
        }
    }

    // Positions follow the parents' positions and scales; rotation leaves positions alone.
    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 localEulerAngles { get; set; }

        public int childCount => children.Count;

        public Vector3 lossyScale => parent == null ? localScale : Scale(parent.lossyScale, localScale, false);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Scale(parent.lossyScale, localPosition, false);
            set => localPosition = parent == null ? value : Scale(value - parent.position, parent.lossyScale, true);
        }

        internal Vector3 eulerAngles
        {
            get => parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles;
            set => localEulerAngles = parent == null ? value : value - parent.eulerAngles;
        }

        static Vector3 Scale(Vector3 a, Vector3 b, bool divide)
        {
            float Op(float x, float y) => !divide ? x * y : y == 0 ? 0 : x / y;
            return new Vector3(Op(a.x, b.x), Op(a.y, b.y), Op(a.z, b.z));
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// The name is matched whole, not read as a slash path as in Unity.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

        // Keeps the world position.
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            // Only position is kept: local scale and angles stay, so world scale and rotation
            // change, unlike Unity, which keeps all three.
            position = world;
        }

        /// <summary>
        /// relativeTo is ignored and angles are summed; Unity composes rotations, which matches
        /// this only for turns about one axis.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => localEulerAngles += eulers;
    }
}
