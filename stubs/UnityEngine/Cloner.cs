// Stand-in of Unity's serialiser (not Unity's code): Instantiate's copy of a hierarchy and the
// defaults a serialised script field gets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static GameObject Clone(GameObject original, Transform parent, Vector3? position)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> made = new List<GameObject>();
            GameObject root = CloneObject(original, map, made);
            root.name = original.name + "(Clone)";
            // Every field of the script's own classes is copied here, private and [NonSerialized]
            // ones too. Unity's Instantiate carries only serialised fields into the copy and
            // leaves the others at the values the new script starts with.
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform))
                    foreach (FieldInfo field in OwnFields(pair.Value.GetType()))
                        field.SetValue(pair.Value, Copy(field.GetValue(pair.Value), map));
            if (parent != null) root.transform.SetParent(parent, false);
            if (position.HasValue) root.transform.position = position.Value;
            foreach (GameObject go in made)
            {
                Host.Register(go);
                FillDefaults(go);
            }
            Host.Enable(root);
            return root;
        }

        static GameObject CloneObject(GameObject original, Dictionary<Object, Object> map, List<GameObject> made)
        {
            RectTransform rect = original.transform as RectTransform;
            GameObject go = new GameObject(original.name, rect != null);
            go.asset = false;
            go.tag = original.tag;
            go.active = original.active;
            go.transform.localPosition = original.transform.localPosition;
            if (rect != null) ((RectTransform)go.transform).sizeDelta = rect.sizeDelta;
            map[original] = go;
            map[original.transform] = go.transform;
            made.Add(go);
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)c.ShallowCopy();
                Behaviour b = copy as Behaviour;
                if (b != null) b.awake = b.started = b.live = false;
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in original.transform.children)
                CloneObject(child.gameObject, map, made).transform.SetParent(go.transform, false);
            return go;
        }

        /// <summary>The fields of a type's own classes, below the engine's base classes (or object).</summary>
        static IEnumerable<FieldInfo> OwnFields(Type type)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    yield return f;
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            Object obj = value as Object;
            if ((object)obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string || value is Delegate) return value;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Copy(array.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(Copy(item, map));
                return copy;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false)) return value;
            object clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            foreach (FieldInfo f in OwnFields(type))
                f.SetValue(clone, Copy(f.GetValue(clone), map));
            return clone;
        }

        /// <summary>As Unity's serialiser leaves public fields: "" for strings, empty arrays, lists and serialisable classes.</summary>
        internal static void FillDefaults(GameObject go)
        {
            foreach (Component c in go.components)
                if (!(c is Transform))
                    Fill(c, c.GetType(), 0);
        }

        static void Fill(object target, Type type, int depth)
        {
            foreach (FieldInfo f in OwnFields(type))
                if (Serialised(f))
                    f.SetValue(target, Default(f.FieldType, f.GetValue(target), depth));
        }

        /// <summary>A field Unity's serialiser keeps: public, not [NonSerialized], not readonly.</summary>
        internal static bool Serialised(FieldInfo f)
        {
            // A private field marked [SerializeField] does not count as serialised in this stub,
            // though Unity serialises it.
            return f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly;
        }

        static object Default(Type type, object value, int depth)
        {
            if (type == typeof(string)) return value ?? "";
            if (typeof(Object).IsAssignableFrom(type) || depth > 7) return value;
            if (type.IsArray)
            {
                Array array = (Array)value ?? Array.CreateInstance(type.GetElementType(), 0);
                for (int i = 0; i < array.Length; i++) array.SetValue(Default(type.GetElementType(), array.GetValue(i), depth + 1), i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value ?? (IList)Activator.CreateInstance(type);
                for (int i = 0; i < list.Count; i++) list[i] = Default(type.GetGenericArguments()[0], list[i], depth + 1);
                return list;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false))
            {
                if (value == null) value = Create(type);
                Fill(value, type, depth + 1);
            }
            return value;
        }

        /// <summary>A new instance through its parameterless constructor, or without one where it has none.</summary>
        internal static object Create(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
