// Stand-in for the parts of Unity that the mod uses: plain vectors and maths, keys that the host sets
// for each frame, and a log that writes to standard error. No engine.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 right => new Vector2(1f, 0f);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => a * d;

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * Math.Max(0f, Math.Min(1f, t));

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1f, 1f, 1f);
    }

    public static class Mathf
    {
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Sin(float f) => (float)Math.Sin(f);
    }

    public enum KeyCode { G, K }

    // The host sets the keys held in each frame by their names ("k", "g", "w" ...).
    public static class Input
    {
        static HashSet<string> now = new HashSet<string>(), before = new HashSet<string>();

        public static void SetKeys(IEnumerable<string> held)
        {
            before = now;
            now = new HashSet<string>(held);
        }

        public static bool GetKey(string name) => now.Contains(name);

        public static bool GetKeyDown(KeyCode key)
        {
            string name = key.ToString().ToLowerInvariant();
            return now.Contains(name) && !before.Contains(name);
        }
    }

    public static class Debug
    {
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    public static class Random { }
}

namespace UnityEngine.SocialPlatforms { static class Placeholder { } }
