using UnityEngine;

/// <summary>
/// Line of sight between two transforms: a ray from this one toward the target, within maxDistance
/// and on layerMask, whose first hit is the target or one of its children.
/// </summary>
public static class LineOfSightExtensions
{
	public static bool HasLineOfSight(this Transform source, Transform target, int layerMask = Physics.DefaultRaycastLayers, float maxDistance = Mathf.Infinity)
	{
		if (!target)
			return false;

		Vector3 direction = target.position - source.position;
		if (direction.magnitude > maxDistance)
			return false;

		return Physics.Raycast(source.position, direction, out RaycastHit hit, maxDistance, layerMask) && hit.collider.transform.IsChildOf(target);
	}
}
