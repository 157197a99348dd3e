// Shared set-up for the submarine game's tests: the start run to the level select and into a level, clicks by name.
using System;
using System.Reflection;
using System.Threading;
using BranoTia.SubmarineSlots.Core;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public abstract class SubmarineTestBase : TestBase
{
    protected SubmarineTestBase()
    {
        // SimpleEnemy.OnKilled is static: the GameManagers of earlier tests' worlds still listen.
        typeof(SimpleEnemy).GetField("OnKilled", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static PlayerSaveData Save => SubSaveDataManager.instance.playerData;
    protected static string Saved => (string)Combu.CombuManager.localUser.customData["subs_character"];
    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    protected static string Text(Component c, string child) => c.transform.Find(child).GetComponent<TMP_Text>().text;

    protected static void Click(string button, Component under = null) =>
        (under ? under.transform.Find(button).gameObject : GameObject.Find(button)).GetComponent<Button>().onClick.Invoke();

    /// <summary>
    /// Runs frames until done, a millisecond apart, for at most <paramref name="seconds"/> of real
    /// time: scene loads, the level select's start and the dialogs wait with Task.Delay.
    /// </summary>
    protected static bool Until(Func<bool> done, float seconds = 10f)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done())
        {
            if (clock.Elapsed.TotalSeconds >= seconds) return false;
            Engine.Frame();
            Thread.Sleep(1);
        }
        return true;
    }

    /// <summary>Boots and signs in with a name and password, as the player types them.</summary>
    protected static void LogIn(string name, string password)
    {
        Combu.CombuServer.SeedAccount(name, password, "");
        BootToLogin();
        (LocalGame.userManager.LoginUsername.text, LocalGame.userManager.LoginPassword.text) = (name, password);
        LocalGame.userManager._LoginButton.onClick.Invoke();
    }

    /// <summary>Signs in (as the guest unless <paramref name="logIn"/> is given), sets the save up, then New Game in the menu, until the level select is up.</summary>
    protected static MainMenuScreen ToLevelSelect(Action<PlayerSaveData> save = null, Action logIn = null)
    {
        (logIn ?? LogInAsGuest)();
        Assert.True(Until(() => Scene == "Menu"));
        save?.Invoke(Save);
        return NewGame();
    }

    /// <summary>New Game in the menu, until the level select is up.</summary>
    protected static MainMenuScreen NewGame()
    {
        Click("NewGame");
        Assert.True(Until(() => Scene == "LevelSelect"));
        Engine.Frame();
        return Find<MainMenuScreen>();
    }

    protected static Player PlayLevel(Action<PlayerSaveData> save = null, Action logIn = null)
    {
        ToLevelSelect(save, logIn);
        return Play();
    }

    /// <summary>From the level select, Play: until the selected level runs.</summary>
    protected static Player Play()
    {
        Click("Play");
        Assert.True(Until(() => GameManager.CurrentLevel != null && Player.Instance && Player.Instance.IsRunning, 30f));
        return Player.Instance;
    }

    /// <summary>One of the level's enemies, <paramref name="ahead"/> units in front of the submarine.</summary>
    protected static GameObject Enemy(float ahead)
    {
        var player = Player.Instance.transform;
        return Object.Instantiate(GameManager.CurrentLevel.SpawnerSettings.Prefabs[0], player.position + player.forward * ahead, Quaternion.identity);
    }

    /// <summary>Taps the reticle that tracks <paramref name="enemy"/>, then waits for the weapon to be ready again.</summary>
    protected static void Tap(GameObject enemy)
    {
        Input.SetMousePosition(enemy.GetComponent<TargetingHUDTracker>().reticleInstance.transform.position);
        Input.SetButton("Fire1", true);
        Engine.Frame();
        Input.SetButton("Fire1", false);
        Engine.Run(0.3f);
    }

    /// <summary>An enemy rams the submarine: until the game-over screen is up.</summary>
    protected static GameOverScreen Die()
    {
        Enemy(0f);
        Assert.True(Engine.RunUntil(() => Find<GameOverScreen>(), 2f));
        return Find<GameOverScreen>();
    }
}
