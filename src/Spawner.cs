using System.Collections;
using System.Collections.Generic;
using BranoTia.SubmarineSlots.ScriptableObjects;
using UnityEngine;

/// <summary>
/// Spawns the level's SpawnerSettings.Prefabs inside Size around itself, keeping Offset.z ahead of
/// the player: after StartDelay, one every SpawnDelay, until Count (-1 for no end), with at most
/// SpawnCap alive and none within ForwardClearence of another.
/// </summary>
public class Spawner : MonoBehaviour
{
	public SpawnerSettings Settings { get; set; }

	private readonly List<GameObject> _spawned = new List<GameObject>();

	public IReadOnlyList<GameObject> Spawned => _spawned;

	public void Spawn()
	{
		StopAllCoroutines();
		StartCoroutine(RunSpawning());
	}

	private void Update()
	{
		if (Settings != null && Player.Instance)
		{
			Vector3 pos = transform.position;
			pos.z = Player.Instance.transform.position.z + Settings.Offset.z;
			transform.position = pos;
		}
	}

	private IEnumerator RunSpawning()
	{
		yield return new WaitForSeconds(Settings.StartDelay.Pick());

		int count = 0;
		while (Settings.Count < 0 || count < Settings.Count)
		{
			_spawned.RemoveAll(s => !s);
			if (_spawned.Count < Settings.SpawnCap && Settings.Prefabs.Length > 0 && TrySpawnOne())
				count++;

			yield return new WaitForSeconds(Settings.SpawnDelay.Pick());
		}
	}

	private bool TrySpawnOne()
	{
		Vector3 half = (Settings.Size - Vector3.one * Settings.ObjectSize) * 0.5f;
		Vector3 point = transform.position + new Vector3(Random.Range(-half.x, half.x), Random.Range(-half.y, half.y), Random.Range(-half.z, half.z));

		foreach (GameObject other in _spawned)
			if (Vector3.Distance(other.transform.position, point) < Settings.ForwardClearence)
				return false;

		GameObject prefab = Settings.Prefabs[Random.Range(0, Settings.Prefabs.Length)];
		_spawned.Add(Instantiate(prefab, point, Quaternion.LookRotation(-transform.forward)));
		return true;
	}
}
