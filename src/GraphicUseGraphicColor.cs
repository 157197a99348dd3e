/*
 * Drives one Graphic's color from another Graphic every frame, also in edit mode through
 * ExecuteAlways.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteAlways]
public class GraphicUseGraphicColor : MonoBehaviour
{
    [SerializeField]
    private Graphic sourceGraphic;

    [SerializeField]
    private Graphic targetGraphic;

    [SerializeField]
    private bool alphaOnly;

    [SerializeField]
    private bool blendColors = true;

    /// <summary>
    /// The target's color at OnEnable, kept fixed as the base for alphaOnly and blendColors.
    /// </summary>
    private Color startColor = Color.white;

    private void OnEnable()
    {
        if (!targetGraphic)
            targetGraphic = GetComponent<Graphic>();

        // The source is the first Graphic other than the target on this object and its parents,
        // then in its children.
        if (!sourceGraphic)
            sourceGraphic = System.Array.Find(GetComponentsInParent<Graphic>(), g => g != targetGraphic);

        if (!sourceGraphic)
            sourceGraphic = System.Array.Find(GetComponentsInChildren<Graphic>(), g => g != targetGraphic);

        if(targetGraphic)
        {
            startColor = targetGraphic.color;
        }

    }

    void Update()
    {
        UpdateImageColor();
    }

    void UpdateImageColor()
    {
        if (sourceGraphic && targetGraphic)
        {
            if (alphaOnly)
            {
                // Keeps the starting RGB and takes only the source's alpha.
                targetGraphic.color = new Color(startColor.r, startColor.g, startColor.b, sourceGraphic.color.a);
                return;
            }

            if (blendColors)
            {
                // Adds the two colors channel by channel. For example, a start of (1,1,1,1) plus a
                // source of (0.2,0.5,0,0.5) gives (1.2,1.5,1,1.5).
                targetGraphic.color = startColor + sourceGraphic.color;
                return;
            }

            targetGraphic.color = sourceGraphic.color;
        }

    }

}
