/*
 * Every frame, sets this object's Image to sourceButton's normal colour while the button is
 * interactable and to its disabled colour otherwise. With no button assigned, the Image keeps its
 * colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageUseButtonColor : MonoBehaviour
{
    [SerializeField]
    private Button sourceButton;

    private Image thisImage;

    private void Start()
    {
        thisImage = GetComponent<Image>();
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

                thisImage.color = sourceButton.colors.normalColor;

            }

            else

            {

                thisImage.color = sourceButton.colors.disabledColor;

            }

        }

    }
}
