// Stand-in for the Unity engine (see README): what the engine's serializer does for Instantiate and
// for loaded scene objects. Serialized fields (public, or marked [SerializeField]) of components are
// copied; lists, arrays and [Serializable] values are copied, not shared; references that lead inside
// the copied hierarchy are re-pointed to their copies. Fields that are not serialized keep the values
// the new component was constructed with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CloneTree(source, null, map, pairs);
            foreach (var pair in pairs)
                foreach (FieldInfo f in SerializedFields(pair.Key.GetType()))
                    f.SetValue(pair.Value, Copy(f.GetValue(pair.Key), f.FieldType, map, 0));
            if (!Player.Building) Player.AwakeTree(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.isActive = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            // Only local position and scale are carried over to the copy, while Unity's
            // Instantiate also keeps the rotation.
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(made);
                map[c] = made;
                pairs.Add(new KeyValuePair<Component, Component>(c, made));
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Namespace == "UnityEngine");
        }

        static object Copy(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return value;
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object found;
                return value != null && map.TryGetValue((Object)value, out found) ? found : value;
            }
            // Values nested past depth 8 become null here, while Unity's serializer goes down to a
            // depth of ten and warns when it reaches that limit.
            if (depth > 8) return null;
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array source = (Array)value ?? Array.CreateInstance(element, 0);
                Array copy = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++) copy.SetValue(Copy(source.GetValue(i), element, map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(type);
                if (value != null)
                    foreach (object item in (IList)value) copy.Add(Copy(item, element, map, depth + 1));
                return copy;
            }
            if (type.IsValueType && !type.IsDefined(typeof(SerializableAttribute), false)) return value;
            object made = New(type);
            if (made == null) return null;
            if (value != null)
                foreach (FieldInfo f in SerializedFields(type))
                    f.SetValue(made, Copy(f.GetValue(value), f.FieldType, map, depth + 1));
            return made;
        }

        static object New(Type type)
        {
            if (type.IsValueType) return Activator.CreateInstance(type);
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor == null ? null : ctor.Invoke(null);
        }

        // A component that the serializer made has no null list, array or [Serializable] value.
        internal static void ApplyDefaults(object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(target) != null || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) continue;
                f.SetValue(target, Copy(null, t, new Dictionary<Object, Object>(), 0));
            }
        }
    }
}
