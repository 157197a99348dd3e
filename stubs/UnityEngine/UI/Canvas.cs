// Stand-in for UnityEngine's Canvas, CanvasGroup and CanvasRenderer (the engine is not available here): kept values, nothing drawn.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    // The colour a Graphic is drawn with on top of its own colour; Selectable tints and CrossFadeColor set it.
    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white;
        public Color GetColor() => m_Color;
        public void SetColor(Color color) => m_Color = color;
    }
}
