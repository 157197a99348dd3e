/*
 * Polls the named input button each frame and invokes onButtonDown on a press or onButtonUp on a
 * release, each only if its flag is set. A frame that sees a press skips the release check.
 */
using UnityEngine.Events;
using UnityEngine;

public class InputAxisEventTrigger : MonoBehaviour
{
    public string InputButtonAxis = "Fire1";
    public bool buttonDown = true;
    public bool buttonUp = true;

    public UnityEvent onButtonDown = new UnityEvent();
    public UnityEvent onButtonUp = new UnityEvent();

    private void Update()
    {
        if (buttonDown && Input.GetButtonDown(InputButtonAxis))
        {
            onButtonDown.Invoke();
        }
        else if (buttonUp && Input.GetButtonUp(InputButtonAxis))
        {
            onButtonUp.Invoke();
        }
    }
}
