// Stand-in for the Unity engine (not the engine itself): the scene, the frame loop, messages, copies and destruction, for the host to drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly string[] frameMessages = { "FixedUpdate", "Update", "LateUpdate" };

        /// <summary>A prefab: an object outside the scene that gets no messages, for Instantiate to copy.</summary>
        public static GameObject NewPrefab(string name, Transform parent = null)
        {
            GameObject prefab = new GameObject(name, false);
            prefab.transform.SetParent(parent);
            return prefab;
        }

        /// <summary>One frame: Start where due, one FixedUpdate step, Update, LateUpdate; then time moves on 0.02 s.</summary>
        public static void RunFrame()
        {
            foreach (MonoBehaviour b in Behaviours())
                StartIfDue(b);
            // Each pass reaches every ready behaviour once, so FixedUpdate runs exactly once per
            // frame, unlike Unity, which runs it zero or more times to keep pace with fixed time.
            foreach (string message in frameMessages)
                foreach (MonoBehaviour b in Behaviours())
                    if (StartIfDue(b) && Ready(b))
                        Send(b, message);
            Time.Advance();
            Input.EndFrame();
        }

        /// <summary>Unloads the scene: every object is destroyed, time, input and random start again.</summary>
        public static void Reset()
        {
            foreach (GameObject g in scene.ToList())
                if (g.transform.parent == null) Destroy(g);
            scene.Clear();
            Time.Reset();
            Input.EndFrame();
            Random.InitState(0);
        }

        private static List<MonoBehaviour> Behaviours() => scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        private static bool Ready(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

        private static bool StartIfDue(MonoBehaviour b)
        {
            if (!Ready(b)) return false;
            if (!b.started)
            {
                b.started = true;
                Send(b, "Start");
            }
            return true;
        }

        /// <summary>OnValidate then Awake for each behaviour that comes alive in an active scene object.</summary>
        internal static void Awaken(GameObject g)
        {
            if (!g.live || g.destroyed || !g.activeInHierarchy) return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.awoken || b.destroyed) continue;
                b.awoken = true;
                // Unity calls OnValidate only in the editor, when a script loads or an inspector
                // value changes; this stub sends it at runtime just before every Awake.
                Send(b, "OnValidate");
                // Unity follows Awake with OnEnable for an enabled behaviour; this stub never
                // sends OnEnable or OnDisable.
                Send(b, "Awake");
            }
            foreach (Transform child in g.transform.children.ToList())
                Awaken(child.gameObject);
        }

        /// <summary>Calls the message by name, private or public, as the engine does; an exception is logged and the frame goes on.</summary>
        internal static void Send(MonoBehaviour b, string message)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                messages[(type, message)] = method;
            }
            if (method == null) return;
            try { method.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogError($"{message} of {b.name}: {e.InnerException}"); }
        }

        /// <summary>Destroys at once: a game object with its children and components, whose behaviours get OnDestroy first.</summary>
        internal static void Destroy(Object obj)
        {
            // Unity's Destroy waits until after the current Update loop, so the object lingers for
            // the rest of the frame; here it compares equal to null as soon as this returns.
            if (obj == null) return;
            if (obj is GameObject g)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(g, tree);
                foreach (GameObject part in tree)
                    foreach (MonoBehaviour b in part.components.OfType<MonoBehaviour>().ToList())
                        if (b.awoken && !b.destroyed) Send(b, "OnDestroy");
                foreach (GameObject part in tree)
                {
                    part.destroyed = true;
                    part.components.ForEach(c => c.destroyed = true);
                    scene.Remove(part);
                }
                g.transform.SetParent(null);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
                obj.destroyed = true;
        }

        private static void Collect(GameObject g, List<GameObject> tree)
        {
            tree.Add(g);
            foreach (Transform child in g.transform.children)
                Collect(child.gameObject, tree);
        }

        /// <summary>
        /// A live copy, as the engine's serializer makes it: new components with their serialized fields copied; references
        /// into the copied hierarchy point at the copies, all others stay.
        /// </summary>
        internal static Object Clone(Object original, Transform parent)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                Object asset = (Object)Activator.CreateInstance(original.GetType());
                CopyFields(original, asset, map);
                asset.name = original.name + "(Clone)";
                return asset;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject root = CopyTree(source, original.name + "(Clone)", map);
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map);
                    if (from is Behaviour fromBehaviour) ((Behaviour)pair.Value).enabled = fromBehaviour.enabled;
                }
            root.transform.SetParent(parent);
            Awaken(root);
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, string name, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(name, true) { tag = source.tag };
            copy.SetActiveSilently(source.activeSelf);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                cc.owner = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, child.gameObject.name, map).transform.SetParent(copy.transform);
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeFieldAttribute))) && Serializable(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        private static bool Serializable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                // A null field of a serializable plain class stays null in the copy, while Unity's
                // serializer fills such a field with a new default instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out object copy) ? copy : o;
                case string _: return value;
                case UnityEventBase e: return e.CopyFor(map);
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list:
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            if (value.GetType().IsValueType) return value;
            object instance = value.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(value.GetType(), true)
                : RuntimeHelpers.GetUninitializedObject(value.GetType());
            CopyFields(value, instance, map);
            return instance;
        }
    }
}
