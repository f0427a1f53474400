// Stand-in for the Unity engine's value types and static services (UnityEngine.dll).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##}, {w:0.##})";
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public static bool operator ==(Rect a, Rect b) => a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
        public static bool operator !=(Rect a, Rect b) => !(a == b);
        public override bool Equals(object o) => o is Rect r && this == r;
        public override int GetHashCode() => (x, y, width, height).GetHashCode();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color Lerp(Color x, Color y, float t) => new Color(Mathf.Lerp(x.r, y.r, t), Mathf.Lerp(x.g, y.g, t), Mathf.Lerp(x.b, y.b, t), Mathf.Lerp(x.a, y.a, t));
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Round(float f) => (float)Math.Round(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Clamp01(float f) => f < 0 ? 0 : f > 1 ? 1 : f;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Random
    {
        // The maximum is excluded.
        public static int Range(int min, int max) => Engine.random.Next(min, max);
        /// <summary>
        /// The maximum is excluded here too, since NextDouble stays below 1, unlike Unity, whose
        /// float Range can return the maximum.
        /// </summary>
        public static float Range(float min, float max) => min + (float)Engine.random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, with a fixed starting size, unlike Unity, where Screen.width and height
        /// are read-only.
        /// </summary>
        public static int width { get; set; } = 640;
        public static int height { get; set; } = 960;
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        /// <summary>
        /// Settable here, unlike Unity, where platform is read-only.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        /// <summary>
        /// Only logs the URL, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) => Engine.Log("OpenURL " + url);
        /// <summary>
        /// Only logs and sets the flag, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit() { Engine.Log("Application.Quit"); Engine.quit = true; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        // True in the one frame after the key's release.
        public static bool GetKeyUp(KeyCode key) => Engine.keyUp == key;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message?.ToString());
    }

    // Kept in a plain text file, a line a key: name, i or s, value.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static string path
        {
            get => file;
            set
            {
                file = value;
                values.Clear();
                if (!File.Exists(value)) return;
                foreach (string line in File.ReadAllLines(value))
                {
                    string[] p = line.Split('\t', 3);
                    if (p.Length == 3) values[p[0]] = p[1] == "i" ? int.Parse(p[2]) : (object)p[2];
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        /// <summary>
        /// Each set rewrites the file at once, unlike Unity, which writes on Save or on quitting.
        /// </summary>
        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static void SetString(string key, string value) { values[key] = value; Save(); }

        public static void Save()
        {
            if (file == null) return;
            var lines = new List<string>();
            foreach (var kv in values) lines.Add(kv.Key + "\t" + (kv.Value is int ? "i" : "s") + "\t" + kv.Value);
            File.WriteAllLines(file, lines);
        }
    }
}
