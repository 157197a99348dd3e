/*
 * Adds a random offset to the object's local rotation once in Awake, each axis drawn from its own
 * integer range. The maximum is excluded, so the default 0 to 360 yields 0 to 359 degrees.
 */
using UnityEngine;
using SolvoNix;

public class RandomRotationOnSpawn : MonoBehaviour
{
    [MinMaxIntRangeAttribute(0, 360)]
    public RangedInt xRotationRange = new RangedInt(0, 360);
    [MinMaxIntRangeAttribute(0, 360)]
    public RangedInt yRotationRange = new RangedInt(0, 360);
    [MinMaxIntRangeAttribute(0, 360)]
    public RangedInt zRotationRange = new RangedInt(0, 360);

    void Awake()
    {
        Vector3 rotationValue = new Vector3(Random.Range(xRotationRange.min, xRotationRange.max), 
        Random.Range(yRotationRange.min, yRotationRange.max), Random.Range(zRotationRange.min, zRotationRange.max));
        transform.localEulerAngles += rotationValue;
    }
}
