// Stand-in for UnityEngine's legacy Input (the engine is not available here): the host sets keys, buttons, axes and the mouse position for the next frame; Down and Up come from the frame before.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { C = 99, X = 120, Z = 122, Space = 32, RightControl = 305, LeftControl = 306, RightCommand = 309, LeftCommand = 310 }
    public enum CursorLockMode { None = 0, Locked = 1 }

    public static class Input
    {
        static readonly HashSet<string> s_Pending = new HashSet<string>(), s_Held = new HashSet<string>(), s_Before = new HashSet<string>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>(), s_PendingAxes = new Dictionary<string, float>();
        static Vector3 s_Mouse, s_PendingMouse;

        static Input()
        {
            Engine.OnFrameStart(() =>
            {
                s_Before.Clear(); s_Before.UnionWith(s_Held);
                s_Held.Clear(); s_Held.UnionWith(s_Pending);
                s_Axes.Clear(); foreach (var a in s_PendingAxes) s_Axes[a.Key] = a.Value;
                s_Mouse = s_PendingMouse;
            });
            Engine.OnReset(() =>
            {
                s_Pending.Clear(); s_Held.Clear(); s_Before.Clear(); s_Axes.Clear(); s_PendingAxes.Clear();
                s_Mouse = s_PendingMouse = Vector3.zero;
            });
        }

        public static void SetKey(KeyCode key, bool down) => Set("key:" + key, down);
        public static void SetButton(string buttonName, bool down) => Set("button:" + buttonName, down);
        public static void SetAxis(string axisName, float value) => s_PendingAxes[axisName] = value;
        public static void SetMousePosition(Vector3 position) => s_PendingMouse = position;

        static void Set(string id, bool down) { if (down) s_Pending.Add(id); else s_Pending.Remove(id); }

        /// <summary>
        /// A button name that was never set just gives false here, unlike Unity, which throws an
        /// ArgumentException for a button not set up in the Input Manager.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => s_Held.Contains("button:" + buttonName) && !s_Before.Contains("button:" + buttonName);
        public static bool GetButtonUp(string buttonName) => !s_Held.Contains("button:" + buttonName) && s_Before.Contains("button:" + buttonName);

        internal static bool Button(string buttonName) => s_Held.Contains("button:" + buttonName);
        internal static bool Key(KeyCode key) => s_Held.Contains("key:" + key);
        internal static bool KeyDown(KeyCode key) => Key(key) && !s_Before.Contains("key:" + key);
        internal static float Axis(string axisName) => s_Axes.TryGetValue(axisName, out var v) ? v : 0f;
        internal static Vector3 mouse => s_Mouse;
    }
}
