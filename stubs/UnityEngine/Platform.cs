// Stand-in for the Unity engine (UnityEngine): Time, Input, KeyCode, Screen, Application,
// RuntimePlatform and Debug. The host sets the input between frames.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        None,
        Escape,
        Space
    }

    public static class Input
    {
        static readonly bool[] buttons = new bool[3], lastButtons = new bool[3];
        internal static readonly bool[] nextButtons = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>The input of the coming frame: down and up hold only in the frame the state changed.</summary>
        internal static void Settle()
        {
            buttons.CopyTo(lastButtons, 0);
            nextButtons.CopyTo(buttons, 0);
            lastKeys.Clear();
            lastKeys.UnionWith(keys);
            keys.Clear();
            keys.UnionWith(nextKeys);
        }

        internal static void Reset()
        {
            Array.Clear(nextButtons);
            nextKeys.Clear();
            Settle();
            Settle();
            mousePosition = Vector3.zero;
        }

        public static bool GetMouseButton(int button) => buttons[button];

        public static bool GetMouseButtonDown(int button) => buttons[button] && !lastButtons[button];

        public static bool GetMouseButtonUp(int button) => !buttons[button] && lastButtons[button];

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed here, while Unity reports the real size of the screen or
        /// window.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        LinuxPlayer,
        Android
    }

    public static class Application
    {
        public static event Action quitting;

        public static RuntimePlatform platform => RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer
            : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        public static bool isEditor => false;

        /// <summary>
        /// The entry assembly's version cut to two parts, where Unity returns the version set in
        /// the player settings.
        /// </summary>
        public static string version => Assembly.GetEntryAssembly()?.GetName().Version?.ToString(2);

        /// <summary>
        /// Only the quitting event is raised; nothing exits, unlike Unity's Quit in a player.
        /// </summary>
        public static void Quit() => quitting?.Invoke();

        internal static void Reset() => quitting = null;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
