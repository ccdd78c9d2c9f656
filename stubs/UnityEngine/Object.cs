// Stand-in for Unity's engine core (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour): only the members that src/ and example/ call, with the Unity behaviour that the
// scripts rely on. Unity itself is not rebuilt; Engine.cs runs the frames.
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
        public HideFlags hideFlags { get; set; }

        // A destroyed object counts as null, as in Unity.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        internal virtual void Kill() => destroyed = true;

        public static void Destroy(Object target) => target?.Kill();
        public static void DestroyImmediate(Object target) => target?.Kill();

        public static void DontDestroyOnLoad(Object target)
        {
            var root = (target as GameObject ?? ((Component)target).gameObject).transform;
            while (root.parent != null)
                root = root.parent;
            root.gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object => Engine.Active<T>().FirstOrDefault();

        /// <summary>Copies the object with its children and components; fields are copied as they are.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Copy(original, null);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotationValue = rotation;
            if (copy.activeInHierarchy)
                foreach (var go in copy.Subtree())
                    go.components.ToList().ForEach(Engine.Awake);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            copy.transform.parent = parent;
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotationValue = original.transform.rotationValue;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                // The engine's own bookkeeping (Object, Component, MonoBehaviour) starts afresh.
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    if (type != typeof(MonoBehaviour))
                        foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            field.SetValue(clone, field.GetValue(component));
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (var child in original.transform.children)
                Copy(child.gameObject, copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;
        public string tag;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (activeInHierarchy)
                Engine.Awake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            var wasActive = activeInHierarchy;
            active = value;
            Engine.Log(name, value ? "shown" : "hidden");
            if (wasActive != activeInHierarchy)
                foreach (var go in Subtree().ToList())
                    foreach (var component in go.components.ToList())
                        if (value)
                            Engine.Awake(component);
                        else
                            Engine.Deactivate(component);
        }

        /// <summary>This object and the descendants whose own active flag is set.</summary>
        internal IEnumerable<GameObject> Subtree() =>
            transform.children.Where(c => c.gameObject.active).SelectMany(c => c.gameObject.Subtree()).Prepend(this);

        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        internal override void Kill()
        {
            destroyed = true;
            Engine.objects.Remove(this);
            transform.parent?.children.Remove(transform);
            foreach (var component in components.ToList())
                component.destroyed = true;
            foreach (var child in transform.children.ToList())
                child.gameObject.Kill();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal override void Kill()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    /// <summary>Positions are plain world values: children do not follow their parent.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Quaternion rotationValue = Quaternion.identity;
        Transform parentTransform;
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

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

        public Quaternion rotation
        {
            get => rotationValue;
            set => rotationValue = Engine.Change(rotationValue, value, name, "rotation " + value);
        }

        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                Engine.Log(name, GetType().Name + (value ? " enabled" : " disabled"));
                if (!value && gameObject.activeInHierarchy)
                    Engine.Call(this, "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Fires after the delay even while the object is inactive, as in Unity.</summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.Frame + Engine.Frames(time)));

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));

        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
    }
}
