// Stand-in for the rest of UnityEngine that the scripts touch: PlayerPrefs (kept in a plain text
// file), audio that writes the clips it plays, rendering and effects that hold values only, Debug,
// Application and the attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        // The host's part: the file that Save writes and that is read back here at the start.
        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path))
                return;
            foreach (string[] f in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(f => f.Length == 3))
            {
                string v = Uri.UnescapeDataString(f[2]);
                values[Uri.UnescapeDataString(f[1])] = f[0] == "int" ? int.Parse(v, CultureInfo.InvariantCulture)
                    : f[0] == "float" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
            }
        }

        public static void Save()
        {
            if (file != null)
                File.WriteAllLines(file, values.Select(p => (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t"
                    + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out object v) && v is float f ? f : 0f;
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1f, pitch = 1f;

        // The listener's volume silences every source.
        public void PlayOneShot(AudioClip clip)
        {
            // The source's own volume, pitch and enabled state are ignored here, and only the
            // listener's volume decides whether the clip's name is written; Unity applies all of
            // them when it plays the clip.
            if (AudioListener.volume > 0f)
                Console.WriteLine("Sound: " + clip.name);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : new Vector2(0f, 0f);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer { }

    public static class Shader
    {
        internal static readonly HashSet<string> keywords = new HashSet<string>();

        public static void EnableKeyword(string keyword) => keywords.Add(keyword);
        public static void DisableKeyword(string keyword) => keywords.Remove(keyword);
        public static bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
    }

    public class Animator : Behaviour { }

    public class ParticleSystem : Component
    {
        float rate = 10f;

        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public float rateOverTime { get => system.rate; set => system.rate = value; }
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public static class Gizmos
    {
        // The host's part: the lines drawn in the last OnDrawGizmos pass.
        public static readonly List<(Vector3 from, Vector3 to, Color color)> lines = new List<(Vector3, Vector3, Color)>();

        public static Color color = new Color(1f, 1f, 1f, 1f);

        public static void DrawLine(Vector3 from, Vector3 to) => lines.Add((from, to, color));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Only writes the address to the console, whereas Unity opens it with the system's
        /// handler.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
        public static void Quit() => Host.quitRequested = true;
    }

    public sealed class HideInInspector : Attribute { }

    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public sealed class ExecuteInEditMode : Attribute { }

    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}
