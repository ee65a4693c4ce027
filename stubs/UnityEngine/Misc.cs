// Stand-in for the Unity engine's smaller services (Time, PlayerPrefs, Application, Input, Resources, Debug, Camera, audio, animation, rendering holders, attributes): not the engine itself.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        static double timeSum, unscaledSum;

        public static float deltaTime { get; private set; } = 0.02f;
        public static float unscaledDeltaTime { get; private set; } = 0.02f;
        public static float fixedDeltaTime { get; private set; } = 0.02f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get => scale; set => scale = value < 0f ? 0f : value; }

        internal static void BeginFrame(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            // In Unity, fixedDeltaTime is its own settable interval that timeScale leaves alone.
            // Here deltaTime and fixedDeltaTime are both set to the same scaled step every frame.
            deltaTime = fixedDeltaTime = step * scale;
            timeSum += deltaTime;
            unscaledSum += step;
            time = (float)timeSum;
            unscaledTime = (float)unscaledSum;
        }
    }

    // Kept in the file named by PLAYERPREFS_FILE (default "playerprefs.prefs"), written on every change.
    public static class PlayerPrefs
    {
        sealed class Entry { internal char kind; internal int i; internal float f; internal string s; }

        static Dictionary<string, Entry> data;
        static string loadedFrom;

        static string FileName
        {
            get
            {
                var v = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                return string.IsNullOrEmpty(v) ? "playerprefs.prefs" : v;
            }
        }

        static Dictionary<string, Entry> Data
        {
            get
            {
                var file = FileName;
                if (data != null && file == loadedFrom) return data;
                loadedFrom = file;
                data = new Dictionary<string, Entry>();
                if (File.Exists(file))
                    foreach (var line in File.ReadAllLines(file))
                    {
                        var parts = line.Split('\t');
                        if (parts.Length != 3 || parts[0].Length != 1) continue;
                        var e = new Entry { kind = parts[0][0] };
                        var v = Unescape(parts[2]);
                        if (e.kind == 'i') e.i = int.Parse(v, CultureInfo.InvariantCulture);
                        else if (e.kind == 'f') e.f = float.Parse(v, CultureInfo.InvariantCulture);
                        else e.s = v;
                        data[Unescape(parts[1])] = e;
                    }
                return data;
            }
        }

        static string Escape(string s) =>
            s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int k = 0; k < s.Length; k++)
            {
                char c = s[k];
                if (c == '\\' && k + 1 < s.Length)
                {
                    char n = s[++k];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        static void Write()
        {
            var d = Data;
            var keys = new List<string>(d.Keys);
            keys.Sort(StringComparer.Ordinal);
            var sb = new StringBuilder();
            foreach (var k in keys)
            {
                var e = d[k];
                string v = e.kind == 'i' ? e.i.ToString(CultureInfo.InvariantCulture)
                    : e.kind == 'f' ? e.f.ToString("R", CultureInfo.InvariantCulture) : e.s;
                sb.Append(e.kind).Append('\t').Append(Escape(k)).Append('\t').Append(Escape(v)).Append('\n');
            }
            var file = loadedFrom;
            var dir = Path.GetDirectoryName(Path.GetFullPath(file));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            var tmp = file + ".tmp";
            File.WriteAllText(tmp, sb.ToString());
            File.Move(tmp, file, true);
        }

        static Entry Get(string key, char kind) => Data.TryGetValue(key, out var e) && e.kind == kind ? e : null;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i')?.i ?? defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, 'f')?.f ?? defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's')?.s ?? defaultValue;

        /// <summary>
        /// Unity keeps changes in memory until PlayerPrefs.Save or quit. Here every Set, DeleteKey
        /// and DeleteAll call rewrites the whole file through Write.
        /// </summary>
        public static void SetInt(string key, int value) { Data[key] = new Entry { kind = 'i', i = value }; Write(); }
        public static void SetFloat(string key, float value) { Data[key] = new Entry { kind = 'f', f = value }; Write(); }
        public static void SetString(string key, string value) { Data[key] = new Entry { kind = 's', s = value ?? "" }; Write(); }

        public static bool HasKey(string key) => Data.ContainsKey(key);

        public static void DeleteKey(string key) { if (Data.Remove(key)) Write(); }

        public static void DeleteAll() { Data.Clear(); Write(); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public static NetworkReachability internetReachability => Host.Reachability;

        /// <summary>
        /// Unity loads the named scene. Here the name is only recorded in Host.PendingLevel and
        /// printed.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Host.PendingLevel = name;
            Console.Out.WriteLine("LoadLevel: " + name);
        }

        public static void LoadLevel(int index) => LoadLevel(index.ToString(CultureInfo.InvariantCulture));
    }

    public enum KeyCode { P = 112 }

    public static class Input
    {
        // Keys pressed (Host.PressKey) for the coming frame; released at its end.
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.Resources.TryGetValue(path, out var o) ? o : null;
    }

    public struct LayerMask
    {
        /// <summary>
        /// Unity returns the index of any layer defined in the project. Here only the built-in
        /// "Water" layer is known, and every other name gives -1.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == "Water" ? 4 : -1;
    }

    public static class Debug
    {
        static string Text(object message) => message?.ToString() ?? "Null";

        public static void Log(object message) => Console.Out.WriteLine(Text(message));
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + Text(message));
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + Text(message));
        /// <summary>
        /// Unity draws this line in the Scene view; here the body is empty.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Nothing = 4 }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

        // The first Camera on an active scene object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var go in Host.objects)
                    if (go.CompareTag("MainCamera") && go.Live)
                    {
                        // Unity picks the first enabled camera tagged MainCamera. This loop never
                        // looks at the camera component's enabled flag.
                        var cam = go.GetComponent<Camera>();
                        if (cam is not null) return cam;
                    }
                return null;
            }
        }
    }

    public static class RenderSettings
    {
        public static Color fogColor = Color.gray;
        public static float fogDensity = 0.01f;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        [NonSerialized] public int playCount;

        /// <summary>
        /// Unity starts playing the clip; here the call only counts in playCount.
        /// </summary>
        public void Play() { playCount++; }
    }

    public class Animator : Behaviour
    {
        // Parameters as set.
        [NonSerialized] public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
    }

    public class Animation : Behaviour
    {
        // The clip last played or cross-faded to.
        [NonSerialized] public string current;

        /// <summary>
        /// Unity returns false when no clip of that name exists. Here any name is accepted and true
        /// is returned.
        /// </summary>
        public bool Play(string animation) { current = animation; return true; }
        public void CrossFade(string animation) { current = animation; }
    }

    public class Mesh : Object { }

    public class Material : Object { }

    public class Sprite : Object { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// In Unity, reading mesh gives the object its own copy of sharedMesh. Here both properties
        /// name the same Mesh.
        /// </summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class Tree : Component { }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
}
