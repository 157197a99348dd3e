// Stand-in for Control Freak 2's input layer (the asset is not available here): it reads the engine's Input; the cursor keeps the state it is given.
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        static CF2Input() => Engine.OnReset(() => simulateMouseWithTouches = false);

        public static bool simulateMouseWithTouches { get; set; }
        public static Vector3 mousePosition => Input.mouse;
        public static bool GetKey(KeyCode key) => Input.Key(key);
        public static bool GetKeyDown(KeyCode key) => Input.KeyDown(key);
        public static float GetAxis(string axisName) => Input.Axis(axisName);
        public static bool GetButton(string buttonName) => Input.Button(buttonName);
        public static bool GetButtonDown(string buttonName) => Input.GetButtonDown(buttonName);
        public static bool GetButtonUp(string buttonName) => Input.GetButtonUp(buttonName);
    }

    public static class CFCursor
    {
        static CFCursor() => Engine.OnReset(() => { lockState = CursorLockMode.None; visible = true; });

        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }
}
