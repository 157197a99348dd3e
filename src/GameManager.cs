/*
 * Keeps one GameManager alive across scene loads and uses it to change scenes, start levels, pause
 * the game, set audio volumes and save scores when the player dies. Awake keeps the first instance
 * and destroys any later copy. Start creates the save data manager and subscribes to settings
 * changes and enemy kills. Level and menu changes load the target scene additively, make it active
 * and then unload the previous scene, polling each async operation. OnPlayerKilled fades the
 * music, shows the game-over object and saves the best score for CurrentLevelIndex.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BranoTia;
using BranoTia.Extensions;
using UnityEngine.Audio;
using BranoTia.SubmarineSlots.Core;
using UnityEngine.SceneManagement;
using BranoTia.SubmarineSlots.Components;
using BranoTia.SubmarineSlots.ScriptableObjects;
using System.Threading.Tasks;

public class GameManager : BranoTia.GameManager
{
	public static GameManager Instance { get; private set; }

	public delegate void GameEvent();
	/// <summary>
	/// Static, so any scene can subscribe; PauseGame and ResumeGame raise these after changing
	/// Time.timeScale.
	/// </summary>
	public static GameEvent OnPause { get; set; }
	public static GameEvent OnResume { get; set; }

	[SerializeField]
	protected AudioMixer _mixer;
	[SerializeField]
	protected AudioMixerGroup _actionMixerGroup;
	public AudioMixerGroup actionMixerGroup { get { return _actionMixerGroup; } }
	[SerializeField]
	protected AudioMixerGroup _ambientMixerGroup;
	public AudioMixerGroup ambientMixerGroup { get { return _ambientMixerGroup; } }
	[SerializeField]
	protected AudioMixerGroup _musicMixerGroup;
	public AudioMixerGroup mucicMixerGroup { get { return _musicMixerGroup; } }

	[SerializeField]
	protected int _mainMenuSceneIndex = 5;
	public int MainMenuSceneIndex { get { return _mainMenuSceneIndex; } }
	[SerializeField]
	protected int _gameSceneIndex = 6;
	public int GameSceneIndex { get { return _gameSceneIndex; } }

	[SerializeField]
	[Range(0, 10)]
	protected float musidFadeTime = 5;

	/// <summary>
	/// Set to 0 by LevelManager.StartLevel and after GotoMainMenu finishes; OnPlayerKilled compares
	/// it with the saved best for the current level.
	/// </summary>
	public static int CurrentScore { get; set; }

	[SerializeField]
	protected SolvoNix.SplashScreen _splashScreen;

	[SerializeField]
	protected LevelData[] levels;
	public LevelData[] Levels => levels;

	public static LevelData CurrentLevel { get; private set; }
	public static int CurrentLevelIndex { get; private set; } = 0;
	public AudioMixer Mixer
	{
		get
		{
			return _mixer;
		}
	}

	[SerializeField]
	protected GameObject _gameOverPrefab;
	public GameObject GameOverPrefab
	{
		get
		{
			return _gameOverPrefab;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		// A later copy, for example one in a reloaded scene, points LocalGame back at the
		// surviving instance and destroys itself; base.Awake has already run on it.
		if (Instance != null)
		{
			LocalGame.gameManager = Instance;
			Destroy(gameObject);
			return;
		}

		Instance = this;
		LocalGame.gameManager = this;
		DontDestroyOnLoad(gameObject);
	}

	protected override void Start()
	{
		//initialize save game data
		new SubSaveDataManager();

		//so we know what is and isn't enabled
		SubSaveDataManager.instance.OnSettingsChanged += SettingsChanged;
		// Called once directly so the mixer matches the stored settings before any change event
		// fires.
		SettingsChanged();

		//attach event for enemies being killed, so we can award credits
		SimpleEnemy.OnKilled += OnEnemyKilled;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		SimpleEnemy.OnKilled -= OnEnemyKilled;
	}

	/// <summary>
	/// Each kill adds one to both the spendable and lifetime credits, saved when the run ends.
	/// </summary>
	private void OnEnemyKilled(SimpleEnemy enemy)
	{
		PlayerSaveData saveData = SubSaveDataManager.instance.playerData;
		saveData.LifetimeCredits += 1;
		saveData.Credits += 1;
	}

	private void SettingsChanged()
	{
        SettingsData setting = SubSaveDataManager.instance.SettingsData;

        // A muted channel gets 0 whatever its stored volume; for example musicOn false with
        // musicVolume 0.8 sends 0 to "Music Volume".
        float fx = setting.soundFXOn ? setting.soundFXVolume : 0;
        float amb = setting.ambientOn ? setting.ambientVolume : 0;
        float mus = setting.musicOn ? setting.musicVolume : 0;
        _mixer.SetVolumePercent("Action Volume", fx);
        _mixer.SetVolumePercent("Ambient Volume", amb);
        _mixer.SetVolumePercent("Music Volume", mus);
	}

	private void RunIntro()
	{
		LoadScene(MainMenuSceneIndex, LoadSceneMode.Additive).Forget();
		_splashScreen.Begin();
	}

	public static void QuitGame()
	{
		Application.Quit();
	}

	public static async Task ReloadLevel()
	{
		// Read before the Single load, which replaces every scene except objects kept by
		// DontDestroyOnLoad.
		LevelData level = CurrentLevel;
		Debug.LogFormat("Relaoding level {0}", level.name);
		await LoadScene(Instance.GameSceneIndex, LoadSceneMode.Single);

		LevelManager levelMan = FindObjectOfType<LevelManager>();
		levelMan.SetupLevel(level);
		levelMan.StartLevel();
	}
	public static async Task PlayLevel(int index)
	{
		await PlayLevel(Instance.Levels[index]);
	}
	public static async Task PlayLevel(LevelData level)
	{
		Debug.LogFormat("Playing level {0}", level.name);
		// Remembered before loading, because LoadScene makes the new scene the active one.
		int current = SceneManager.GetActiveScene().buildIndex;
		await LoadScene(Instance.GameSceneIndex, LoadSceneMode.Additive);

		// Setup runs while both scenes are loaded; the old scene is unloaded before the level
		// starts.
		LevelManager levelMan = FindObjectOfType<LevelManager>();
		levelMan.SetupLevel(level);

		await HideScene(current);
		levelMan.StartLevel();

		CurrentLevel = level;
		// Finds the position of the level in Levels; if the level appears twice, the last match
		// wins, and if it is missing, the previous index stays.
		for (int i = 0; i < Instance.Levels.Length; i++)
		{
			if (Instance.Levels[i] == CurrentLevel)
			{
				CurrentLevelIndex = i;
			}
		}
	}

	public static async Task GotoMainMenu(Action callback = null)
	{
		CurrentLevel = null;
		SubSaveDataManager.instance.SavePlayerData();
		GameEvents.eventSavePlayerData.Invoke();
        await GotoScene(Instance.MainMenuSceneIndex, callback);
		CurrentScore = 0;
	}

	public static async Task GotoScene(int index, Action callback = null)
	{
		// The callback runs once the new scene is loaded and active but before the old one is
		// unloaded.
		int current = SceneManager.GetActiveScene().buildIndex;
		await LoadScene(index, LoadSceneMode.Additive);

		callback?.Invoke();

		await HideScene(current);

        ControlFreak2.CFCursor.lockState = CursorLockMode.None;
        ControlFreak2.CFCursor.visible = true;
    }

	public static async Task LoadScene(int index, LoadSceneMode mode = LoadSceneMode.Additive)
	{
		var load = SceneManager.LoadSceneAsync(index, mode);
		// Polls every 30 ms; Task.Delay runs on real time, so Time.timeScale 0 does not hold it
		// back.
		while (!load.isDone)
		{
			await Task.Delay(30);
		}
		SceneManager.SetActiveScene(SceneManager.GetSceneByBuildIndex(index));
	}
	public static async Task HideScene(int index)
	{
		var unload = SceneManager.UnloadSceneAsync(index);
		while (!unload.isDone)
		{
			await Task.Delay(30);
		}
	}

	public static void PauseGame()
	{
		Debug.Log("Pause Game");
		// A time scale of 0 stops Time.deltaTime-driven movement and physics until ResumeGame sets
		// it back to 1.
		Time.timeScale = 0;

		OnPause?.Invoke();
	}

	public static void ResumeGame()
	{
		Debug.Log("Resume Game");
		Time.timeScale = 1;

		OnResume?.Invoke();
	}

	public static void OnPlayerKilled(Player player)
	{
		Instance.StartCoroutine(Instance.FadeOutMusic());

		GameObject gameOver = Instantiate(Instance.GameOverPrefab);
		gameOver.transform.SetPositionAndRotation(player.transform.position, player.transform.rotation);
		// Offsets along the object's own axes: 1 unit forward and π units down. A player at
		// (0,0,0) facing +Z with up +Y ends at (0,-3.14,1).
		gameOver.transform.position += gameOver.transform.forward - gameOver.transform.up * Mathf.PI; //center screen
		GameEvents.eventPlayerKilled.Invoke();
		GameEvents.eventGameOver.Invoke();

		PlayerSaveData saveData = SubSaveDataManager.instance.playerData;
		// The best score is kept per level index and replaced only when it is beaten.
		if(saveData.LevelScore[CurrentLevelIndex] < CurrentScore)
		{
			saveData.LevelScore[CurrentLevelIndex] = CurrentScore;
		}
		SubSaveDataManager.instance.SavePlayerData();
		GameEvents.eventSavePlayerData.Invoke();
	}

    protected IEnumerator FadeOutMusic()
	{
		AudioSource source = FindObjectOfType<LevelManager>().musicSource;

		while (source.volume > 0)
		{
			// Each frame removes deltaTime/musidFadeTime, so a volume of 1 reaches 0 in
			// musidFadeTime seconds; with 5 s at 60 fps this is about 0.0033 per frame. Because
			// deltaTime follows Time.timeScale, the fade also pauses when timeScale is 0.
			source.volume -= Time.deltaTime / musidFadeTime;
			yield return null;
		}
	}
}
