// Stand-in for UnityEngine.UI's Selectable, ColorBlock and Button (the engine is not available here): the state tint follows the pointer and selection handlers the host calls and interactable.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        public float colorMultiplier, fadeDuration;

        internal static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = Color.white,
            highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
            pressedColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f),
            selectedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f),
            disabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5019608f),
            colorMultiplier = 1f,
            fadeDuration = 0.1f,
        };
    }

    /// <summary>
    /// Unlike Unity's Selectable, this one ignores CanvasGroup interactability, and OnPointerDown
    /// never makes the object the EventSystem's selected object, so only OnSelect leads to the
    /// Selected state.
    /// </summary>
    public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

        bool m_Interactable = true;
        ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        bool m_PointerInside, m_PointerDown, m_HasSelection;

        public Transition transition { get; set; } = Transition.ColorTint;
        public Graphic targetGraphic { get; set; }
        public ColorBlock colors { get => m_Colors; set { m_Colors = value; Transit(); } }

        public bool interactable
        {
            get => m_Interactable;
            set { if (m_Interactable == value) return; m_Interactable = value; Transit(); }
        }

        protected SelectionState currentSelectionState =>
            !m_Interactable ? SelectionState.Disabled : m_PointerDown ? SelectionState.Pressed : m_HasSelection ? SelectionState.Selected : m_PointerInside ? SelectionState.Highlighted : SelectionState.Normal;

        void Transit() => DoStateTransition(currentSelectionState, false);

        void Evaluate() { if (isActiveAndEnabled && m_Interactable) Transit(); }

        protected virtual void OnEnable()
        {
            m_PointerDown = false;
            DoStateTransition(currentSelectionState, true);
        }

        protected virtual void OnDisable()
        {
            m_PointerInside = m_PointerDown = m_HasSelection = false;
            if (transition == Transition.ColorTint && targetGraphic != null) targetGraphic.CrossFadeColor(Color.white, 0f, true, true);
        }

        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            // Only ColorTint does anything here; Unity also carries out SpriteSwap and Animation
            // transitions.
            if (!gameObject.activeInHierarchy || transition != Transition.ColorTint || targetGraphic == null) return;
            var tint = state switch
            {
                SelectionState.Highlighted => m_Colors.highlightedColor,
                SelectionState.Pressed => m_Colors.pressedColor,
                SelectionState.Selected => m_Colors.selectedColor,
                SelectionState.Disabled => m_Colors.disabledColor,
                _ => m_Colors.normalColor,
            };
            targetGraphic.CrossFadeColor(tint * m_Colors.colorMultiplier, instant ? 0f : m_Colors.fadeDuration, true, true);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_PointerDown = true;
            Evaluate();
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_PointerDown = false;
            Evaluate();
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { m_PointerInside = true; Evaluate(); }
        public virtual void OnPointerExit(PointerEventData eventData) { m_PointerInside = false; Evaluate(); }
        public virtual void OnSelect(BaseEventData eventData) { m_HasSelection = true; Evaluate(); }
        public virtual void OnDeselect(BaseEventData eventData) { m_HasSelection = false; Evaluate(); }
    }

    /// <summary>
    /// Unity's Button invokes onClick on a left click or a submit while it is active and
    /// interactable; this one has no such handlers, so onClick fires only when invoked directly.
    /// </summary>
    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }
}
