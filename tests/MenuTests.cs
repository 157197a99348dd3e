/*
 * Tests the menu scene: the UIManager spawning the main menu, Cancel closing and reopening it,
 * cursor locking, the game-over screen, logout teardown, menu buttons and toggles, the
 * view-distance slider, and controls bound to PlayerPrefs. Most tests begin with ToMenu, a guest
 * login that waits for the Menu scene. They then read scene objects through Find, Info and Mixer,
 * and reuse Click and InScene from LoginSceneTest.
 */
using System.Linq;
using BranoTia;
using ControlFreak2;
using SolvoNix;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : LoginSceneTest
{
    /// <summary>
    /// Waits up to 5 s for the Menu scene, then runs 0.1 s more so the UIManager has spawned the
    /// main menu before the test looks for it.
    /// </summary>
    static UIManager ToMenu()
    {
        LogInAsGuest();
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Menu", 5f));
        Engine.Run(0.1f);
        return LocalGame.uiManager;
    }

    /// <summary>
    /// GameObject.Find only sees active objects and returns null otherwise, so a missing or hidden
    /// object fails here with a null reference.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static PlayerInfo Info => LocalGame.playerManager.playerInfo;

    /// <summary>
    /// Reads an exposed mixer parameter by name. The success flag from GetFloat is ignored, so an
    /// unknown name yields 0.
    /// </summary>
    static float Mixer(string channel)
    {
        LocalGame.gameManager.Mixer.GetFloat(channel, out float volume);
        return volume;
    }

    [Fact]
    public void TheMenuSceneUiManagerSpawnsTheMainMenu()
    {
        var ui = ToMenu();
        // The "(Clone)" suffix shows the menu was instantiated from the prefab, not found in the
        // scene.
        Assert.Equal("MainMenu(Clone)", ui.mainMenu.name);
        Assert.Equal(SceneLoader.instance.gameObject, ui.sceneLoaderInstance);
        Assert.Single(Object.FindObjectsOfType<MainMenu>());
    }

    [Fact]
    public void AMenuSceneStartedWithoutALoaderMakesOneAndThePlayerManagerAndShowsTheMenu()
    {
        // This Menu scene holds only a UIManager with prefabs and no SceneLoader or PlayerManager,
        // so the test shows the UIManager creates both itself.
        Engine.AddScene(Example.Scenes.Menu, "Menu", () =>
        {
            var ui = new GameObject("UIManager").AddComponent<UIManager>();
            ui.sceneLoaderPrefab = Engine.Prefab("SceneLoader", g => g.AddComponent<SceneLoader>().loadingCanvas = g.AddComponent<Canvas>());
            ui.playerManagerPrefab = Engine.Prefab("PlayerManager", Example.Scenes.PlayerManagerParts);
            ui.mainMenuPrefab = Example.Scenes.MainMenuPrefab();
        });
        SceneManager.LoadScene(Example.Scenes.Menu);
        Engine.Frame();
        // One frame is enough for the scene to build everything, and NoErrors makes sure nothing
        // failed while doing so.
        NoErrors();
        Assert.True(SceneLoader.instance && LocalGame.playerManager && LocalGame.uiManager.mainMenu);
    }

    /// <summary>
    /// Presses and releases Cancel over two frames so the button registers as one press.
    /// </summary>
    static void Cancel()
    {
        Input.SetButton("Cancel", true);
        Engine.Frame();
        Input.SetButton("Cancel", false);
        Engine.Frame();
    }

    [Fact]
    public void CancelClosesTheOpenMenuThenReopensItPausedAndTheCursorIsLockedOnlyWhileRunning()
    {
        ToMenu();
        // The first press closes the menu opened at login. The second brings back a menu named
        // "MainMenu" and leaves the game paused.
        Cancel();
        Assert.Empty(Object.FindObjectsOfType<MainMenu>());
        Cancel();
        Assert.Equal("MainMenu", Object.FindObjectsOfType<MainMenu>().Single().name);
        Assert.Equal(GameState.PAUSED, LocalGame.gameManager.currentGameState);
        // While paused, the cursor is free and visible. After Initialize sets RUNNING it is locked
        // and hidden a frame later, and quitting makes it visible again.
        Assert.Equal((CursorLockMode.None, true), (CFCursor.lockState, CFCursor.visible));
        LocalGame.gameManager.Initialize();
        Engine.Frame();
        Assert.Equal((CursorLockMode.Locked, false), (CFCursor.lockState, CFCursor.visible));
        Application.Quit();
        Assert.True(CFCursor.visible);
    }

    [Fact]
    public void GameOverSpawnsTheGameOverScreen()
    {
        var ui = ToMenu();
        GameEvents.eventGameOver.Invoke();
        Assert.Equal("GameOverScreen(Clone)", ui.gameOverScreenInstance.name);
    }

    [Fact]
    public void LogoutDespawnsAllButThePlayerManagerAndTheNextLoginBringsBackTheGameManager()
    {
        var ui = ToMenu();
        GameEvents.eventGameOver.Invoke();
        var screen = ui.gameOverScreenInstance;
        LocalGame.userManager.UserLogout();
        Engine.Frame();
        // A destroyed Unity object tests false, which shows logout removed the game-over screen.
        Assert.False(screen);
        Assert.Null(LocalGame.uiManager);
        Assert.Empty(Object.FindObjectsOfType<MainMenu>());
        Assert.False(GameManager.Instance);
        Assert.True(LocalGame.playerManager);
        // Logout returns to the Login scene. The wait lasts until the login scene's user manager
        // exists, and one more frame passes before logging in again.
        Assert.True(Engine.RunUntil(() => LocalGame.userManager, 2f));
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
        Engine.Frame();
        LocalGame.userManager.LogInGuestPlayer();
        Assert.True(Engine.RunUntil(() => LocalGame.uiManager, 5f));
        // A new GameManager instance must exist and be the one LocalGame points at.
        Assert.True(GameManager.Instance && LocalGame.gameManager == GameManager.Instance);
    }

    [Fact]
    public void ContinueHidesTheMenuAtOnceAndRemovesItAfterItsClick()
    {
        var ui = ToMenu();
        // Continue disables both canvases at once. The menu object itself still exists at 0.1 s
        // and is gone by 0.25 s.
        Find<Button>("Continue").onClick.Invoke();
        Assert.False(ui.mainMenu.MainMenuCanvas.enabled);
        Assert.False(Find<Canvas>("Panel").enabled);
        Engine.Run(0.1f);
        Assert.True(ui.mainMenu);
        Engine.Run(0.15f);
        Assert.False(ui.mainMenu);
    }

    [Fact]
    public void PlayClicksAndAnimates()
    {
        ToMenu();
        Find<Button>("Play").onClick.Invoke();
        Assert.True(Find<AudioSource>("Play").isPlaying);
        Assert.True(Find<Animator>("Play").enabled);
    }

    [Fact]
    public void NewGameHidesTheMenuAndLoadsTheLevelSelect()
    {
        var ui = ToMenu();
        // The LevelSelect scene is registered before the click so the load it starts can succeed.
        Engine.AddScene(Example.SubmarineScenes.LevelSelect, "LevelSelect", () => { });
        Find<Button>("NewGame").onClick.Invoke();
        Assert.False(ui.mainMenu.gameObject.activeSelf);
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == Example.SubmarineScenes.LevelSelect, 2f));
    }

    [Fact]
    public void TheMusicAndActionSoundTogglesMuteTheirChannelsAndAreKeptForTheNextStart()
    {
        ToMenu();
        Assert.True(Find<Toggle>("Music").isOn);
        // Setting isOn fires the toggle's change event, which updates PlayerInfo and mutes the
        // mixer channel at once.
        Find<Toggle>("Music").isOn = false;
        Assert.False(Info.enableMusic);
        Assert.True(Mixer("Music Volume") < -100f);
        Find<Toggle>("ActionSound").isOn = false;
        Assert.False(Info.enableActionSound);
        Assert.True(Mixer("Action Volume") < -100f);
        // After a restart, both toggles come back off and both channels stay muted.
        Restart();
        ToMenu();
        Assert.False(Find<Toggle>("Music").isOn || Find<Toggle>("ActionSound").isOn);
        Assert.True(Mixer("Music Volume") < -100f && Mixer("Action Volume") < -100f);
    }

    [Fact]
    public void TheViewDistanceIsTheCamerasFarClipPlaneAndIsLoadedWithTheAccount()
    {
        ToMenu();
        // 500 is the far clip plane before the slider is touched. Each slider value is then copied
        // straight to the main camera.
        Assert.Equal(500f, Camera.main.farClipPlane);
        Find<Slider>("ViewDistance").value = 250;
        Assert.Equal(250f, Camera.main.farClipPlane);
        Find<Slider>("ViewDistance").value = 800;
        Assert.Equal(800f, Camera.main.farClipPlane);
        // Logs out through the account panel and answers "Yes" in the confirmation dialog.
        Click("MyAccount");
        Click("accountPanel/Logout");
        Answer("Yes");
        Assert.True(InScene("Login"));
        Restart();
        LogInAsGuest();
        // After the restart and guest login, the 800 view distance is back within 0.2 s, while the
        // scene is still Login.
        Assert.True(Engine.RunUntil(() => Camera.main.farClipPlane == 800f, 0.2f));
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Builds a selectable with a binder component. The binder's private fields are set by name:
    /// the control, the PlayerPrefs key and the default text.
    /// </summary>
    static T Bind<T, TBinder>(string key, string defaultValue) where T : Selectable where TBinder : Component =>
        Make<T>(c => c.gameObject.AddComponent<TBinder>().Set("selectable", c).Set("prefsKeyName", key).Set("defaultValue", defaultValue));

    /// <summary>
    /// Two binder types are mixed in, GameSettingControl and GameSettingsControl, so both are
    /// covered across the five kinds of control.
    /// </summary>
    static (Toggle, Slider, Scrollbar, Dropdown, InputField) Controls() => (
        Bind<Toggle, GameSettingControl>("Subtitles", "true"), Bind<Slider, GameSettingsControl>("Brightness", "0.5"),
        Bind<Scrollbar, GameSettingControl>("Sensitivity", "0.25"), Bind<Dropdown, GameSettingsControl>("Quality", "2"),
        Bind<InputField, GameSettingControl>("Callsign", "Nemo"));

    static (bool, float, float, int, string) Values((Toggle t, Slider s, Scrollbar b, Dropdown d, InputField f) c) =>
        (c.t.isOn, c.s.value, c.b.value, c.d.value, c.f.text);

    [Fact]
    public void SettingControlsStartAtTheirDefaultSaveEachChangeAndRestoreIt()
    {
        var (toggle, slider, bar, list, field) = Controls();
        Assert.Equal((true, 0.5f, 0.25f, 2, "Nemo"), Values((toggle, slider, bar, list, field)));
        // Showing the default does not write the key; only a change does.
        Assert.False(PlayerPrefs.HasKey("Subtitles"));
        (toggle.isOn, slider.value, bar.value, list.value, field.text) = (false, 0.8f, 0.75f, 1, "Ahab");
        // Each change is saved at once, and the toggle is stored as the string "false".
        Assert.Equal("false", PlayerPrefs.GetString("Subtitles"));
        PlayerPrefs.Save();
        // Engine.Reset starts a fresh engine. The data path is pointed back at the same folder, so
        // rebuilt controls read the saved values instead of their defaults.
        Engine.Reset();
        Engine.persistentDataPath = dataPath;
        Assert.Equal((false, 0.8f, 0.75f, 1, "Ahab"), Values(Controls()));
    }
}
