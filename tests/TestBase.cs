// Shared set-up: every test starts on an empty engine world with a fresh persistentDataPath.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestBase : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected TestBase()
    {
        Engine.Reset();
        LocalGame.Reset();
        Engine.persistentDataPath = dataPath;
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }

    /// <summary>
    /// Starts the game as the player does: the boot scene, its splash, until the login screen is up.
    /// </summary>
    protected static void BootToLogin()
    {
        Combu.CombuServer.SeedAccount("Guest", "guest", "");
        Example.Scenes.Declare();
        UnityEngine.SceneManagement.SceneManager.LoadScene(Example.Scenes.Boot);
        Assert.True(Engine.RunUntil(() => LocalGame.userManager, 20f));
        Engine.Frame();
    }

    /// <summary>Boots, then signs in as the guest, as the guest button does.</summary>
    protected static void LogInAsGuest()
    {
        BootToLogin();
        LocalGame.userManager.LogInGuestPlayer();
        Assert.True(Engine.RunUntil(() => Combu.CombuManager.localUser.authenticated, 5f));
    }

    /// <summary>
    /// Logs out as the player does (My Account, Logout, Yes), then signs in on the login screen
    /// that comes back, until the menu is up.
    /// </summary>
    protected static void LogOutAndIn(string name, string password)
    {
        var users = LocalGame.userManager;
        void Press(string path) => users.transform.Find(path).GetComponent<Button>().onClick.Invoke();
        Press("MyAccount");
        Press("accountPanel/Logout");
        Answer("Yes");
        Assert.True(Engine.RunUntil(() => LocalGame.userManager && (users = LocalGame.userManager).loginPanel.activeInHierarchy, 5f));
        (users.LoginUsername.text, users.LoginPassword.text) = (name, password);
        Press("loginPanel/_LoginButton");
        Assert.True(Engine.RunUntil(() => LocalGame.uiManager && SceneManager.GetActiveScene().name == "Menu", 10f));
        Engine.Frame();
    }

    protected static MessageDialog Dialog() => UnityEngine.Object.FindObjectsOfType<MessageDialog>().LastOrDefault();

    protected static void Answer(string button) =>
        Dialog().transform.Find("Panel/QuestionControls/" + button).GetComponent<Button>().onClick.Invoke();

    /// <summary>Quits and starts the game again on the data it saved.</summary>
    protected void Restart()
    {
        Application.Quit();
        Engine.Reset();
        Engine.persistentDataPath = dataPath;
        LocalGame.Reset();
    }

    protected static void NoErrors() =>
        Assert.DoesNotContain(Engine.log, l => l.StartsWith("Exception") || l.StartsWith("Error"));

    /// <summary>Makes an object whose components wake after <paramref name="setup"/> has set their fields, as a scene's do.</summary>
    protected static T Make<T>(Action<T> setup = null, string name = null) where T : Component
    {
        T c = null;
        Engine.Build(() =>
        {
            c = new GameObject(name ?? typeof(T).Name).AddComponent<T>();
            setup?.Invoke(c);
        });
        return c;
    }
}
