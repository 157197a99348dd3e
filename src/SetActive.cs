/*
 * Toggles obj's active state on each ActivateObject call.
 */
using UnityEngine;

public class SetActive : MonoBehaviour
{
    public GameObject obj;
    private bool showNext = true;
    public void ActivateObject()
    {
        obj.SetActive(showNext);
        // Flipped after applying, so calls activate, deactivate, activate, ignoring outside
        // changes to obj.
        showNext = !showNext;
    }
}
