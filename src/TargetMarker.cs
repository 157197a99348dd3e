/*
 * On target lock, switches from the inner sprite to the outer one and starts the outer Animator.
 * HideMarkers deactivates the whole object.
 */
using UnityEngine;

public class TargetMarker : MonoBehaviour
{
    public GameObject innerMarker;
    public GameObject outerMarker;

    private SpriteRenderer innerRenderer;
    private SpriteRenderer outerRenderer;

    private void Awake()
    {
        innerRenderer = innerMarker.GetComponent<SpriteRenderer>();
        outerRenderer = outerMarker.GetComponent<SpriteRenderer>();
    }

    public void TargetLock()
    {
        // The tint is copied before innerMarker is deactivated, so the outer marker keeps the
        // inner color.
        outerRenderer.color = innerRenderer.color;

        outerMarker.SetActive(true);
        innerMarker.SetActive(false);

        Animator animator = outerMarker.GetComponent<Animator>();
        animator.enabled = true;
    }

    public void HideMarkers()
    {
        gameObject.SetActive(false);
    }
}
