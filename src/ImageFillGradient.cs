/*
 * Each frame tints the Image on this object with gradient sampled at its fillAmount, so a half
 * fill gets the midpoint colour.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageFillGradient : MonoBehaviour
{

    public Gradient gradient;
    Image image;

    void Start()
    {

        image = GetComponent<Image>();

    }

    void Update()
    {

        image.color = gradient.Evaluate(image.fillAmount);

    }
}
