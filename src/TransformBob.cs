/*
 * Moves the object back and forth between its starting local position and that position plus
 * bobVector. Each frame it eases toward the current target, then snaps and swaps targets once
 * within snapDistance.
 */
using UnityEngine;

public class TransformBob : MonoBehaviour
{
    [Range(0f, 10f)]
    public float animationSpeed = 1f;

    public enum LerpTypes { LERP_CLAMPED, LERP_UNCLAMPED, SLERP_CLAMPED, SLERP_UNCLAMPED };
    public LerpTypes lerpType = LerpTypes.LERP_UNCLAMPED;

    [Range(0f, 1f)]
    public float snapDistance = 0.05f;

    [Space(5)]
    public Vector3 bobVector = new Vector3(0f, -1f, 0f);

    private Vector3 localStartPosition;
    private Vector3 localTargetPosition;

    private void Start()
    {
        localStartPosition = transform.localPosition;
        // The start point is captured once, so the bob keeps returning to it even if other code
        // moves the object later.
        localTargetPosition = localStartPosition + bobVector;
    }

    private void Update()
    {
        UpdateLocalPosition();
    }

    private void UpdateLocalPosition()
    {
        switch (lerpType)
        {
            case LerpTypes.LERP_CLAMPED:
                // Each frame covers deltaTime times animationSpeed of the remaining gap, about 1.7
                // percent at 60 fps and speed 1, so motion slows near the target.
                transform.localPosition = Vector3.Lerp(transform.localPosition, localTargetPosition, Time.deltaTime * animationSpeed);
                break;
            case LerpTypes.LERP_UNCLAMPED:
                transform.localPosition = Vector3.LerpUnclamped(transform.localPosition, localTargetPosition, Time.deltaTime * animationSpeed);
                break;
            case LerpTypes.SLERP_CLAMPED:
                // PingPong keeps the factor within 0 to 1. Slerp treats the positions as vectors
                // from the local origin.
                transform.localPosition = Vector3.Slerp(transform.localPosition, localTargetPosition, Mathf.PingPong(Time.deltaTime * animationSpeed, 1f));
                break;
            case LerpTypes.SLERP_UNCLAMPED:
                transform.localPosition = Vector3.SlerpUnclamped(transform.localPosition, localTargetPosition, Mathf.PingPong(Time.deltaTime * animationSpeed, 1f));
                break;
        }

        CompareLocalPositionToTarget();
    }

    private void CompareLocalPositionToTarget()
    {
        // Eased motion only approaches the target, so this snap is what lets the swap happen.
        if (Vector3.Distance(transform.localPosition, localTargetPosition) <= snapDistance)
        {
            transform.localPosition = localTargetPosition;

            if (localTargetPosition == localStartPosition)
            {
                localTargetPosition = localStartPosition + bobVector;
            }
            else
            {
                localTargetPosition = localStartPosition;
            }
        }
    }
}
