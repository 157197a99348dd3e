/*
 * Turns a turret toward the object tagged "Player" each frame and fires its WeaponShooter when
 * that target is in range, inside the firing cone and in line of sight. Update calls
 * CheckFiringSolution. Out of range, the turret eases back toward its starting rotation. In range,
 * it aims first and then fires only when both FirelineIsResolved and FiringAngleIsGood pass.
 */
using UnityEngine;
using ControlFreak2;

public class AITurret : MonoBehaviour
{
	public Transform aimTransform;
	public Vector3 aimOffset;
	public float activeDistance = 15;
	public float aimSpeed = 1;
	[Range(0, 180)]
	public float firingAngle = 15;

	public Transform targetTransform { get; protected set; }
	public WeaponShooter weaponShooter { get; protected set; }
	public bool canFire { get; protected set; }

	private Quaternion aimStartRotation;

	private void Awake()
	{
		weaponShooter = GetComponent<WeaponShooter>();
		// Captured before any aiming, so out-of-range frames have a rest rotation to ease back to.
		aimStartRotation = aimTransform.rotation;
	}

	private void Start()
	{
		targetTransform = GameObject.FindGameObjectWithTag("Player").transform;
	}

	private void Update()
	{
		CheckFiringSolution();
	}

	public void CheckFiringSolution()
	{
		// Once the target's z is greater than the turret's, the turret neither turns nor fires.
		if (!targetTransform || targetTransform.position.z > transform.position.z)
		{
			return;
		}

		var distance = Vector3.Distance(transform.position, targetTransform.position);

		if (distance > activeDistance)
		{
			// Each frame covers a fraction of the remaining gap; at 60 fps with aimSpeed 1, that
			// is about 1/60 of it.
			transform.localRotation = Quaternion.Lerp(transform.localRotation, aimStartRotation, Time.deltaTime * aimSpeed);
			return;
		}

		aimTransform.LookAt(targetTransform);
		// The z offset is divided by half the distance, so a z offset of 10 adds 2 degrees at
		// distance 10. Nearer targets get more roll.
		aimTransform.localEulerAngles += new Vector3(aimOffset.x, aimOffset.y, aimOffset.z / (distance * 0.5f));

		transform.localRotation = Quaternion.Lerp(transform.localRotation, aimTransform.localRotation, Time.deltaTime * aimSpeed);

		if (FiringSolutionIsGood())
		{
			// FireWeapon is called by name and returns at once while the shooter's refire delay is
			// still running.
			weaponShooter.SendMessage("FireWeapon");
		}
	}

	bool FirelineIsResolved()
	{
		if(weaponShooter.muzzlePoint.HasLineOfSight(targetTransform))
		{
			return true;
		}

		return false;
	}

	bool FiringAngleIsGood()
	{
		var angle = Vector3.Angle(targetTransform.position - weaponShooter.muzzlePoint.transform.position, weaponShooter.muzzlePoint.transform.forward);
		
		// Vector3.Angle returns 0 to 180, so the upper bound is what limits the cone.
		if(angle >= -firingAngle && angle <= firingAngle)
		{
			return true;
		}

		return false;
	}

	bool FiringSolutionIsGood()
	{
		if(FirelineIsResolved() && FiringAngleIsGood())
		{
			return true;
		}

		return false;
	}
}
