// Stand-in for Unity's Resources: assets read from the Resources folder beside the binaries (headless engine stand-in).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// A path has no extension; the file's extension gives the asset: .png/.jpg a Texture2D (or a Sprite
    /// when one is asked for), .wav an AudioClip, .txt/.bytes/.json a TextAsset, and a text file asked
    /// for as a ScriptableObject type that object with its fields filled from the file's JSON.
    /// </summary>
    public static class Resources
    {
        static readonly string[] ImageFiles = { ".png", ".jpg", ".jpeg" };
        static readonly string[] TextFiles = { ".txt", ".bytes", ".json" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(full);
            foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase))
                {
                    Object asset = LoadFile(file, systemTypeInstance);
                    if (asset != null) return asset;
                }
            }
            return null;
        }

        /// <summary>
        /// Every asset of type T in the folder and below it, by file name.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => LoadFile(f, typeof(T)) as T).Where(a => a != null).ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            // Only the cache entries holding this object are removed, so a later Load builds a new
            // object while this one stays usable; Unity instead frees the asset's loaded data.
            foreach (string key in cache.Where(kv => ReferenceEquals(kv.Value, assetToUnload)).Select(kv => kv.Key).ToList())
            {
                cache.Remove(key);
            }
        }

        /// <summary>
        /// Nothing to free: assets still referenced stay loaded, as in Unity.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }

        static Object LoadFile(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            // Only these image, .wav and text extensions load; Unity also imports other formats,
            // such as .ogg or .mp3 audio, and never builds a ScriptableObject from a text file.
            Type kind = ImageFiles.Contains(ext) ? (type == typeof(Sprite) ? typeof(Sprite) : typeof(Texture2D))
                : ext == ".wav" ? typeof(AudioClip)
                : !TextFiles.Contains(ext) ? null
                : typeof(ScriptableObject).IsAssignableFrom(type) ? type : typeof(TextAsset);
            if (kind == null || !type.IsAssignableFrom(kind)) return null;

            string key = file + "|" + kind.FullName;
            Object asset;
            if (cache.TryGetValue(key, out asset) && asset) return asset;
            asset = Create(file, kind);
            if (asset == null) return null;
            asset.name = Path.GetFileNameWithoutExtension(file);
            cache[key] = asset;
            return asset;
        }

        static Object Create(string file, Type kind)
        {
            if (kind == typeof(Sprite))
            {
                var texture = (Texture2D)LoadFile(file, typeof(Texture2D));
                return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
            byte[] data = File.ReadAllBytes(file);
            if (kind == typeof(Texture2D))
            {
                var texture = new Texture2D(2, 2);
                if (!texture.LoadImage(data)) Debug.LogError("Could not decode image " + file);
                return texture;
            }
            // The clip carries only its length in seconds, read from the WAV header, and no
            // samples are decoded, whereas a Unity AudioClip holds the sound data.
            if (kind == typeof(AudioClip)) return new AudioClip { length = WavLength(data) };
            if (kind == typeof(TextAsset)) return new TextAsset(data);
            try
            {
                using (JsonDocument json = JsonDocument.Parse(data))
                {
                    return (Object)FromJson(json.RootElement, kind);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Could not read " + kind.Name + " from " + file + ": " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Seconds of sound in a WAV file: the data chunk's size over the byte rate in its fmt chunk.
        /// </summary>
        static float WavLength(byte[] data)
        {
            int byteRate = 0;
            for (int i = 12; i + 8 <= data.Length; )
            {
                string id = Encoding.ASCII.GetString(data, i, 4);
                int size = BitConverter.ToInt32(data, i + 4);
                if (id == "fmt " && i + 20 <= data.Length) byteRate = BitConverter.ToInt32(data, i + 16);
                if (id == "data") return byteRate > 0 ? (float)Math.Min(size, data.Length - i - 8) / byteRate : 0f;
                i += 8 + size + (size & 1);
            }
            return 0f;
        }

        /// <summary>
        /// A value of the given type from JSON, as Unity serializes it: objects fill their public and
        /// [SerializeField] fields by name; Vector2/3 are {"x","y","z"} and Color {"r","g","b","a"}
        /// (or arrays); lists and arrays; enums by name or number.
        /// </summary>
        static object FromJson(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
            if (type == typeof(bool)) return json.ValueKind == JsonValueKind.True || (json.ValueKind == JsonValueKind.Number && json.GetDouble() != 0);
            if (type.IsEnum) return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString(), true) : Enum.ToObject(type, json.GetInt64());
            if (type.IsPrimitive) return Convert.ChangeType(Number(json), type, CultureInfo.InvariantCulture);
            if (type == typeof(Vector2)) return new Vector2(Part(json, "x", 0, 0f), Part(json, "y", 1, 0f));
            if (type == typeof(Vector3)) return new Vector3(Part(json, "x", 0, 0f), Part(json, "y", 1, 0f), Part(json, "z", 2, 0f));
            if (type == typeof(Color)) return new Color(Part(json, "r", 0, 0f), Part(json, "g", 1, 0f), Part(json, "b", 2, 0f), Part(json, "a", 3, 1f));
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(type.GetElementType(), json.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in json.EnumerateArray()) array.SetValue(FromJson(item, type.GetElementType()), i++);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in json.EnumerateArray()) list.Add(FromJson(item, type.GetGenericArguments()[0]));
                return list;
            }
            object obj = Activator.CreateInstance(type, true);
            foreach (FieldInfo field in Cloner.Fields(type))
            {
                JsonElement value;
                if (json.TryGetProperty(field.Name, out value)) field.SetValue(obj, FromJson(value, field.FieldType));
            }
            return obj;
        }

        static double Number(JsonElement json)
        {
            return json.ValueKind == JsonValueKind.String ? double.Parse(json.GetString(), CultureInfo.InvariantCulture) : json.GetDouble();
        }

        static float Part(JsonElement json, string name, int index, float missing)
        {
            JsonElement value;
            if (json.ValueKind == JsonValueKind.Array) return index < json.GetArrayLength() ? (float)Number(json[index]) : missing;
            return json.TryGetProperty(name, out value) ? (float)Number(value) : missing;
        }
    }
}
