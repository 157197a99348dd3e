/*
 * Turns scene fog off while the camera on this object renders and back on afterwards, but only if
 * fog was on at Awake.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DisableFogOnRender : MonoBehaviour
{
    public bool fogEnabledOnStart { get; protected set; }

    void Awake()
    {
        fogEnabledOnStart = RenderSettings.fog;
    }

    void OnPreRender()
    {
        if(fogEnabledOnStart)
            RenderSettings.fog = false;
    }

    void OnPostRender()
    {
        if(fogEnabledOnStart)
            RenderSettings.fog = true;
    }
}
