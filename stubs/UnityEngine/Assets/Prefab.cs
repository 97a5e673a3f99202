// Stand-in engine internals: prefab JSON (DESIGN.md) read into asset objects, and Object.Instantiate's deep clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine.StandIn
{
    internal static class Prefab
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Builds the asset hierarchy a prefab file describes; its scripts do not run until it is instantiated.
        internal static GameObject Load(string json)
        {
            JObject root = JObject.Parse(json);
            List<Action> fieldSetters = new List<Action>();
            GameObject go = Build(root, null, fieldSetters, null);
            foreach (Action set in fieldSetters)
            {
                set();
            }
            return go;
        }

        static GameObject Build(JObject node, Transform parent, List<Action> fieldSetters, GameObject root)
        {
            GameObject go = new GameObject((string)node["name"] ?? "GameObject", true);
            root = root ?? go;
            if (parent != null)
            {
                go.transform.m_parent = parent;
                parent.m_children.Add(go.transform);
            }
            if (node["active"] != null)
            {
                go.m_activeSelf = (bool)node["active"];
            }
            if (node["tag"] != null)
            {
                go.tag = (string)node["tag"];
            }
            foreach (JObject spec in (node["components"] as JArray ?? new JArray()).Cast<JObject>())
            {
                Type type = FindType((string)spec["type"]);
                Component component = go.GetComponent(type) is Component existing && (type == typeof(Transform) || type == typeof(RectTransform) || existing.GetType() == type) ? existing : go.AddComponent(type);
                foreach (JProperty property in spec.Properties().Where(p => p.Name != "type"))
                {
                    fieldSetters.Add(() => SetMember(component, property.Name, property.Value, root));
                }
            }
            foreach (JObject child in (node["children"] as JArray ?? new JArray()).Cast<JObject>())
            {
                Build(child, go.transform, fieldSetters, root);
            }
            return go;
        }

        internal static Type FindType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(name);
                if (type != null)
                {
                    return type;
                }
            }
            throw new ArgumentException("Prefab names an unknown type: " + name);
        }

        static void SetMember(object target, string name, JToken value, GameObject root)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, Fields);
                if (field != null)
                {
                    field.SetValue(target, Convert(value, field.FieldType, root));
                    return;
                }
                PropertyInfo property = t.GetProperty(name, Fields);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(target, Convert(value, property.PropertyType, root));
                    return;
                }
            }
            throw new ArgumentException("Prefab sets an unknown member " + target.GetType().Name + "." + name);
        }

        static object Convert(JToken value, Type type, GameObject root)
        {
            if (value.Type == JTokenType.Null)
            {
                return null;
            }
            if (value.Type == JTokenType.String)
            {
                string text = (string)value;
                if (text.StartsWith("@") && typeof(Object).IsAssignableFrom(type))
                {
                    Transform found = text == "@" ? root.transform : root.transform.Find(text.Substring(1));
                    if (found == null)
                    {
                        throw new ArgumentException("Prefab refers to a missing object " + text);
                    }
                    if (type == typeof(GameObject) || type == typeof(Object))
                    {
                        return found.gameObject;
                    }
                    return found.gameObject.GetComponent(type);
                }
                if (text.StartsWith("blank:"))
                {
                    string[] size = text.Substring(6).Split('x');
                    if (type == typeof(AudioClip))
                    {
                        // "blank:<samples>x<frequency>": a silent clip of that length.
                        return AudioClip.Create("blank", int.Parse(size[0]), 1, int.Parse(size[1]), false);
                    }
                    Texture2D texture = Texture2D.Blank(int.Parse(size[0]), int.Parse(size[1]));
                    texture.name = "blank";
                    if (type == typeof(Sprite))
                    {
                        Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                        sprite.name = "blank";
                        return sprite;
                    }
                    return texture;
                }
                if (type.IsEnum)
                {
                    return Enum.Parse(type, text);
                }
            }
            if (value is JArray array)
            {
                float[] n = array.Type == JTokenType.Array && array.All(v => v.Type == JTokenType.Integer || v.Type == JTokenType.Float)
                    ? array.Select(v => (float)v).ToArray() : null;
                if (type == typeof(Vector2))
                {
                    return new Vector2(n[0], n[1]);
                }
                if (type == typeof(Vector3))
                {
                    return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
                }
                if (type == typeof(Vector4))
                {
                    return new Vector4(n[0], n[1], n[2], n[3]);
                }
                if (type == typeof(Quaternion))
                {
                    return new Quaternion(n[0], n[1], n[2], n[3]);
                }
                if (type == typeof(Color))
                {
                    return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
                }
                if (type == typeof(Color32))
                {
                    return new Color32((byte)n[0], (byte)n[1], (byte)n[2], n.Length > 3 ? (byte)n[3] : (byte)255);
                }
                if (type == typeof(Rect))
                {
                    return new Rect(n[0], n[1], n[2], n[3]);
                }
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = type.IsArray ? Array.CreateInstance(element, array.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < array.Count; i++)
                {
                    object item = Convert(array[i], element, root);
                    if (type.IsArray)
                    {
                        list[i] = item;
                    }
                    else
                    {
                        list.Add(item);
                    }
                }
                return list;
            }
            if (value is JObject obj)
            {
                object instance = Activator.CreateInstance(type, true);
                foreach (JProperty property in obj.Properties())
                {
                    SetMember(instance, property.Name, property.Value, root);
                }
                return instance;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, (int)value);
            }
            return System.Convert.ChangeType(((JValue)value).Value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }

        // Object.Instantiate: a new hierarchy whose components carry the serialized fields, with references inside it pointing at the clones.
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                return original.CloneAsset();
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            GameObject copy = CloneObjects(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component from)
                {
                    CopyFields(from, pair.Value, map, from.GetType());
                }
            }
            bool active = source.m_activeSelf;
            copy.m_activeSelf = false;
            if (parent != null)
            {
                copy.transform.SetParent(parent, worldPositionStays);
            }
            copy.SetActive(active);
            return map[original];
        }

        static GameObject CloneObjects(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, false);
            go.m_activeSelf = source.m_activeSelf;
            go.tag = source.tag;
            map[source] = go;
            foreach (Component c in source.m_components)
            {
                Component clone;
                if (c is Transform)
                {
                    clone = c is RectTransform ? Lifecycle.MakeRectTransform(go) : go.transform;
                }
                else
                {
                    clone = (Component)Activator.CreateInstance(c.GetType(), true);
                    clone.m_gameObject = go;
                    go.m_components.Add(clone);
                }
                if (c is Behaviour b)
                {
                    ((Behaviour)clone).m_enabled = b.m_enabled;
                }
                map[c] = clone;
            }
            Transform from = source.transform;
            go.transform.m_localPosition = from.m_localPosition;
            go.transform.m_localRotation = from.m_localRotation;
            go.transform.m_localScale = from.m_localScale;
            foreach (Transform child in from.m_children)
            {
                GameObject childCopy = CloneObjects(child.gameObject, map);
                childCopy.transform.m_parent = go.transform;
                go.transform.m_children.Add(childCopy.transform);
            }
            return go;
        }

        // Serialized fields: public or [SerializeField] in the app's types; all but [NonSerialized] in the stand-ins' own.
        static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(field.FieldType))
            {
                return false;
            }
            Type declaring = field.DeclaringType;
            if (declaring == typeof(Object) || declaring == typeof(Component) || declaring == typeof(Behaviour) || declaring == typeof(MonoBehaviour) || declaring == typeof(Transform))
            {
                return false;
            }
            if (declaring.Assembly == typeof(Object).Assembly)
            {
                return true;
            }
            return (field.IsPublic || field.IsDefined(typeof(SerializeField))) && IsSerializableType(field.FieldType);
        }

        static bool IsSerializableType(Type type)
        {
            // Any struct counts as serializable here, whereas Unity's serializer copies a custom
            // struct only when it is marked [Serializable], so a struct field without it is copied
            // by this Instantiate but not by Unity's.
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || type.IsValueType)
            {
                return true;
            }
            // Arrays and lists whose elements are themselves arrays or lists also pass this check,
            // whereas Unity's serializer skips nested collections, so such fields are copied here
            // and not by Unity.
            if (type.IsArray)
            {
                return IsSerializableType(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(type.GetGenericArguments()[0]);
            }
            return type.IsSerializable && !type.IsAbstract && !typeof(IDictionary).IsAssignableFrom(type);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Fields).Where(IsSerialized))
                {
                    field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            // A struct is returned as a whole, so any Object references inside it still point at
            // the originals, whereas Unity's Instantiate remaps references inside serialized
            // structs to the clones.
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (type.IsSerializable && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map, type);
                return copy;
            }
            return value;
        }

        sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();

            public bool Equals(Object a, Object b)
            {
                return ReferenceEquals(a, b);
            }

            public int GetHashCode(Object o)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
            }
        }
    }
}
