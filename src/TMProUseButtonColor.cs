/*
 * Each frame, tints this object's TextMeshPro text with the source button's normal color while the
 * button is interactable and its disabled color otherwise; the highlighted and pressed colors are
 * not used, and with no source button the text is left alone.
 */
using UnityEngine;
using TMPro;

public class TMProUseButtonColor : MonoBehaviour
{
    [SerializeField] private UnityEngine.UI.Button sourceButton;

    private TextMeshProUGUI thisText;

    private void Start()
    {
        thisText = GetComponent<TextMeshProUGUI>();
    }

    private void Update()
    {
        UpdateImageColor();
    }

    private void UpdateImageColor()
    {
        if (sourceButton != null)
        {
            if (sourceButton.interactable)
            {
                thisText.color = sourceButton.colors.normalColor;
            }
            else
            {
                thisText.color = sourceButton.colors.disabledColor;
            }
        }
    }
}
