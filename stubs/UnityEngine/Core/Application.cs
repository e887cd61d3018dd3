// Stands in for Unity 5's Application, SceneManagement, PlayerPrefs (kept in memory and in PlayerPrefs.FilePath),
// Resources (files under Engine.ResourcesRoot), TextAsset, Screen and QualitySettings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class Application
    {
        public static string loadedLevelName { get { return Engine.activeScene; } }

        public static void LoadLevel(string name) { Engine.LoadScene(name); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadSceneAsync(name); }

        internal static string SceneName(int index) { return index >= 0 && index < Engine.sceneOrder.Count ? Engine.sceneOrder[index] : "#" + index; }

        public static void Quit() { Engine.Quit(); }
    }

    public sealed class PlayerPrefs
    {
        public static string FilePath;
        static Dictionary<string, object> values = new Dictionary<string, object>();
        internal static void LoadFile()
        {
            values.Clear();
            if (FilePath == null || !File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] p = line.Split(new[] { '\t' }, 3);
                if (p.Length < 3) continue;
                string key = Uri.UnescapeDataString(p[1]), text = Uri.UnescapeDataString(p[2]);
                if (p[0] == "int") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                else if (p[0] == "float") values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                else values[key] = text;
            }
        }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value ?? ""; }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }

        public static IEnumerable<KeyValuePair<string, object>> All() { return values.OrderBy(p => p.Key, StringComparer.Ordinal); }

        public static void Save()
        {
            if (FilePath == null) return;
            var lines = All().Select(p => (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + Uri.EscapeDataString(p.Key) + "\t"
                + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            File.WriteAllLines(FilePath, lines);
        }
    }

    public class TextAsset : Object
    {
        internal byte[] data = new byte[0];

        public TextAsset() { }
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }

        public string text { get { return new StreamReader(new MemoryStream(data), true).ReadToEnd(); } }
        public override string ToString() { return text; }
    }

    public sealed class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] images = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".gif", ".bmp", ".tif", ".exr" };
        static readonly string[] sounds = { ".wav", ".mp3", ".ogg", ".aif", ".aiff" };

        static string Rel(string file) { return Path.GetRelativePath(Engine.ResourcesRoot, file).Replace('\\', '/'); }

        static IEnumerable<string> Files(string dir)
        {
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal) : Enumerable.Empty<string>();
        }

        static Type DefaultType(string ext)
        {
            ext = ext.ToLowerInvariant();
            return images.Contains(ext) ? typeof(Texture2D) : sounds.Contains(ext) ? typeof(AudioClip) : typeof(TextAsset);
        }

        static Object Make(string file, Type type)
        {
            string ext = Path.GetExtension(file);
            if (type == null || type == typeof(Object)) type = DefaultType(ext);
            else if (type == typeof(Texture)) type = typeof(Texture2D);
            // Only TextAsset, Sprite, Texture2D and AudioClip can be made here, and any other
            // requested type, such as a GameObject prefab, gives null, whereas Unity loads any
            // asset type.
            if (type != typeof(TextAsset) && type != typeof(Sprite) && type != typeof(Texture2D) && type != typeof(AudioClip)) return null;
            Type kind = DefaultType(ext);
            if (kind != typeof(TextAsset) && kind != (type == typeof(AudioClip) ? type : typeof(Texture2D)) || type == typeof(TextAsset) && kind != type) return null;
            string key = Rel(file) + "|" + type.Name;
            Object asset;
            if (cache.TryGetValue(key, out asset) && asset) return asset;
            string name = Path.GetFileNameWithoutExtension(file);
            if (type == typeof(TextAsset)) asset = new TextAsset { data = File.ReadAllBytes(file) };
            else if (type == typeof(AudioClip)) asset = AudioClip.FromFile(file, name);
            else if (type == typeof(Sprite)) asset = Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
            else asset = new Texture2D(1, 1);
            asset.name = name;
            cache[key] = asset;
            return asset;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Engine.ResourcesRoot, path));
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, name + ".*").Where(f => !f.EndsWith(".meta") && Path.GetFileNameWithoutExtension(f) == name).OrderBy(f => f, StringComparer.Ordinal))
            {
                Object o = Make(f, systemTypeInstance);
                if (o != null) return o;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string full = Path.Combine(Engine.ResourcesRoot, path);
            var found = Files(full).Select(f => Make(f, systemTypeInstance)).Where(o => o != null).ToList();
            Object single = Load(path, systemTypeInstance);
            if (single != null && !found.Contains(single)) found.Insert(0, single);
            return found.ToArray();
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public sealed class Screen
    {
        /// <summary>
        /// The size starts at 1280x720 and changes only through the internal setters, and
        /// refreshRate is always 60, whereas Unity reports the actual window and display.
        /// </summary>
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
    }

    public sealed class QualitySettings
    {
        static int level = 5;
        /// <summary>
        /// The list is always Unity's six default level names, and the level starts at the last;
        /// Unity reads both from the project's quality settings.
        /// </summary>
        public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        /// <summary>
        /// applyExpensiveChanges is ignored here; in Unity it decides whether costly changes such
        /// as anti-aliasing are applied at once.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, names.Length - 1); }
        public static void IncreaseLevel(bool applyExpensiveChanges) { SetQualityLevel(level + 1); }
        public static void DecreaseLevel(bool applyExpensiveChanges) { SetQualityLevel(level - 1); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        internal string sceneName;
        public string name { get { return sceneName; } }
        public GameObject[] GetRootGameObjects() { return Engine.Objects().Where(g => g.transform.parentT == null).ToArray(); }
    }

    public class SceneManager
    {
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void RaiseLoaded() { if (sceneLoaded != null) sceneLoaded(GetActiveScene(), LoadSceneMode.Single); }

        public static Scene GetActiveScene() { return new Scene { sceneName = Engine.activeScene }; }
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(Application.SceneName(sceneBuildIndex)); }
        /// <summary>
        /// mode is ignored and the scene always replaces the current one; Unity also offers
        /// additive loading.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.LoadScene(sceneName); }
    }
}
