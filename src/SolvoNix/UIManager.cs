using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace SolvoNix
{
    /// <summary>
    /// Scene-wide owner of menu, store, ad, inventory, privacy and game-over screens and of the
    /// cursor lock; the newest instance replaces any earlier one.
    /// </summary>
    public class UIManager : MonoBehaviour
	{
		#region Variables

		[Space(3), Header("Persistence")]
		public bool dontDestroyOnLoad;

		[Space(3), Header("Scene Worker")]
		public GameObject sceneLoaderPrefab;

		[Header("UI Components")]
		public GameObject playerManagerPrefab;
		public GameObject mainMenuPrefab;
		public GameObject inventoryCanvasPrefab;
		public GameObject gameOverScreenPrefab;
		public GameObject otherGamesCanvasPrefab;
		[Space(5)]
		public GameObject adCanvasPrefab;
		public GameObject iapCanvasPrefab;
		public GameObject privacyCanvasPrefab;

		[Space(5)] public UnityEvent onSpawnMainMenuScreen;
		public GameEvents.EventFadeComplete onMainMenuFadeComplete;

		[Space(5)] public GameEvents.EventSpawnIAPCanvas onSpawnIAPCanvas;
		public GameEvents.EventSpawnAdCanvas onSpawnAdCanvas;
		public GameEvents.EventSpawnOtherGamesCanvas onSpawnOtherGamesCanvas;

		[HideInInspector]
		public MainMenuCanvas mainMenuCanvas;

		[HideInInspector]
		public MainMenu mainMenu;

		[HideInInspector]
		public Transform bettingDialog;

		[HideInInspector]
		public Transform loadingScreen;

		public GameObject sceneLoaderInstance { get; protected set; }

		public GameObject playerManagerInstance { get; protected set; }

		public GameObject mainMenuInstance { get; protected set; }

		public GameObject inventoryCanvasInstance { get; protected set; }

		public GameObject gameOverScreenInstance { get; protected set; }

		public GameObject otherGamesCanvasInstance { get; protected set; }

		public GameObject adCanvasInstance { get; protected set; }

		public GameObject iapCanvasInstance { get; protected set; }

		public GameObject privacyCanvasInstance { get; protected set; }

		public bool mouseCursorIsVisible { get; protected set; }


		[Header("Events")]
		public UnityEvent OnAwake = new UnityEvent();
		public UnityEvent OnStart = new UnityEvent();

		#endregion Variables


		#region Primary functions

		private void Awake ()
		{
			if (!LocalGame.uiManager)
			{
				LocalGame.uiManager = this;
			}
			else
			{
				// A newer manager wins: the old one's whole GameObject is destroyed, so anything
				// else on that object goes with it.
				Destroy(LocalGame.uiManager.gameObject);
				LocalGame.uiManager = this;
			}

			if (dontDestroyOnLoad)
				DontDestroyOnLoad(gameObject);
			
			// Each manager that wakes adds its own set to the shared static events, and takes it off
			// when it is destroyed.
			GameEvents.eventSpawnAdCanvas.AddListener (SpawnAdCanvas);
			GameEvents.eventDespawnAdCanvas.AddListener (DespawnAdCanvas);
			GameEvents.eventSpawnIAPCanvas.AddListener (SpawnIAPCanvas);
			GameEvents.eventDespawnIAPCanvas.AddListener (DespawnIAPCanvas);
			GameEvents.eventSpawnPrivacyPolicy.AddListener (SpawnPrivacyCanvas);
			GameEvents.eventDespawnPrivacyPolicy.AddListener (DespawnPrivacyCanvas);
			GameEvents.eventSpawnInventoryCanvas.AddListener (SpawnInventoryCanvas);
			GameEvents.eventSpawnMainMenuScreen.AddListener (SpawnMainMenu);
			GameEvents.eventSpawnGameOverScreen.AddListener (SpawnGameOverScreen);
			GameEvents.eventDespawnAll.AddListener (OnDespawnAll);
			GameEvents.eventGameOver.AddListener (OnGameOver);
			GameEvents.eventSpawnOtherGamesCanvas.AddListener (SpawnOtherGamesCanvas);

			OnAwake.Invoke ();
		}

		/// <summary>
		/// Called before the first frame update.
		/// </summary>
		void Start ()
		{
			// instantiate the main menu prefab if not already loaded and the current scene is the main menu scene
			SceneLoader sceneLoader = SceneLoader.instance ? SceneLoader.instance : sceneLoaderPrefab.GetComponent<SceneLoader> ();
			if (SceneManager.GetActiveScene ().buildIndex == sceneLoader.mainMenuSceneIndex && !mainMenu && mainMenuPrefab) {
				// Only spawned in the main menu scene and only when no menu is held, so a
				// persistent manager does not build a second menu on return.
				mainMenuInstance = Instantiate (mainMenuPrefab);
				mainMenu = mainMenuInstance.GetComponent<MainMenu> ();
			}

			// instantiate a player manager if not already instantiated
			if (!LocalGame.playerManager) {
				// The player manager and scene loader are created on demand so a scene can start
				// without them placed in it.
				playerManagerInstance = Instantiate (playerManagerPrefab);
			}
			// instantiate a scene loader if not already instantiated
			if (!SceneLoader.instance) {
				sceneLoaderInstance = Instantiate (sceneLoaderPrefab);
			}
			// else set sceneLoaderInstance to the game object of the found scene loader script
			else {
				sceneLoaderInstance = SceneLoader.instance.gameObject;
			}

			OnStart.Invoke ();
		}

		private void OnDestroy ()
		{
			GameEvents.eventSpawnAdCanvas.RemoveListener (SpawnAdCanvas);
			GameEvents.eventDespawnAdCanvas.RemoveListener (DespawnAdCanvas);
			GameEvents.eventSpawnIAPCanvas.RemoveListener (SpawnIAPCanvas);
			GameEvents.eventDespawnIAPCanvas.RemoveListener (DespawnIAPCanvas);
			GameEvents.eventSpawnPrivacyPolicy.RemoveListener (SpawnPrivacyCanvas);
			GameEvents.eventDespawnPrivacyPolicy.RemoveListener (DespawnPrivacyCanvas);
			GameEvents.eventSpawnInventoryCanvas.RemoveListener (SpawnInventoryCanvas);
			GameEvents.eventSpawnMainMenuScreen.RemoveListener (SpawnMainMenu);
			GameEvents.eventSpawnGameOverScreen.RemoveListener (SpawnGameOverScreen);
			GameEvents.eventDespawnAll.RemoveListener (OnDespawnAll);
			GameEvents.eventGameOver.RemoveListener (OnGameOver);
			GameEvents.eventSpawnOtherGamesCanvas.RemoveListener (SpawnOtherGamesCanvas);
		}

		private void OnApplicationQuit ()
		{
			// Hands the cursor back to the system on quit, because the LateUpdate lock would
			// otherwise be the last state applied.
			ControlFreak2.CFCursor.lockState = CursorLockMode.None;
			ControlFreak2.CFCursor.visible = true;
		}

		private void LateUpdate ()
		{
			// spawn the main menu when the cancel button is pressed
			if (InputController.cancelButtonDown)
			{
				// Cancel routes through the shared event rather than calling SpawnMainMenu
				// directly, so every listener reacts to the same request.
				GameEvents.eventSpawnMainMenuScreen.Invoke ();
			}

			// update the cursor visibility state
			UpdateMouseCursor ();
		}

		/// <summary>
		/// Updates the mouse cursor state and visibility
		/// </summary>
		private void UpdateMouseCursor()
		{
			// Lock the cursor while the game is running, otherwise unlock it
			if (LocalGame.gameManager && LocalGame.gameManager.currentGameState == GameState.RUNNING)
			{
				// Runs every LateUpdate, so any cursor state set elsewhere is overwritten each
				// frame; it is locked and hidden only while the game state is RUNNING.
				ControlFreak2.CFCursor.lockState = CursorLockMode.Locked;
				ControlFreak2.CFCursor.visible = false;
				return;
			}

			ControlFreak2.CFCursor.lockState = CursorLockMode.None;
			ControlFreak2.CFCursor.visible = true;
		}
		#endregion Primary functions

		// HandlerMainMenuFadeComplete
		protected void HandleMainMenuFadeComplete(bool fadeOut)
		{
			GameEvents.eventFadeComplete.Invoke (fadeOut);
		}

		#region Event Listeners
		/// <summary>
		/// Game over screen canvas spawner
		/// </summary>
		protected void OnGameOver()
		{
			// Game over only forwards to the spawn event, so anything else listening for the
			// game-over screen also fires.
			GameEvents.eventSpawnGameOverScreen.Invoke ();
		}

		/// <summary>
		/// Tears down every spawned canvas and every registered LocalGame manager but the player
		/// manager, which the next login loads again; each check skips references that are already
		/// gone.
		/// </summary>
		protected void OnDespawnAll()
		{
			// despawn canvases and managers

			if (LocalGame.uiManager.adCanvasInstance)
				Destroy(LocalGame.uiManager.adCanvasInstance.gameObject);

			if (LocalGame.uiManager.gameOverScreenInstance)
				Destroy(LocalGame.uiManager.gameOverScreenInstance.gameObject);

			if (LocalGame.uiManager.iapCanvasInstance)
				Destroy(LocalGame.uiManager.iapCanvasInstance.gameObject);

			if (LocalGame.uiManager.inventoryCanvasInstance)
				Destroy(LocalGame.uiManager.inventoryCanvasInstance.gameObject);

			if (LocalGame.uiManager.mainMenuInstance)
				Destroy(LocalGame.uiManager.mainMenuInstance.gameObject);

			if (LocalGame.uiManager.playerManagerInstance)
				Destroy(LocalGame.uiManager.playerManagerInstance.gameObject);

			if (LocalGame.uiManager.privacyCanvasInstance)
				Destroy(LocalGame.uiManager.privacyCanvasInstance.gameObject);

			if (LocalGame.feedbackManager)
				Destroy(LocalGame.feedbackManager.gameObject);

			if (LocalGame.gameManager)
				Destroy(LocalGame.gameManager.gameObject);

			if (LocalGame.inventoryManager)
				Destroy(LocalGame.inventoryManager.gameObject);

			if (LocalGame.mainMenu)
				Destroy(LocalGame.mainMenu.gameObject);

			if (LocalGame.osmMachine)
				Destroy(LocalGame.osmMachine.gameObject);

			if (LocalGame.playerStore)
				Destroy(LocalGame.playerStore.gameObject);

			if (LocalGame.sceneLoader)
				Destroy(LocalGame.sceneLoader.gameObject);
		}
		#endregion

		#region Spawn and despawn screens
		protected void SpawnGameOverScreen()
		{
			gameOverScreenInstance = Instantiate (gameOverScreenPrefab);
		}
		#endregion

		#region Main Menu
		// spawn or despawn the main menu
		protected void SpawnMainMenu()
		{
			// if the main menu is already spawned, remove it
			if (LocalGame.uiManager.mainMenu)
			{
				Destroy (LocalGame.uiManager.mainMenu.gameObject);
				mainMenu = null;
				return;
			}

			// change the game state to paused
			GameEvents.eventChangeGameState.Invoke(GameState.PAUSED);

			// spawn the main menu screen prefab
			GameObject tempMenu = null;
			if (!mainMenu)
			{
				// Renamed to the prefab name below so lookups by name do not have to account for
				// the "(Clone)" suffix.
				tempMenu = Instantiate(mainMenuPrefab);
				mainMenu = tempMenu.GetComponent<MainMenu> ();
			}

			// set the name of the instantiated prefab to the name of the prefab instead of the "(Clone)"
			if (tempMenu)
				tempMenu.name = mainMenuPrefab.name;
		}

		
		public void SpawnOtherGamesCanvas()
		{
			otherGamesCanvasInstance = Instantiate (otherGamesCanvasPrefab);
			
			onSpawnOtherGamesCanvas.Invoke ();
		}

		protected void DisplayMainMenu()
		{
			// Both the GameObject and its canvas are switched so the menu is neither drawn nor
			// updating while hidden.
			if (!LocalGame.uiManager.mainMenu)
			{
				return;
			}

			mainMenu.gameObject.SetActive (true);
			mainMenu.MainMenuCanvas.enabled = true;
		}

		protected void HideMainMenu()
		{
			if (!LocalGame.uiManager.mainMenu)
			{
				return;
			}

			mainMenu.gameObject.SetActive (false);
			mainMenu.MainMenuCanvas.enabled = false;
		}
		#endregion

		#region Canvases
		private void SpawnIAPCanvas()
		{
			if (!iapCanvasInstance)
				iapCanvasInstance = Instantiate (iapCanvasPrefab);
		}

		private void SpawnInventoryCanvas()
		{
			// Opening the inventory pauses the game, which also unlocks the cursor through
			// UpdateMouseCursor.
			GameEvents.eventChangeGameState.Invoke(GameState.PAUSED);

			inventoryCanvasInstance = Instantiate (inventoryCanvasPrefab);
		}

		protected void DespawnIAPCanvas()
		{
			// Destroying the held instance does not clear the property; Unity's overloaded null
			// check still treats the destroyed object as missing.
			Destroy (iapCanvasInstance);
		}

		protected void DespawnInventoryCanvas()
		{
			Destroy (inventoryCanvasInstance);
		}

		private void SpawnAdCanvas()
		{
			adCanvasInstance = Instantiate (adCanvasPrefab);
		}

		protected void DespawnAdCanvas()
		{
			Destroy (adCanvasInstance);
		}

		protected void SpawnPrivacyCanvas()
		{
			privacyCanvasInstance = Instantiate (privacyCanvasPrefab);
		}

		protected void DespawnPrivacyCanvas()
		{
			Destroy (privacyCanvasInstance);
		}
		#endregion

		#region Account screen
		protected void DisplayAccountScreen()
		{
			// show the account panel
			LocalGame.userManager.accountPanel.SetActive (true);
		}

		protected void HideAccountScreen()
		{
			LocalGame.userManager.accountPanel.SetActive (false);
		}
		#endregion

		public void DestroyGameObject(GameObject go)
		{
			Destroy (go);
		}
    }
}
