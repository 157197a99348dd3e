// Stand-in for TextMesh Pro (TMPro; the package is not available here): text components keeping their values, nothing drawn.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        public string text { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        string m_Text = "";

        public Graphic placeholder { get; set; }
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class TMP_Dropdown : Selectable
    {
        public int value { get; set; }
    }
}
