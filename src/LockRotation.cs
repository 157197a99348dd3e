/*
 * Reapplies fixed local Euler angles every LateUpdate, overriding rotation changes made earlier
 * that frame.
 */
using UnityEngine;
public class LockRotation : MonoBehaviour
{
    public Vector3 lockRotation;

    void LateUpdate()
    {
        transform.localEulerAngles = lockRotation;
    }
}
