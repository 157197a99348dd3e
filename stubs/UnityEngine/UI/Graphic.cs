// Stand-in for UnityEngine.UI's Graphic, Image, RawImage, Text and the Shadow/Outline effects (the engine is not available here): kept values, nothing drawn.
using System.Collections;

namespace UnityEngine.UI
{
    public class VertexHelper { }

    [RequireComponent(typeof(RectTransform)), RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : MonoBehaviour
    {
        Color m_Color = Color.white;
        Coroutine m_Fade;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>();

        /// <summary>
        /// Adds no vertices here; Unity's default fills the rect with one quad in the graphic's
        /// colour.
        /// </summary>
        protected virtual void OnPopulateMesh(VertexHelper vh) { }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            var renderer = canvasRenderer;
            if (renderer == null) return;
            if (m_Fade != null) StopCoroutine(m_Fade);
            m_Fade = null;
            var start = renderer.GetColor();
            if (!useAlpha) targetColor.a = start.a;
            if (start.Equals(targetColor)) return;
            if (!gameObject.activeInHierarchy) renderer.SetColor(targetColor);
            else m_Fade = StartCoroutine(Fade(renderer, start, targetColor, duration, ignoreTimeScale));
        }

        static IEnumerator Fade(CanvasRenderer renderer, Color start, Color target, float duration, bool unscaled)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                renderer.SetColor(Color.Lerp(start, target, elapsed / duration));
                yield return null;
            }
            renderer.SetColor(target);
        }
    }

    public class Image : Graphic
    {
        float m_FillAmount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class RawImage : Graphic { }

    public class Text : Graphic
    {
        string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
        public Font font { get; set; }
        public FontStyle fontStyle { get; set; }
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
    }

    public class Shadow : MonoBehaviour
    {
        public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
    }

    public class Outline : Shadow { }
}
