using UnityEngine;

/// <summary>
/// A component to have a GameObject face whatever camera it's rendered from.
/// useAutoFacing: when toggled, always face the camera
/// lockXAndZRotation: when toggled, lock the rotation around the x and z axes
/// </summary>
public class FaceCamera : MonoBehaviour
{

    public Camera mainCamera { get; private set; }
    public bool useAutoFacing = true; // By default, always call face camera every frame. Otherwise, let the component be controlled manually with the LookAtCamera() method
    public bool lockXAndZRotation = true; // Whether to lock the rotation around the x and z axes - should the object tilt as it turns or not

    /// <summary>
    /// mainCamera is null until this runs, and stays null if no camera is tagged MainCamera.
    /// </summary>
    void Start()
    {
        // Set the camera to the main camera by default
        mainCamera = Camera.main;
    }

    void Update()
    {
        // Just always call LookAtCamera if we have the auto facing toggle on
        if (useAutoFacing)
            LookAtCamera();
    }

    // Can be used to reassign the camera from outside the class
    public void SetCamera(Camera newCamera)
    {
        // Called before Start, this is overwritten by Camera.main.
        mainCamera = newCamera;
    }

    /// <summary>
    /// Forward ends up pointing along the camera's view direction.
    /// </summary>
    public void LookAtCamera()
    {
        // Set the object's rotation to look at the camera
        transform.rotation = Quaternion.LookRotation(transform.position - mainCamera.transform.position);

        // If specified in the inspector, lock the object's rotation around the x and z axes
        if (lockXAndZRotation)
        {
            // Keeps only local yaw so the object turns without tilting.
            transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
        }
    }
}
