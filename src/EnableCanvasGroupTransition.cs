/*
 * Turns on the CanvasGroupTransition component of the assigned object when EnableCanvasGroup is
 * called.
 */
using UnityEngine;

public class EnableCanvasGroupTransition : MonoBehaviour
{
    public GameObject canvasGroupObject;

    // Used by DOTween event
    public void EnableCanvasGroup()
    {
        canvasGroupObject.GetComponent<CanvasGroupTransition>().enabled = true;
    }
}
