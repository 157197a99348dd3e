using System;
using UnityEngine;

/// <summary>
/// An enemy that swims toward the player's submarine. Kill reports it to OnKilled and removes it.
/// </summary>
public class SimpleEnemy : MonoBehaviour
{
	public static event Action<SimpleEnemy> OnKilled;

	public float speed = 5f;

	private void Update()
	{
		if (Player.Instance && Player.Instance.IsRunning)
			transform.LookAt(Player.Instance.transform);

		transform.position += transform.forward * speed * Time.deltaTime;
	}

	public void Kill()
	{
		OnKilled?.Invoke(this);
		Destroy(gameObject);
	}
}
