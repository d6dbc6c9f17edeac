// Stand-in for the Unity engine's player loop: object lifecycle and messages, the frame, Destroy,
// Instantiate and the serializer's defaults. Internal; the host drives it through StandIn.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly List<TweenState> tweens = new List<TweenState>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Above 0 while a scene or a clone is built: nothing wakes until it ends.</summary>
        internal static int building;
        internal static int buildingScene = -1;

        internal static int SceneOfNewObjects => building > 0 && buildingScene >= 0 ? buildingScene : SceneManagement.SceneManager.activeIndex;

        internal static IEnumerable<T> All<T>() => objects.Where(go => !go.destroyed && !go.isPrefab)
            .SelectMany(go => go.components.OfType<T>()).ToList();

        internal static void Wake(Behaviour b)
        {
            if (building > 0 || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.onEnabled && b.gameObject.activeInHierarchy)
            {
                b.onEnabled = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Sleep(Behaviour b)
        {
            if (!b.onEnabled) return;
            b.onEnabled = false;
            Send(b, "OnDisable");
        }

        /// <summary>Wakes or disables what a change of active state or parent reaches.</summary>
        internal static void Refresh(GameObject root)
        {
            foreach (var b in root.Tree(true).SelectMany(go => go.components.OfType<Behaviour>()).ToList())
            {
                if (b.gameObject.activeInHierarchy) Wake(b);
                else Sleep(b);
            }
        }

        /// <summary>The end of a build: Awake then OnEnable in execution order, ties in creation order.</summary>
        internal static void EndBuild()
        {
            if (--building > 0) return;
            foreach (var b in behaviours.OrderBy(b => b.order).ToList()) Wake(b);
        }

        /// <summary>Calls the message on the component's class or its bases, at any visibility.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var type = target.GetType(); type != null && method == null; type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                messages[key] = method;
            }
            try
            {
                method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void SendAll(GameObject target, string message, params object[] args)
        {
            foreach (var b in target.components.OfType<Behaviour>().ToList()) Send(b, message, args);
        }

        static List<Behaviour> Running() => behaviours.Where(b => b.onEnabled).OrderBy(b => b.order).ToList();

        static void Each(string message)
        {
            foreach (var b in Running())
            {
                if (b.onEnabled && b.started) Send(b, message);
            }
        }

        internal static void Frame(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            Input.Settle();
            SceneManagement.SceneManager.Process();
            foreach (var b in Running())
            {
                if (b.onEnabled && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // One physics step per frame with the frame's delta; Unity steps at a fixed timestep,
            // zero or more times a frame.
            Physics.Step(dt);
            Each("Update");
            foreach (var c in coroutines.ToList())
            {
                // Every yielded value waits one frame; Unity honours WaitForSeconds and nested
                // coroutines.
                if (!c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext()) coroutines.Remove(c);
            }
            foreach (var tween in tweens.ToList()) if (tweens.Contains(tween)) tween.Advance(dt);
            Each("LateUpdate");
            while (toDestroy.Count > 0)
            {
                var obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        /// <summary>OnDisable, then gone.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                var tree = go.Tree(true).ToList();
                // Only OnDisable is sent; Unity also sends OnDestroy to each destroyed component.
                foreach (var b in tree.SelectMany(g => g.components.OfType<Behaviour>()).ToList()) Sleep(b);
                go.transform.parent?.children.Remove(go.transform);
                foreach (var g in tree)
                {
                    foreach (var c in g.components) Gone(c);
                    Gone(g);
                }
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b) Sleep(b);
                c.gameObject.components.Remove(c);
                Gone(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void Gone(Object obj)
        {
            obj.destroyed = true;
            if (obj is Behaviour b) behaviours.Remove(b);
            if (obj is GameObject go) objects.Remove(go);
        }

        internal static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            tweens.Clear();
            toDestroy.Clear();
            building = 0;
            buildingScene = -1;
        }

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            var source = original is Component component ? component.gameObject : original as GameObject;
            var map = new Dictionary<Object, Object>();
            building++;
            var copy = CopyTree(source, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent);
            if (position.HasValue) copy.transform.SetPositionAndRotation(position.Value, rotation.Value);
            EndBuild();
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = copy;
            foreach (var c in source.components) map[c] = copy.AddComponent(c.GetType());
            foreach (var child in source.transform.children)
            {
                var childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))) yield return f;
                }
            }
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(source.GetType())) f.SetValue(target, CopyValue(f.GetValue(source), map));
        }

        /// <summary>A copy as the serializer makes it: references into the cloned hierarchy point at the clone.</summary>
        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                case string _:
                case ValueType _:
                    return value;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Delegate d:
                    return d.Target is Object t && map.TryGetValue(t, out var newTarget) ? Delegate.CreateDelegate(d.GetType(), newTarget, d.Method) : d;
                case Array array:
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return arrayCopy;
                case IDictionary dictionary:
                    var dictionaryCopy = (IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (DictionaryEntry e in dictionary) dictionaryCopy.Add(CopyValue(e.Key, map), CopyValue(e.Value, map));
                    return dictionaryCopy;
                case IList list:
                    var listCopy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) listCopy.Add(CopyValue(item, map));
                    return listCopy;
            }
            if (!Serializable(value.GetType())) return value;
            var copy = New(value.GetType());
            CopyFields(value, copy, map);
            return copy;
        }

        static bool Serializable(Type type) => type.IsDefined(typeof(SerializableAttribute), false);

        static object New(Type type) => type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(type, true)
            : RuntimeHelpers.GetUninitializedObject(type);

        /// <summary>Unity's serializer gives null serialized fields a value: "", empty lists, new serializable classes.</summary>
        internal static void FillDefaults(object target, int depth)
        {
            // Stops past depth 7; Unity's serializer allows depth 10.
            if (depth > 7) return;
            foreach (var f in SerializedFields(target.GetType()))
            {
                var type = f.FieldType;
                var value = f.GetValue(target);
                if (value == null)
                {
                    if (type == typeof(string)) value = "";
                    else if (type.IsArray) value = Array.CreateInstance(type.GetElementType(), 0);
                    else if (type.IsClass && !type.IsAbstract && Serializable(type) && !typeof(Object).IsAssignableFrom(type)
                        && !typeof(Delegate).IsAssignableFrom(type)) value = New(type);
                    f.SetValue(target, value);
                }
                if (value != null && type.IsClass && Serializable(type) && !(value is Object) && !(value is IEnumerable)
                    && !(value is Delegate)) FillDefaults(value, depth + 1);
            }
        }
    }
}
