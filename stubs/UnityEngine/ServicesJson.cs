// Stand-in for Unity's UnityEngine.JsonUtility (reads public and [SerializeField] fields by reflection, as Unity's serializer does).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            if (typeof(Object).IsAssignableFrom(typeof(T)))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + typeof(T).Name + ".'");
            JsonDocument document;
            try { document = JsonDocument.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            using (document)
            {
                if (document.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                return (T)Read(document.RootElement, typeof(T), null);
            }
        }

        // Unity leaves a field untouched when the JSON value does not fit its type.
        static bool CanRead(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)) return true;
            // The recursion lets nested collections such as List<int[]> through, which Unity's
            // serializer does not serialize.
            if (type.IsArray) return type.GetArrayRank() == 1 && CanRead(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return CanRead(type.GetGenericArguments()[0]);
            if (type.IsGenericType || type.IsAbstract || type.IsInterface || typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)) return false;
            // Nested classes and structs are read here without [Serializable]; Unity's serializer
            // skips fields whose custom type lacks that attribute.
            return type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        static object Read(JsonElement e, Type type, object existing)
        {
            if (e.ValueKind == JsonValueKind.Null) return type.IsValueType ? existing : null;
            if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (type == typeof(bool))
            {
                if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False) return e.GetBoolean();
                return existing ?? false;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(decimal))
            {
                string raw = e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
                if (type == typeof(char)) return raw.Length > 0 ? raw[0] : existing;
                if (!double.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out double number)) return existing;
                if (type.IsEnum) return Enum.ToObject(type, (long)number);
                if (type == typeof(float) || type == typeof(double)) return Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
                if (decimal.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal exact))
                {
                    try { return Convert.ChangeType(exact, type, CultureInfo.InvariantCulture); }
                    catch (OverflowException) { return existing; }
                }
                return existing;
            }
            if (type.IsArray || type.IsGenericType)
            {
                if (e.ValueKind != JsonValueKind.Array) return existing;
                Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                foreach (JsonElement item in e.EnumerateArray())
                    list.Add(Read(item, elementType, elementType.IsValueType ? Activator.CreateInstance(elementType) : null));
                if (!type.IsArray) return list;
                Array array = Array.CreateInstance(elementType, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (e.ValueKind != JsonValueKind.Object) return existing;
            object target = existing ?? Activator.CreateInstance(type, true);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    if (!CanRead(f.FieldType) || !e.TryGetProperty(f.Name, out JsonElement value)) continue;
                    f.SetValue(target, Read(value, f.FieldType, f.GetValue(target)));
                }
            }
            return target;
        }
    }
}
