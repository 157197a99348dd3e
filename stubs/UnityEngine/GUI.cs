// Stand-in for UnityEngine's immediate-mode GUI and Gizmos (the engine is not available here): nothing is drawn; GUI.labels holds the labels of the last frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public TextAnchor alignment { get; set; }
        public FontStyle fontStyle { get; set; }
        public bool richText { get; set; }
    }

    public static class GUI
    {
        static readonly List<string> s_Labels = new List<string>();

        static GUI()
        {
            Engine.OnGUIBegin(s_Labels.Clear);
            Engine.OnReset(s_Labels.Clear);
        }

        public static IReadOnlyList<string> labels => s_Labels;

        public static void Label(Rect position, string text, GUIStyle style) => s_Labels.Add(text);
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
