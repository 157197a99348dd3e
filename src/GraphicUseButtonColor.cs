using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This also runs in edit mode, so the graphic tracks the button in the editor.
/// </summary>
[ExecuteAlways]
public class GraphicUseButtonColor : MonoBehaviour
{
    [SerializeField]
    private Button sourceButton;

    [SerializeField]
    private Graphic graphic;

    private void OnEnable()
    {
        // The button is searched for on this object first, then in its parents.
        if(!sourceButton)
            sourceButton = GetComponent<Button>();

        if (!sourceButton)
            sourceButton = GetComponentInParent<Button>();

        if (!graphic)
            graphic = GetComponent<Graphic>();
    }

    void Update()
    {
        UpdateImageColor();
    }

    void UpdateImageColor()
    {
        //Looks ugly but if there is a source button use its color. If not, revert back to disabled color.
        if (sourceButton != null)
        {
            // Only the normal and disabled colours are mirrored. Highlighted and pressed states
            // are not.
            if (sourceButton.interactable)
            {
                graphic.color = sourceButton.colors.normalColor;
            }
            else
            {
                graphic.color = sourceButton.colors.disabledColor;
            }
        }

    }

}
