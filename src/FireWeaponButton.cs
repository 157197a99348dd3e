/*
 * Relays a fire button press to the WeaponShooter that registered itself, which a player-owned
 * WeaponShooter does in its Start.
 */
using UnityEngine;

public class FireWeaponButton : MonoBehaviour
{
	public WeaponShooter weaponShooter { get; protected set; }

	public void SetWeaponShooter(WeaponShooter weaponShooter)
	{
		this.weaponShooter = weaponShooter;
	}

	public void FireWeaponShooter()
	{
		weaponShooter.FireWeapon();
	}
}
