// Stand-in for Unity's JsonUtility (Unity's serialization rules, done with Newtonsoft.Json) and
// PlayerPrefs (a JSON file under Application.persistentDataPath).
#pragma warning disable SYSLIB0050 // FieldInfo.IsNotSerialized / Type.IsSerializable mirror Unity's [NonSerialized]/[Serializable] rules
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>Which fields Unity serializes, shared by JsonUtility, Instantiate and the placeholder rule.</summary>
    internal static class SerializedFields
    {
        static readonly Dictionary<Type, FieldInfo[]> s_cache = new Dictionary<Type, FieldInfo[]>();
        const BindingFlags Decl = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Public or [SerializeField] instance fields, base classes first, stopping at the engine's base classes.</summary>
        internal static FieldInfo[] Of(Type type)
        {
            lock (s_cache)
            {
                if (s_cache.TryGetValue(type, out var r)) return r;
                var chain = new List<Type>();
                for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                    chain.Insert(0, t);
                var list = new List<FieldInfo>();
                foreach (var t in chain)
                    foreach (var f in t.GetFields(Decl))
                    {
                        if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                        if (f.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                        if (!IsSerializableType(f.FieldType, true)) continue;
                        list.Add(f);
                    }
                return s_cache[type] = list.ToArray();
            }
        }

        internal static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsInterface) return false;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
            if (t.IsGenericTypeDefinition || t.IsAbstract) return false;
            if (t.IsGenericType && typeof(IDictionary).IsAssignableFrom(t)) return false;
            return t.IsSerializable || (t.Namespace != null && t.Namespace.StartsWith("UnityEngine") && t.IsValueType);
        }
        internal static bool IsPlainSerializableClass(Type t)
        {
            return t.IsClass && t != typeof(string) && !t.IsArray && !typeof(Object).IsAssignableFrom(t) && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                && IsSerializableType(t, false) && !t.IsAbstract;
        }
        internal static object NewInstance(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }
        internal static object EmptyFor(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (IsPlainSerializableClass(t)) return NewInstance(t);
            return null;
        }

        /// <summary>Unity never leaves serialized strings, lists, arrays or nested serializable objects null.</summary>
        internal static void Normalize(object obj, int depth = 0)
        {
            if (obj == null || depth > 10) return;
            foreach (var f in Of(obj.GetType()))
            {
                var ft = f.FieldType;
                if (typeof(Object).IsAssignableFrom(ft) || ft.IsPrimitive || ft.IsEnum) continue;
                var v = f.GetValue(obj);
                if (v == null) { v = EmptyFor(ft); if (v == null) continue; f.SetValue(obj, v); }
                if (v is IList list && !(v is string))
                {
                    var et = ft.IsArray ? ft.GetElementType() : ft.GetGenericArguments()[0];
                    if (!IsPlainSerializableClass(et) && et != typeof(string)) continue;
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] == null) list[i] = EmptyFor(et);
                        else if (et != typeof(string)) Normalize(list[i], depth + 1);
                    }
                }
                else if (IsPlainSerializableClass(ft) || (ft.IsValueType && !ft.IsPrimitive && ft.Namespace?.StartsWith("UnityEngine") != true))
                {
                    Normalize(v, depth + 1);
                    if (ft.IsValueType) f.SetValue(obj, v);
                }
            }
        }
    }

    /// <summary>Newtonsoft contract: Unity's serialized fields only, never properties; null strings/lists/objects written empty.</summary>
    internal sealed class UnityContractResolver : DefaultContractResolver
    {
        internal static readonly UnityContractResolver Instance = new UnityContractResolver();
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            // Fields of UnityEngine.Object types are left out of the JSON entirely. Unity's
            // JsonUtility writes such a reference as an object holding its instance ID.
            return SerializedFields.Of(objectType).Where(f => !typeof(Object).IsAssignableFrom(f.FieldType)).Cast<MemberInfo>().ToList();
        }
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var p = base.CreateProperty(member, memberSerialization);
            var f = (FieldInfo)member;
            p.PropertyName = f.Name;
            p.Readable = true; p.Writable = true;
            p.ValueProvider = new EmptyInsteadOfNull(f);
            p.ObjectCreationHandling = ObjectCreationHandling.Replace;
            return p;
        }
        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            var c = base.CreateObjectContract(objectType);
            if (c.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
                c.DefaultCreator = () => SerializedFields.NewInstance(objectType);
            c.ItemRequired = Required.Default;
            return c;
        }
        protected override JsonContract CreateContract(Type objectType)
        {
            // serializable classes are plain objects even when they implement IEnumerable
            if (SerializedFields.IsPlainSerializableClass(objectType) && typeof(IEnumerable).IsAssignableFrom(objectType) && !(objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(List<>)))
                return CreateObjectContract(objectType);
            return base.CreateContract(objectType);
        }

        sealed class EmptyInsteadOfNull : IValueProvider
        {
            readonly FieldInfo m_f;
            public EmptyInsteadOfNull(FieldInfo f) { m_f = f; }
            public void SetValue(object target, object value) { m_f.SetValue(target, value ?? SerializedFields.EmptyFor(m_f.FieldType)); }
            public object GetValue(object target) { return m_f.GetValue(target) ?? SerializedFields.EmptyFor(m_f.FieldType); }
        }
    }

    public static class JsonUtility
    {
        static JsonSerializerSettings Settings => new JsonSerializerSettings
        {
            ContractResolver = UnityContractResolver.Instance,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            MaxDepth = 64,
            FloatParseHandling = FloatParseHandling.Double,
        };

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var t = obj.GetType();
            if (t.IsPrimitive || t == typeof(string) || t.IsArray || typeof(IList).IsAssignableFrom(t)) return "{}";
            var sw = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
            using (var w = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
                JsonSerializer.Create(Settings).Serialize(w, obj);
            return sw.ToString();
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var obj = SerializedFields.NewInstance(type);
            obj = Populate(json, obj);
            return obj;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            Populate(json, objectToOverwrite);
        }
        static object Populate(string json, object target)
        {
            JToken tok;
            try { tok = JToken.Parse(json); }
            catch (JsonReaderException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            if (!(tok is JObject jo)) throw new ArgumentException("JSON must represent an object type.");
            var ser = JsonSerializer.Create(Settings);
            if (target.GetType().IsValueType)
            {
                target = jo.ToObject(target.GetType(), ser);
            }
            else using (var r = jo.CreateReader()) ser.Populate(r, target);
            SerializedFields.Normalize(target);
            return target;
        }
    }

    /// <summary>Kept in playerprefs.json under Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, JToken> s_cache;
        /// <summary>
        /// Here all PlayerPrefs live in one JSON file in the persistent data folder. Unity keeps
        /// them in a platform store, such as the Windows registry or a macOS preferences plist.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, JToken> Data
        {
            get
            {
                if (s_cache != null) return s_cache;
                s_cache = new Dictionary<string, JToken>();
                try
                {
                    if (File.Exists(FilePath))
                        foreach (var p in JObject.Parse(File.ReadAllText(FilePath)).Properties()) s_cache[p.Name] = p.Value;
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message); }
                return s_cache;
            }
        }
        static void Write()
        {
            var jo = new JObject();
            foreach (var kv in Data) jo[kv.Key] = kv.Value;
            var tmp = FilePath + ".tmp";
            File.WriteAllText(tmp, jo.ToString(Formatting.Indented));
            File.Move(tmp, FilePath, true);
        }
        /// <summary>
        /// Every set or delete rewrites the whole file at once, so Save adds nothing. Unity holds
        /// changes in memory and writes them on Save or when the application quits.
        /// </summary>
        static void Set(string key, JToken v) { if (key == null) throw new ArgumentNullException(nameof(key)); Data[key] = v; Write(); }

        public static void SetInt(string key, int value) { Set(key, new JObject { ["int"] = value }); }
        public static void SetFloat(string key, float value) { Set(key, new JObject { ["float"] = value }); }
        public static void SetString(string key, string value) { Set(key, new JObject { ["string"] = value ?? "" }); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return key != null && Data.TryGetValue(key, out var v) && v is JObject o && o["int"] != null ? (int)o["int"] : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            return key != null && Data.TryGetValue(key, out var v) && v is JObject o && o["float"] != null ? (float)o["float"] : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return key != null && Data.TryGetValue(key, out var v) && v is JObject o && o["string"] != null ? (string)o["string"] : defaultValue;
        }
        public static bool HasKey(string key) { return key != null && Data.ContainsKey(key); }
        public static void DeleteKey(string key) { if (key != null && Data.Remove(key)) Write(); }
        public static void DeleteAll() { Data.Clear(); Write(); }
        public static void Save() { Write(); }
    }
}
