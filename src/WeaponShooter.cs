/*
 * Spawns projectiles at a muzzle point, adds a muzzle flash and enforces a refire delay, for both
 * player and AI shooters. A shooter with a PlayerManager registers with the fire button and also
 * fires while Space is held through ControlFreak2. Other shooters fire only when FireWeapon is
 * called, as AITurret does. readyToFire blocks shots until ResetFiringMechanism runs refireRate
 * seconds later.
 */
using UnityEngine;
using BranoTia;

public class WeaponShooter : MonoBehaviour
{
	public PlayerManager playerHandler;
	public GameObject projectilePrefab;
	public Transform muzzlePoint;
	public Transform aimPoint;
	public float refireRate = 0.25f;

	public bool spawnAsPlayerChild;

	bool readyToFire = true;
	float aimHeight;


	private void Start()
	{
		if (playerHandler)
		{
			var fireButton = FindObjectOfType<FireWeaponButton>();
			if (fireButton)
			{
				fireButton.SetWeaponShooter(this);
			}
		}
	}

	private void Update()
	{
		if (playerHandler && ControlFreak2.CF2Input.GetKey(KeyCode.Space))
		{
			FireWeapon();
		}
	}

	public void FireWeapon()
	{
		if (!readyToFire)
		{
			return;
		}

		// Cleared before spawning, so each refire window yields one shot; at 0.25 that is at most
		// four per second.
		readyToFire = false;

		GameObject proj;
		// A projectile parented to the player moves along with the player.
		if (playerHandler && spawnAsPlayerChild)
		{
			proj = Instantiate(projectilePrefab, playerHandler.transform);
		}
		else
		{
			proj = Instantiate(projectilePrefab, null);
		}

		
		Projectile projectile = proj.GetComponent<Projectile>();
		if (playerHandler)
		{
			projectile.SetPlayerManager(playerHandler);
		}

		if (aimPoint)
		{
			projectile.SetAimPoint(aimPoint);
		}

		proj.transform.position = muzzlePoint.position;

		// Only player shots aim at aimPoint; other shooters use the muzzle rotation even when
		// aimPoint is set.
		if (aimPoint && playerHandler)
		{
			proj.transform.LookAt(aimPoint.position);
		}
		else
		{
			proj.transform.rotation = muzzlePoint.rotation;
		}

		// The flash is placed at the muzzle, with each axis jittered within plus or minus
		// flashRotationRandom around flashRotationOffset.
		GameObject muzzleFlash = Instantiate(projectile.muzzleFlashPrefab);

		muzzleFlash.transform.parent = muzzlePoint;
		muzzleFlash.transform.localPosition = Vector3.zero;
		muzzleFlash.transform.localEulerAngles = new Vector3(projectile.flashRotationOffset.x + (Random.Range(-projectile.flashRotationRandom.x, projectile.flashRotationRandom.x)),
															projectile.flashRotationOffset.y + (Random.Range(-projectile.flashRotationRandom.y, projectile.flashRotationRandom.y)),
															projectile.flashRotationOffset.z + (Random.Range(-projectile.flashRotationRandom.z, projectile.flashRotationRandom.z)));

		
		if (playerHandler)
		{
			// Setting transform.parent keeps the world pose, so the flash stays where it was
			// placed but then follows the player rather than the muzzle.
			muzzleFlash.transform.parent = playerHandler.gameObject.transform;
		}


		Invoke("ResetFiringMechanism", refireRate);
	}

	public void ResetFiringMechanism()
	{
		readyToFire = true;
	}
}
