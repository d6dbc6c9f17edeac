// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour and
// MonoBehaviour, kept plain. A destroyed object compares equal to null, as in Unity.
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
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !Dead(o);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && Dead(this);

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Engine.Clone(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Engine.Clone(original, position, rotation, parent);

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target is Component c ? c.gameObject : target as GameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.keep = true;
        }

        public static T FindAnyObjectByType<T>() where T : Object
            => Engine.All<T>().FirstOrDefault(o => (o as Component).gameObject.activeInHierarchy);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isPrefab;
        internal bool keep;
        internal int sceneIndex;

        /// <summary>
        /// Any string is accepted here; Unity throws when a tag that is not defined in the project
        /// is assigned.
        /// </summary>
        public string tag = "Untagged";

        public Transform transform { get; internal set; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            sceneIndex = Engine.SceneOfNewObjects;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && !isPrefab
            && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (var require in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(require.type) == null) AddComponent(require.type);
            }
            if (type.IsInstanceOfType(transform)) return transform;

            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            Engine.FillDefaults(component, 0);
            if (component is Transform rect)
            {
                transform.MoveTo(rect);
                components[components.IndexOf(transform)] = rect;
                transform = rect;
                return rect;
            }
            components.Add(component);
            if (component is Behaviour behaviour)
            {
                behaviour.order = type.GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;
                Engine.behaviours.Add(behaviour);
                Engine.Wake(behaviour);
            }
            return component;
        }

        Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
            => Tree(includeInactive).SelectMany(go => go.components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transform.children.ToList())
            {
                foreach (var go in child.gameObject.Tree(includeInactive)) yield return go;
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public bool CompareTag(string tag) => gameObject.tag == tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool enabledState = true;
        internal bool awoken, onEnabled, started;
        internal int order;

        public bool enabled
        {
            get => enabledState;
            set
            {
                if (enabledState == value) return;
                enabledState = value;
                if (value) Engine.Wake(this);
                else Engine.Sleep(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.coroutines.Add((this, routine));
            // The handle is not linked to the routine, so yielding it from another coroutine does
            // not wait for this one, as it does in Unity.
            return new Coroutine();
        }
    }

    public sealed class Coroutine
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            // Only the serialized defaults are filled here; Unity's CreateInstance also calls
            // Awake and OnEnable on the new asset.
            Engine.FillDefaults(asset, 0);
            return asset;
        }
    }
}
