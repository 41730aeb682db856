// Stand-in for the Unity engine (UnityEngine.JsonUtility): Unity's serializer rules over System.Text.Json.
// Written: public and [SerializeField] fields (not readonly, not [NonSerialized]) of primitive, string, enum (as its number),
// [Serializable] class/struct, and one-dimensional arrays and List<T> of those; a Sprite as its name. Everything else
// (properties, dictionaries, DateTime, multi-dimensional arrays, other engine objects) is left out. Fields go by their
// declared type; a null class is written as a new one, down to a depth of 10.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private const int MaxDepth = 10;

        public static string ToJson(object obj)
        {
            if (obj == null)
                return "";
            var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(writer, obj, obj.GetType(), 0);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            object obj = New(typeof(T));
            FromJsonOverwrite(json, obj);
            return (T)obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            ReadObject(JsonNode.Parse(json) as JsonObject, objectToOverwrite);
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t.Assembly != typeof(object).Assembly && !IsEngineObjectBase(t); t = t.BaseType)
                chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly && !field.IsNotSerialized && IsSupported(field.FieldType))
                        yield return field;
        }

        // ScriptableObject, MonoBehaviour and their engine bases hold no serialized fields of their own.
        private static bool IsEngineObjectBase(Type t) => t.Namespace == "UnityEngine" && typeof(Object).IsAssignableFrom(t);

        private static bool IsSupported(Type type)
        {
            Type element = ElementOf(type);
            return element == null ? IsSingleValue(type) : (!type.IsArray || type.GetArrayRank() == 1) && IsSingleValue(element);
        }

        // The element type of an array or List<T>; null for anything else.
        private static Type ElementOf(Type type)
        {
            if (type.IsArray)
                return type.GetElementType();
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        }

        private static bool IsSingleValue(Type type) =>
            type.IsPrimitive || type == typeof(string) || type.IsEnum || type == typeof(Sprite) || IsSerializableRecord(type);

        private static bool IsSerializableRecord(Type type) =>
            (type.Attributes & TypeAttributes.Serializable) != 0 && !type.IsArray && !type.IsAbstract && !type.IsGenericType
            && type.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type);

        // A new instance through its parameterless constructor, or a blank one when it has none.
        internal static object New(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        private static void WriteObject(Utf8JsonWriter writer, object obj, Type type, int depth)
        {
            writer.WriteStartObject();
            if (depth <= MaxDepth)
            {
                foreach (FieldInfo field in Fields(type))
                {
                    writer.WritePropertyName(field.Name);
                    WriteValue(writer, field.GetValue(obj), field.FieldType, depth);
                }
            }
            writer.WriteEndObject();
        }

        private static void WriteValue(Utf8JsonWriter writer, object value, Type type, int depth)
        {
            Type element = ElementOf(type);
            if (element != null)
            {
                writer.WriteStartArray();
                if (value != null)
                    foreach (object item in (IList)value)
                        WriteValue(writer, item, element, depth);
                writer.WriteEndArray();
            }
            else if (type == typeof(string))
                writer.WriteStringValue((string)value ?? "");
            else if (type == typeof(bool))
                writer.WriteBooleanValue((bool)value);
            else if (type == typeof(float))
                writer.WriteRawValue(((float)value).ToString("R", CultureInfo.InvariantCulture));
            else if (type == typeof(double))
                writer.WriteRawValue(((double)value).ToString("R", CultureInfo.InvariantCulture));
            else if (type == typeof(ulong))
                writer.WriteNumberValue((ulong)value);
            else if (type.IsPrimitive || type.IsEnum)
                writer.WriteNumberValue(Convert.ToInt64(value));
            else if (type == typeof(Sprite))
            {
                // A sprite is written as its name and read back through Sprite.Placeholder in this
                // stub; Unity's JsonUtility writes an object reference as its instance ID.
                Sprite sprite = (Sprite)value;
                if (sprite == null)
                    writer.WriteNullValue();
                else
                    writer.WriteStringValue(sprite.name);
            }
            else
                WriteObject(writer, value ?? New(type), type, depth + 1);
        }

        private static void ReadObject(JsonObject json, object obj)
        {
            if (json == null)
                return;
            foreach (FieldInfo field in Fields(obj.GetType()))
                if (json.TryGetPropertyValue(field.Name, out JsonNode node) && node != null)
                    field.SetValue(obj, ReadValue(node, field.FieldType, field.GetValue(obj)));
        }

        private static object ReadValue(JsonNode node, Type type, object current)
        {
            Type element = ElementOf(type);
            if (element != null)
            {
                JsonArray items = node as JsonArray ?? new JsonArray();
                IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    object item = items[i] == null ? (element.IsValueType ? New(element) : null) : ReadValue(items[i], element, null);
                    if (type.IsArray)
                        list[i] = item;
                    else
                        list.Add(item);
                }
                return list;
            }
            JsonValueKind kind = node.GetValueKind();
            if (type == typeof(string) || type == typeof(Sprite))
            {
                if (kind != JsonValueKind.String)
                    return current;
                string text = node.GetValue<string>();
                return type == typeof(string) ? text : Sprite.Placeholder(text);
            }
            if (type == typeof(bool))
                return kind == JsonValueKind.True || kind == JsonValueKind.False ? kind == JsonValueKind.True : current;
            if (type.IsPrimitive || type.IsEnum)
                return kind == JsonValueKind.Number ? ReadNumber(node.ToJsonString(), type) : current;
            object record = current ?? New(type);
            ReadObject(node as JsonObject, record);
            return record;
        }

        private static object ReadNumber(string text, Type type)
        {
            if (type == typeof(float))
                return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            if (type == typeof(double))
                return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            if (type == typeof(ulong) && ulong.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out ulong big))
                return big;
            long number = long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long whole)
                ? whole
                : (long)double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            return type.IsEnum ? Enum.ToObject(type, number) : Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
        }
    }
}
