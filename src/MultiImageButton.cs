using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
public class MultiImageButton : Button {
    // Find all the graphic children of this.
    protected UnityEngine.UI.Graphic[] graphics {
        // Searches children again on every access, so graphics added or removed later are
        // included.
        get {
            return transform.GetComponentsInChildren<Graphic>();
        }
    }

    // Override the button's DoStateTransition function to call our custom ColorTween function instead of the default.
    protected override void DoStateTransition(SelectionState state, bool instant) {
        Color toColor;

        switch (state) {
            case SelectionState.Normal:
                toColor = colors.normalColor;
                break;
            case SelectionState.Highlighted:
                toColor = colors.highlightedColor;
                break;
            case SelectionState.Pressed:
                toColor = colors.pressedColor;
                break;
            case SelectionState.Selected:
                toColor = colors.selectedColor;
                break;
            case SelectionState.Disabled:
                toColor = colors.disabledColor;
                break;
            default:
                // Any other state tints the children black.
                toColor = Color.black;
                break;
        }

        // Inactive buttons skip the tween, so no color change is queued while hidden.
        if (gameObject.activeInHierarchy) {
            switch (transition) {
                // Use our custom ColorTween function if we are using color to transition.
                case Transition.ColorTint:
                    ColorTween(toColor * colors.colorMultiplier, instant);
                    break;
                default:
                    // Only ColorTint is handled; SpriteSwap, Animation or None throws when the
                    // button is active.
                    throw new System.NotSupportedException();
            }
        }
    }

    // Tween the colors of all Graphic children of this button at the same time.
    private void ColorTween(Color targetColor, bool instant) {
        // targetGraphic must still be set even though the tween goes to all children; without it
        // nothing changes.
        if (targetGraphic == null) {
            return;
        }

        foreach (Graphic graphic in graphics) {
            // An instant transition uses a zero fade duration.
            graphic.CrossFadeColor(targetColor, instant ? 0f : colors.fadeDuration, true, true);
        }
    }
}
