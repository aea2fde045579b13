// Stand-in for Unity's engine: Resources (read from the Resources folder beside the program) and TextAsset.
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
    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset(string text) { m_Text = text ?? ""; }
        public string text => m_Text;
    }

    // Paths are relative to the Resources folder, without extension. TextAsset: any text file;
    // ScriptableObject: <path>.json holding its serialized fields; AudioClip and Sprite: a blank
    // placeholder for any file of that path. A path loads the same object each time (until Host.Reset).
    public static class Resources
    {
        static readonly Dictionary<string, List<Object>> cache = new Dictionary<string, List<Object>>();
        static readonly string[] binary = { ".png", ".jpg", ".jpeg", ".psd", ".tga", ".wav", ".mp3", ".ogg", ".ttf", ".otf", ".prefab", ".asset", ".mat" };

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void ClearCache() => cache.Clear();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
                if (string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase))
                {
                    Object o = FromFile(file, type);
                    if (o != null) return o;
                }
            return null;
        }

        // Every asset of type T in the folder and its subfolders.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => FromFile(f, typeof(T)) as T).Where(o => o != null).ToArray();
        }

        static Object FromFile(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (ext == ".meta") return null;
            string key = Path.ChangeExtension(Path.GetFullPath(file), null).ToLowerInvariant();
            if (!cache.TryGetValue(key, out List<Object> loaded)) cache[key] = loaded = new List<Object>();
            Object o = loaded.FirstOrDefault(x => x != null && type.IsInstanceOfType(x));
            if (o != null) return o;

            string name = Path.GetFileNameWithoutExtension(file);
            // Any requested type that TextAsset fits, Object included, reads a file outside the
            // binary list as text, so an unlisted extension loads as a TextAsset; Unity imports
            // text assets only from a set of known extensions.
            if (type.IsAssignableFrom(typeof(TextAsset)) && !binary.Contains(ext))
                o = new TextAsset(File.ReadAllText(file));
            else if (type == typeof(AudioClip))
                o = new AudioClip(name, 1f);
            else if (type == typeof(Sprite))
                o = new Sprite(name);
            else if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && ext == ".json")
            {
                o = (Object)Activator.CreateInstance(type, true);
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                    Populate(o, doc.RootElement);
            }
            if (o == null) return null;
            o.name = name;
            loaded.Add(o);
            return o;
        }

        // Serialized fields as Unity: public or [SerializeField], not static, readonly or [NonSerialized].
        static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (; t != null && t != typeof(object) && (t.IsValueType || t.Assembly != typeof(Object).Assembly); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        yield return f;
        }

        static void Populate(object target, JsonElement json)
        {
            if (json.ValueKind != JsonValueKind.Object) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
                if (json.TryGetProperty(f.Name, out JsonElement value))
                    f.SetValue(target, Convert(value, f.FieldType));
        }

        static object Convert(JsonElement json, Type t)
        {
            if (t == typeof(string)) return json.ValueKind == JsonValueKind.String ? json.GetString() : json.ValueKind == JsonValueKind.Null ? "" : json.GetRawText();
            // A field that refers to another asset is filled by loading the JSON string as a
            // Resources path, where Unity's serialized references point to assets by file and
            // GUID; any other JSON value leaves the field null.
            if (typeof(Object).IsAssignableFrom(t))
                return json.ValueKind == JsonValueKind.String ? Load(json.GetString(), t) : null;
            if (t.IsEnum)
                return json.ValueKind == JsonValueKind.String ? Enum.Parse(t, json.GetString(), true) : Enum.ToObject(t, json.GetInt64());
            if (t == typeof(bool)) return json.ValueKind == JsonValueKind.True;
            if (t.IsPrimitive || t == typeof(decimal))
                return System.Convert.ChangeType(json.ValueKind == JsonValueKind.String ? decimal.Parse(json.GetString(), CultureInfo.InvariantCulture) : json.GetDecimal(), t, CultureInfo.InvariantCulture);
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type item = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                if (json.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement e in json.EnumerateArray()) list.Add(Convert(e, item));
                if (!t.IsArray) return list;
                Array array = Array.CreateInstance(item, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            // Any other class or struct is built and filled field by field, whether or not it is
            // marked Serializable, which Unity requires of custom classes.
            object o = Activator.CreateInstance(t, true);
            Populate(o, json);
            return o;
        }
    }
}
