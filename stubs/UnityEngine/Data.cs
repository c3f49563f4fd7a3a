// Stand-in of the Unity engine (not Unity's code): files, saved preferences, JSON, resources,
// scenes and events. There is no device: sounds and screenshots are printed lines and empty files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Under the user's config folder, as the Unity player keeps it on Linux.</summary>
        public static string persistentDataPath
        {
            get
            {
                string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
                if (string.IsNullOrEmpty(config))
                    config = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? ".", ".config");
                // The company and product folders are fixed names here, where Unity uses the
                // project's own company and product names.
                string path = Path.Combine(config, "unity3d", "DefaultCompany", "Program");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

        static Store Prefs
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        internal static void Forget() { store = null; }

        /// <summary>
        /// Every SetInt and SetString writes the whole file at once. Unity keeps changes in memory
        /// until PlayerPrefs.Save or quit.
        /// </summary>
        static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }

        public static bool HasKey(string key) { return Prefs.ints.ContainsKey(key) || Prefs.strings.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Prefs.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Prefs.ints[key] = value;
            Save();
        }

        public static string GetString(string key)
        {
            string value;
            return Prefs.strings.TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Prefs.strings[key] = value;
            Save();
        }
    }

    /// <summary>As Unity's: the public fields of serialisable classes, lists and arrays.</summary>
    public static class JsonUtility
    {

        public static string ToJson(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    Write(writer, obj, obj.GetType());
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return (T)Read(doc.RootElement, typeof(T));
        }

        static IEnumerable<FieldInfo> Serialised(Type type)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (Cloner.Serialised(f))
                    yield return f;
        }

        static Type ElementType(Type type)
        {
            return type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
        }

        static void Write(Utf8JsonWriter w, object value, Type type)
        {
            if (type == typeof(string)) w.WriteStringValue((string)value ?? "");
            else if (type == typeof(bool)) w.WriteBooleanValue((bool)value);
            else if (type == typeof(float)) w.WriteNumberValue((float)value);
            else if (type == typeof(int) || type.IsEnum) w.WriteNumberValue(Convert.ToInt32(value));
            else if (typeof(IList).IsAssignableFrom(type))
            {
                w.WriteStartArray();
                if (value != null)
                    foreach (object item in (IList)value) Write(w, item, ElementType(type));
                w.WriteEndArray();
            }
            else
            {
                if (value == null) value = Cloner.Create(type);
                w.WriteStartObject();
                foreach (FieldInfo f in Serialised(type))
                {
                    w.WritePropertyName(f.Name);
                    Write(w, f.GetValue(value), f.FieldType);
                }
                w.WriteEndObject();
            }
        }

        static object Read(JsonElement e, Type type)
        {
            if (type == typeof(string)) return e.GetString();
            if (type == typeof(bool)) return e.GetBoolean();
            if (type == typeof(float)) return e.GetSingle();
            if (type == typeof(int)) return e.GetInt32();
            if (type.IsEnum) return Enum.ToObject(type, e.GetInt32());
            if (typeof(IList).IsAssignableFrom(type))
            {
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(ElementType(type)));
                foreach (JsonElement item in e.EnumerateArray()) list.Add(Read(item, ElementType(type)));
                if (!type.IsArray) return list;
                Array array = Array.CreateInstance(type.GetElementType(), list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            object obj = Cloner.Create(type);
            foreach (FieldInfo f in Serialised(type))
            {
                JsonElement field;
                if (e.TryGetProperty(f.Name, out field)) f.SetValue(obj, Read(field, f.FieldType));
            }
            return obj;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.* beside the program; null where there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
            if (files.Length == 0) return null;
            // Only text is read. For any T that is not TextAsset or one of its bases, the cast
            // gives null, where Unity would load a sprite, clip or other asset of that type.
            return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(files[0]) } as T;
        }
    }

    public static class ScreenCapture
    {
        /// <summary>Nothing is drawn, so the screenshot is an empty placeholder file.</summary>
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, new byte[0]);
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>No device plays anything, so no clip is ever still playing.</summary>
        public bool isPlaying { get { return false; } }

        public void Play()
        {
            Console.WriteLine("[music] " + (clip != null ? clip.name : ""));
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Console.WriteLine("[sound] " + (clip != null ? clip.name : ""));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { Host.Load(sceneBuildIndex); }

        /// <summary>
        /// A name with no registered scene makes First throw InvalidOperationException. Unity logs
        /// an error instead and keeps the current scene.
        /// </summary>
        public static void LoadScene(string sceneName) { Host.Load(Host.SceneIndex(sceneName)); }

        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.activeScene }; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}
