/*
 * Turns this object toward the main camera every frame, then adds a fixed Euler offset on top of
 * the look-at rotation.
 */
using UnityEngine;

public class AutofaceCamera : MonoBehaviour
{
    public Transform cameraTransform { get; protected set; }
    public Vector3 rotationOffset;

    private void Start()
    {
        cameraTransform = Camera.main.transform;
    }

    // Update is called once per frame
    void Update ()
    {
        transform.LookAt(cameraTransform.position);        
        transform.localEulerAngles += rotationOffset;
    }
}
