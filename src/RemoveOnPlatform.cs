/*
 * In Awake, deactivates or destroys its GameObject when the running player platform matches an
 * enabled flag.
 */
using UnityEngine;

public class RemoveOnPlatform : MonoBehaviour
{
    public bool removeOnAndroid = false;
    public bool removeOnIOS = false;
    public bool removeOnStandalone = false;

    [Space(5)]
    public bool destroyInsteadOfDeactivate = false;

    private void Awake()
    {
        bool removeComponents = false;

        RuntimePlatform platform = Application.platform;
        if (removeOnAndroid && platform == RuntimePlatform.Android) removeComponents = true;
        if (removeOnIOS && platform == RuntimePlatform.IPhonePlayer) removeComponents = true;
        // Standalone means only the Windows, macOS and Linux players. Editor platforms never
        // match, so nothing is removed when playing in the editor.
        if (removeOnStandalone && (platform == RuntimePlatform.WindowsPlayer || platform == RuntimePlatform.OSXPlayer || platform == RuntimePlatform.LinuxPlayer)) removeComponents = true;

        if (removeComponents && destroyInsteadOfDeactivate) Destroy(gameObject);
        else if (removeComponents) gameObject.SetActive(false);
    }
}
