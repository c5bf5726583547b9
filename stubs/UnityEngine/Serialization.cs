// Stand-in for the engine's serialization: which fields it keeps (public and [SerializeField] ones
// of serializable types), Instantiate's deep copy of a hierarchy, and prefabs read from plain JSON
// under Resources/ ({"name", "active", "position", "components": {"Type": {field: value}}, "children"}).
// A GameObject or component field holds a path inside the prefab ("" is its root, "A/B" a child);
// an asset field holds a name, made into a blank placeholder of that name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// A list or array whose items are themselves lists or arrays passes this check, while Unity
    /// does not serialize directly nested collections.
    /// </summary>
    internal static class Serialization
    {
        private static readonly Dictionary<Type, FieldInfo[]> fieldsByType = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Object> namedAssets = new Dictionary<string, Object>();

        internal static void Reset()
        {
            prefabs.Clear();
            namedAssets.Clear();
        }

        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (!fieldsByType.TryGetValue(type, out fields))
            {
                var found = new List<FieldInfo>();
                for (Type current = type; current != null && current != typeof(Object); current = current.BaseType)
                {
                    found.AddRange(current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(field => !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && IsSerializable(field.FieldType)));
                }
                fields = fieldsByType[type] = found.ToArray();
            }
            return fields;
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                return type.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(type.GetGenericArguments()[0]);
            }
            if (type.Namespace == "UnityEngine")
            {
                // UnityEngine classes that are not value types and not Object (AnimationCurve or
                // Gradient, for example) are never kept by this stub, unlike Unity, which
                // serializes fields of those types.
                return type.IsValueType;
            }
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type)
                && (type.Namespace == null || !type.Namespace.StartsWith("System"));
        }

        #region Instantiate

        internal static Object Instantiate(Object original, Action<Transform> place)
        {
            if (original == null)
            {
                throw new ArgumentException("Instantiate was given null: nothing to copy");
            }
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            var copies = new Dictionary<Object, Object>();
            GameObject copy;
            EngineHost.BeginDefer();
            try
            {
                copy = CloneObject(source, copies);
                foreach (KeyValuePair<Object, Object> pair in copies.Where(pair => pair.Key is Component))
                {
                    foreach (FieldInfo field in SerializedFields(pair.Key.GetType()))
                    {
                        field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), copies));
                    }
                }
                copy.name = source.name + "(Clone)";
                copy.transform.position = source.transform.position;
                copy.transform.rotation = source.transform.rotation;
                if (place != null)
                {
                    place(copy.transform);
                }
            }
            finally
            {
                EngineHost.EndDefer();
            }
            return copies[original];
        }

        private static GameObject CloneObject(GameObject source, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name);
            if (!source.activeSelf)
            {
                copy.SetActive(false);
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1).Where(component => !component.destroyed))
            {
                Component componentCopy = copy.AddComponentInternal(component.GetType());
                copies[component] = componentCopy;
                EngineHost.ComponentAdded(componentCopy);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneObject(child.gameObject, copies);
                Vector3 localPosition = childCopy.transform.localPosition;
                Quaternion localRotation = childCopy.transform.localRotation;
                Vector3 localScale = childCopy.transform.localScale;
                childCopy.transform.parent = copy.transform;
                childCopy.transform.localPosition = localPosition;
                childCopy.transform.localRotation = localRotation;
                childCopy.transform.localScale = localScale;
            }
            return copy;
        }

        // Objects inside the copied hierarchy map to their copies; serializable classes copy by value.
        private static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            // A null field of a serializable class stays null in the copy here, while Unity's
            // serializer fills such a field with a new default instance when it copies.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object)
            {
                Object copy;
                return copies.TryGetValue((Object)value, out copy) ? copy : value;
            }
            if (value is Array)
            {
                var array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(CopyValue(array.GetValue(i), copies), i);
                }
                return array;
            }
            if (value is IList)
            {
                var list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, copies));
                }
                return list;
            }
            object instance = Activator.CreateInstance(value.GetType(), true);
            foreach (FieldInfo field in SerializedFields(value.GetType()))
            {
                field.SetValue(instance, CopyValue(field.GetValue(value), copies));
            }
            return instance;
        }

        #endregion

        #region Prefabs

        internal static Object NamedAsset(Type type, string name)
        {
            string key = type.FullName + "/" + name;
            Object asset;
            if (!namedAssets.TryGetValue(key, out asset))
            {
                asset = namedAssets[key] = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
            }
            return asset;
        }

        internal static GameObject LoadPrefab(string path)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(path, out prefab))
            {
                return prefab;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
            {
                return null;
            }
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file)))
            {
                var fieldValues = new List<KeyValuePair<object, JsonElement>>();
                EngineHost.BeginDefer();
                try
                {
                    prefab = BuildObject(document.RootElement, null, fieldValues);
                    prefab.isAsset = true;
                    foreach (KeyValuePair<object, JsonElement> pair in fieldValues)
                    {
                        SetFields(pair.Key, pair.Value, prefab);
                    }
                }
                finally
                {
                    EngineHost.EndDefer();
                }
            }
            return prefabs[path] = prefab;
        }

        private static GameObject BuildObject(JsonElement data, Transform parent, List<KeyValuePair<object, JsonElement>> fieldValues)
        {
            var gameObject = new GameObject(data.GetProperty("name").GetString());
            JsonElement value;
            if (data.TryGetProperty("active", out value) && !value.GetBoolean())
            {
                gameObject.SetActive(false);
            }
            gameObject.transform.parent = parent;
            if (data.TryGetProperty("position", out value))
            {
                gameObject.transform.localPosition = (Vector3)ReadValue(value, typeof(Vector3), null);
            }
            if (data.TryGetProperty("components", out value))
            {
                foreach (JsonProperty entry in value.EnumerateObject())
                {
                    Type type = FindComponentType(entry.Name);
                    Component component = gameObject.GetComponent(type) ?? gameObject.AddComponent(type);
                    fieldValues.Add(new KeyValuePair<object, JsonElement>(component, entry.Value));
                }
            }
            if (data.TryGetProperty("children", out value))
            {
                foreach (JsonElement child in value.EnumerateArray())
                {
                    BuildObject(child, gameObject.transform, fieldValues);
                }
            }
            return gameObject;
        }

        private static Type FindComponentType(string name)
        {
            Type type;
            if (!typesByName.TryGetValue(name, out type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(assembly => assembly.GetTypes())
                    .FirstOrDefault(candidate => (candidate.Name == name || candidate.FullName == name) && typeof(Component).IsAssignableFrom(candidate));
                if (type == null)
                {
                    throw new InvalidDataException("No component type named " + name);
                }
                typesByName[name] = type;
            }
            return type;
        }

        private static void SetFields(object target, JsonElement values, GameObject root)
        {
            foreach (JsonProperty entry in values.EnumerateObject())
            {
                FieldInfo field = SerializedFields(target.GetType()).FirstOrDefault(candidate => candidate.Name == entry.Name);
                PropertyInfo property = target.GetType().GetProperty(entry.Name, BindingFlags.Instance | BindingFlags.Public);
                if (field != null)
                {
                    field.SetValue(target, ReadValue(entry.Value, field.FieldType, root));
                }
                else if (target is Object && property != null && property.CanWrite)
                {
                    property.SetValue(target, ReadValue(entry.Value, property.PropertyType, root));
                }
                else
                {
                    throw new InvalidDataException(target.GetType().Name + " has no serialized field " + entry.Name);
                }
            }
        }

        private static object ReadValue(JsonElement value, Type type, GameObject root)
        {
            if (value.ValueKind == JsonValueKind.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(string))
            {
                return value.GetString();
            }
            if (type == typeof(bool))
            {
                return value.GetBoolean();
            }
            if (type.IsEnum)
            {
                return value.ValueKind == JsonValueKind.String ? Enum.Parse(type, value.GetString()) : Enum.ToObject(type, value.GetInt32());
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(value.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color) || type == typeof(Quaternion))
            {
                float[] n = value.EnumerateArray().Select(number => (float)number.GetDouble()).ToArray();
                if (type == typeof(Vector2))
                {
                    return new Vector2(n[0], n[1]);
                }
                if (type == typeof(Color))
                {
                    return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
                }
                var vector = new Vector3(n[0], n[1], n[2]);
                return type == typeof(Vector3) ? (object)vector : Quaternion.Euler(vector);
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                string path = value.GetString();
                Transform found = path == "" ? root.transform : root.transform.Find(path);
                if (found == null)
                {
                    throw new InvalidDataException("No object at " + path + " in prefab " + root.name);
                }
                return type == typeof(GameObject) ? (object)found.gameObject : found.gameObject.GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value.ValueKind == JsonValueKind.String)
                {
                    return NamedAsset(type, value.GetString());
                }
                var asset = (Object)Activator.CreateInstance(type, true);
                SetFields(asset, value, root);
                return asset;
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                object[] items = value.EnumerateArray().Select(item => ReadValue(item, itemType, root)).ToArray();
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(itemType, items.Length);
                    Array.Copy(items, array, items.Length);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in items)
                {
                    list.Add(item);
                }
                return list;
            }
            object instance = Activator.CreateInstance(type, true);
            SetFields(instance, value, root);
            return instance;
        }

        #endregion
    }
}
