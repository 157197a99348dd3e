/*
 * On start, turns the object so its up axis matches the surface normal straight below; with no
 * hit, rotation stays unchanged.
 */
using UnityEngine;

public class AlignToSurface : MonoBehaviour
{
    private void Start()
    {
        if(Physics.Raycast(transform.position, -Vector3.up, out RaycastHit hit))
        {
            transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
        }
    }
}
