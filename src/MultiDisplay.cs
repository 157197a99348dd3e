using UnityEngine;

public class MultiDisplay : MonoBehaviour
{
    public bool useMultipleDisplays = true;

    // Use this for initialization
    void Start ()
    {
        if (useMultipleDisplays)
        {
            InitializeMultiDisplay();
        }
    }

    public void InitializeMultiDisplay()
    {
        // we activate all of our displays. the issue is display 2 will always render our scene.
        if (Display.displays.Length > 1)
            Display.displays[1].Activate();

        Display.displays[0].Activate();
    }
}
