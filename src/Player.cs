using BranoTia;
using ControlFreak2;
using UnityEngine;

/// <summary>
/// The player's submarine. Begin sets it cruising forward; the steering axes move it sideways and
/// up or down, its weapon fires at the targets it is asked to, and touching an enemy ends the game.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class Player : MonoBehaviour
{
	public static Player Instance { get; private set; }

	public GameObject SpotLight;
	public string fireAxis = "Fire1";
	public float speed = 20f;
	public float steerSpeed = 15f;
	public WeaponShooter weapon;

	public Rigidbody Body { get; private set; }
	public bool IsRunning { get; private set; }

	private void Awake()
	{
		Instance = this;
		Body = GetComponent<Rigidbody>();
	}

	private void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public void Begin()
	{
		IsRunning = true;
	}

	private void Update()
	{
		if (!IsRunning)
			return;

		Body.velocity = transform.forward * speed
			+ transform.right * (CF2Input.GetAxis("Horizontal") * steerSpeed)
			+ transform.up * (CF2Input.GetAxis("Vertical") * steerSpeed);
	}

	private void RequestFire(Transform target)
	{
		if (!IsRunning || !weapon)
			return;

		weapon.aimPoint = target;
		GameEvents.eventPlayerTargetChanged.Invoke(target);
		weapon.FireWeapon();
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (IsRunning && collision.gameObject.GetComponentInParent<SimpleEnemy>())
			Die();
	}

	public void Die()
	{
		IsRunning = false;
		GameManager.OnPlayerKilled(this);
	}
}
