// Stand-in for the Unity engine (not the engine itself): input fed by the host, time, and the console log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Alpha0, Alpha1, Alpha2, B, C, E, F, H, I, K, M, N, Q, R, S, U, V, W, X, Y,
        Keypad1, Keypad2, Keypad3, Keypad4, Keypad6, Keypad7, Keypad8, Keypad9
    }

    /// <summary>What the host feeds holds for the next frame only: a pressed key is down and held in it.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly HashSet<string> buttons = new HashSet<string>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetButtonDown(string button) => buttons.Contains(button);
        public static float GetAxis(string axis) => axes.TryGetValue(axis, out float value) ? value : 0f;

        public static void PressKey(KeyCode key) => keys.Add(key);
        public static void PressButton(string button) => buttons.Add(button);
        public static void SetAxis(string axis, float value) => axes[axis] = value;

        internal static void EndFrame()
        {
            keys.Clear();
            buttons.Clear();
            axes.Clear();
        }
    }

    /// <summary>Simulated time: every frame lasts 0.02 s, so runs repeat exactly.</summary>
    public static class Time
    {
        private static int frames;
        public static float deltaTime => 0.02f;
        public static float realtimeSinceStartup => frames * 0.02f;
        internal static void Advance() => frames++;
        internal static void Reset() => frames = 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}
