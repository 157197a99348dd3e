/*
 * Moves the slots camera toward one of two local positions, chosen each frame by whether
 * _3DSlotsWrapper.instance uses multiple displays. Awake shows slotsBackground only in
 * multi-display mode and, if a render texture is set, sends the camera's output to it.
 * autoMoveCamera turns the per-frame movement off.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof(Camera))]
public class SlotsCamera : MonoBehaviour
{
    [Header("Multi Screen")]
    public Vector3 multiScreenPosition;
    
    [Header("Single Screen")]
    public RenderTexture renderTexture;
    public GameObject slotsBackground;
    
    public Vector3 singleScreenPosition;

    [Range(0,10)]
    public float moveSpeed = 5;

    [Header("Debug")]
    public bool autoMoveCamera = true;
    
    private Camera slotsCamera;
    private Vector3 targetPosition;

    void Awake()
    {
        slotsCamera = GetComponent<Camera>();

        if (_3DSlotsWrapper.instance && _3DSlotsWrapper.instance.useMultiDisplay)
        {
            slotsBackground.SetActive(true);
        }
        else
        {
            slotsBackground.SetActive(false);
        }

        if (renderTexture)
        {
            slotsCamera.targetTexture = renderTexture;
        }
    }

    private void Update()
    {
        if (autoMoveCamera)
        {
            UpdateCameraPosition();
        }
    }

    void UpdateCameraPosition()
    {
        // The wrapper is read every frame, so _3DSlotsWrapper.instance must exist while
        // autoMoveCamera is on.
        targetPosition = (!_3DSlotsWrapper.instance.useMultiDisplay) ? singleScreenPosition : multiScreenPosition;

        if (transform.localPosition == targetPosition)
            return;

        if(transform.localPosition != targetPosition)
        {
            // Moves a fraction deltaTime*moveSpeed of the remaining gap each frame, which is about
            // 8% at 60 fps with speed 5, then snaps to the target once within 0.1 units.
            transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition,
                                                Time.deltaTime * moveSpeed);
            if(Vector3.Distance(transform.localPosition, targetPosition) < 0.1f)
            {
                transform.localPosition = targetPosition;
            }
        }
    }
}
