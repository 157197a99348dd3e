using CSFramework;
using ZaldaLor;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using BranoTia;

/// <summary>
/// This class is used to setup the 3DSlotsEngine and should always be in your scene.
/// Note: This class should be edited so you can meet the needs of your specefic game.
/// Format, dmerely serves as a starting point.
/// </summary>
public class _3DSlotsWrapper : MonoBehaviour
{
    #region Public Members
    /// <summary>
    /// One wrapper per scene: Awake keeps the first instance, and any later copy destroys its own
    /// GameObject.
    /// </summary>
    public static _3DSlotsWrapper instance;

    // Engine Settings
    [Header("3DSlots Engine")]
    public bool useMultiDisplay = true;
    public bool initializeOnStart = true;

    [Header("3DSlots License")]
    public string licenseID;

    [Space(5)]
    public GameObject casinoGamePrefab;
    public GameObject actionCanvasPrefab;

    // Slots Settings
    [Header("3DSLots Game Setting")]
    public GameObject LDSlots;

    [Space(5)]
    public GameObject gameManagerPrefab;

    [Space(5)]
    public GameObject sceneCamera;

    [HideInInspector]
    public GameManager gameManager;

    [Range(0,10)]
    public float demoRestartTime = 3;

    public GameObject mobileControls { get; private set; }
    #endregion

    #region Monodevloop
    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    void Start()
    {
        // Once we have awaken, we can initialize our slots game.
        if (useMultiDisplay)
        {
            InitializeMultiDisplay();
        }

        if (initializeOnStart)
            Initialize();
    }
    #endregion

    #region Initialization Functions
    public void InitializeMultiDisplay()
    {
        // we activate all of our displays. the issue is display 2 will always render our scene.
        if (Display.displays.Length > 1)
            Display.displays[1].Activate();

        // Display 1 is activated only when a second display exists. Display 0 always exists, so
        // this index never fails.
        Display.displays[0].Activate();
    }

    // This method should be called once you have the game ready to start.
    // Only call this method once or behavior will be undetermined
    public void Initialize()
    {
        // initialize the slots engine
        SceneManager.SetActiveScene(gameObject.scene);
        LDSlots = new GameObject();
        LDSlots.name = "_3DSlots";
        LDSlots.AddComponent<_3DSlots>();
        // The licence ID and the back-reference go to the engine right after its component is
        // added, before the manager status is reported.
        _3DSlots.SetLicenseID(licenseID);
        _3DSlots.wrapper = this;

        // if we don't have a game manager, instantiate the one we have set up in the
        // inspector.
        if (!gameManager && gameManagerPrefab)
        {
            // A manager already assigned in the Inspector is kept. The prefab is used only when
            // none is assigned.
            gameManager = GameObject.Instantiate(gameManagerPrefab).GetComponent<GameManager>();
            gameManager.name = "_GameManager";

            // Forces the clone active even if the prefab was saved inactive.
            gameManager.gameObject.SetActive(true);
        }
        // let 3DSlots know that we are ready to go.
        _3DSlots.GameManagerInitialized(true);

        // The queue is processed only after the engine has been told the manager is ready.
        LocalGame.gameManager.ProcessSlotsQueue();
        InstantiateActionCanvas();
    }   
    #endregion

    public void InstantiateActionCanvas()
    {
        // Make sure we have a prefab of our casino game. If so, instantiate it in the scene so it can be played.
        if (actionCanvasPrefab)
            GameObject.Instantiate(actionCanvasPrefab);
    }

    public void InstantiateCasinoGame()
    {
        // Any current casino game is removed before AssignCasinoGame finds or creates its
        // replacement.
        if (LocalGame.gameManager.casinoGame)
            Destroy(LocalGame.gameManager.casinoGame.gameObject);

        AssignCasinoGame();
    }

    public void AssignCasinoGame()
    {
        // A CustomSlot already in the scene wins, and its parent object is taken as the casino
        // game. The prefab is only a fallback.
        GameObject casinoGame = FindObjectOfType<CustomSlot>()?.transform.parent.gameObject;

        if (!casinoGame && casinoGamePrefab)
        {
            casinoGame = GameObject.Instantiate(casinoGamePrefab, null);
            casinoGame.name = casinoGamePrefab.name;
        }


        // The manager and the engine must refer to the same casino game object.
        LocalGame.gameManager.casinoGame = casinoGame;
        _3DSlots.casinoGame = LocalGame.gameManager.casinoGame;
    }

    public void InstantiateSceneCamera()
    {
        _3DSlots.sceneCamera = sceneCamera;
    }

    public void ReportGameManagerStatus()
    {
        // The engine gets false when there is no manager and true otherwise.
        if (LocalGame.gameManager == null)
        {
            _3DSlots.GameManagerInitialized(false);
            return;
        }

        _3DSlots.GameManagerInitialized(true);
    }
}
