/*
 * Applies a LevelData asset to the game scene's player, spawner, light, fog, skybox and terrain,
 * and then starts audio and spawning. SetupLevel has to run first, because StartLevel reads the
 * data it stores.
 */
using UnityEngine;
using BranoTia;
using BranoTia.SubmarineSlots.Components;
using BranoTia.SubmarineSlots.ScriptableObjects;

public class LevelManager : MonoBehaviour
{
	[SerializeField]
	protected Player _player;
	[SerializeField]
	protected Spawner _spawner;
	[SerializeField]
	protected TerrainGenerator _terrainGenerator;
	[SerializeField]
	protected Light _light;

	public AudioSource musicSource { get; protected set; }

	protected LevelData _currentData;

	public void SetupLevel(LevelData data)
	{
		GameManager.Instance.Initialize();

		_spawner.Settings = data.SpawnerSettings;
		// Places the spawner at Offset plus the player's forward direction scaled by Offset.z; for
		// example Offset (0,2,10) with forward (0,0,1) gives (0,2,20).
		_spawner.transform.position = data.SpawnerSettings.Offset + _player.transform.forward * data.SpawnerSettings.Offset.z;
		
		_light.intensity = data.LightIntensity;
		_light.bounceIntensity = data.LightMultiplier;
		_light.color = data.LightColor;

		RenderSettings.skybox = data.Skybox;
		RenderSettings.fogColor = data.FogColor;
		RenderSettings.fogDensity = data.FogDensity;

		_terrainGenerator.TerrainPrefabs = data.TerrainPrefabs;

		Vector3 playerPos = _player.transform.position;
		// Only the height changes; x and z keep their values from the scene.
		playerPos.y = data.PlayerHeight;
		_player.transform.position = playerPos;

		_player.SpotLight.SetActive(data.PlayerSpotlight);

		// Runs after TerrainPrefabs is assigned, so setup uses this level's prefabs.
		_terrainGenerator.Setup();
		
		_currentData = data;
	}

	public void StartLevel()
	{
		foreach (AudioClip clip in _currentData.AmbientSounds)
		{
			// Each ambient clip gets its own looping source on this object, so every StartLevel
			// call adds more sources.
			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.loop = true;
			source.clip = clip;
			source.outputAudioMixerGroup = GameManager.Instance.ambientMixerGroup;
			source.Play();
		}
		// Kept in musicSource for GameManager.FadeOutMusic, which finds it through
		// FindObjectOfType.
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
		musicSource.clip = _currentData.MusicTrack;
		musicSource.outputAudioMixerGroup = GameManager.Instance.mucicMixerGroup;
		musicSource.Play();
		GameManager.CurrentScore = 0;

		if(_player.enabled)
			_player.Begin();

		_spawner.Spawn();
	}
}
