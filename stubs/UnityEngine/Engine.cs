// Stand-in for Unity's static services that the game's scripts call: Time, PlayerPrefs (saved to
// a file in the working folder), Random, Application, Input, Debug, WaitForSeconds, and the
// inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.PlayerLoop;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Each frame is this long: a fixed deltaTime.</summary>
        public static float unscaledDeltaTime => 0.02f;
        public static float timeScale = 1f;
        public static float deltaTime => unscaledDeltaTime * timeScale;
        /// <summary>Scaled game time since the start.</summary>
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.txt";
        internal static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => Values.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "=" + p.Value));
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>The top is excluded, as in Unity's integer Range.</summary>
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Application
    {
        /// <summary>True until Quit, which ends the host's loop.</summary>
        public static bool isPlaying { get; internal set; } = true;
        /// <summary>Every scene is local, so each is fully streamed in.</summary>
        public static float GetStreamProgressForLevel(int levelIndex) => 1f;
        public static void Quit() => isPlaying = false;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Frames.keys.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HideInInspector : Attribute { }

    public class Header : Attribute
    {
        public Header(string header) { }
    }
}
