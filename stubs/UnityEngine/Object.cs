// Stand-in for the Unity engine (UnityEngine.Object): base of everything in a scene. A destroyed
// object compares equal to null; Instantiate makes a deep copy of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] readonly int instanceId = ++nextId;
        [NonSerialized] string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return instanceId; }

        /// <summary>
        /// Uses the short type name, whereas Unity prints the full type name with its namespace.
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public override bool Equals(object other)
        {
            if (other == null) return destroyed;
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode() { return instanceId; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.destroyed;
            bool yNull = ReferenceEquals(y, null) || y.destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            Scene.destroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null) return;
            Scene.DestroyNow(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Scene.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                // Only components are collected, so asking for GameObject finds nothing here,
                // whereas Unity also returns active GameObjects.
                foreach (Component c in go.components)
                    if (c is T t && !c.destroyed) found.Add(t);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, true, position, rotation);
        }

        static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            Scene.suspendAwake++;
            GameObject copy;
            try
            {
                copy = CopyHierarchy(source, null, map, pairs);
                copy.name = source.name + "(Clone)";
                copy.transform.localPosition = placed ? position : source.transform.position;
                copy.transform.rotation = placed ? rotation : source.transform.rotation;
                copy.transform.localScale = source.transform.localScale;
                foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
            }
            finally { Scene.suspendAwake--; }
            if (copy.activeInHierarchy) Scene.Activate(copy);
            return (Object)map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelfValue = source.activeSelf;
            copy.tag = source.tag;
            if (parent != null) copy.transform.SetParent(parent, false);
            Transform st = source.transform, ct = copy.transform;
            ct.localPosition = st.localPosition;
            ct.localEulerAngles = st.localEulerAngles;
            ct.localScale = st.localScale;
            map[source] = copy;
            map[st] = ct;
            foreach (Component c in source.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in st.children.ToArray())
                CopyHierarchy(child.gameObject, ct, map, pairs);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!Serializable(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static bool Serializable(Type t)
        {
            // Any struct passes, with or without [Serializable], whereas Unity copies only engine
            // structs and structs marked [Serializable] and leaves other struct fields at their
            // defaults.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            // Nested arrays and lists pass these checks and are copied, whereas Unity does not
            // serialize a collection of collections.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return !typeof(Delegate).IsAssignableFrom(t) && t.GetCustomAttribute<SerializableAttribute>() != null;
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            Type t = value.GetType();
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (t.IsValueType || t == typeof(string)) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            object result = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType)) f.SetValue(result, CopyValue(f.GetValue(value), map));
            return result;
        }
    }
}
