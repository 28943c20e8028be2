// Stand-in for the Unity engine's value types, input, time, logging and saved preferences, which do
// not run here: only the members the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Rect
    {
        public float width;
    }

    public class TextAsset
    {
        public string text { get; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public enum KeyCode { A, D, M, W }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), heldLastFrame = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        // True only on the frame the key went down.
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>The host holds a key down or lets it go; frames see the change from the next one.</summary>
        public static void setKey(KeyCode key, bool pressed)
        {
            if (pressed)
                held.Add(key);
            else
                held.Remove(key);
        }

        internal static void nextFrame()
        {
            down.Clear();
            down.UnionWith(held.Except(heldLastFrame));
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(held);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Min(float a, float b) => Math.Min(a, b);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Keeps its values in playerprefs.txt in the current folder, one key=value a line, written on
    /// every change, so the next start reads what the last one saved.
    /// </summary>
    public static class PlayerPrefs
    {
        const string file = "playerprefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> saved => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue) => saved.TryGetValue(key, out var value) ? int.Parse(value) : defaultValue;

        public static string GetString(string key, string defaultValue) => saved.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            saved[key] = value;
            save();
        }

        public static void DeleteAll()
        {
            saved.Clear();
            save();
        }

        static void save() => File.WriteAllLines(file, saved.Select(pair => pair.Key + "=" + pair.Value));
    }
}
