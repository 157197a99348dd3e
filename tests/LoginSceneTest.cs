// Shared set-up of the tests that begin at the login scene of the start: its buttons and dialogs, a signed-in player.
using System.Linq;
using Combu;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public abstract class LoginSceneTest : TestBase
{
    protected static UserManager Users => LocalGame.userManager;

    /// <summary>Clicks the button at this path under the user manager's object, which must be showing.</summary>
    protected static void Click(string path)
    {
        var t = Users.transform.Find(path);
        Assert.True(t.gameObject.activeInHierarchy, path + " is hidden");
        t.GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>Lets the account server's reply arrive and show.</summary>
    protected static void Wait() => Engine.Run(0.1f);

    protected static bool InScene(string name) => Engine.RunUntil(() => Users && SceneManager.GetActiveScene().name == name, 10f);

    /// <summary>Boots and logs in with a name and password, as the player types them, into the menu.</summary>
    protected static void LogIn(string name = "alice", string password = "pw")
    {
        CombuServer.SeedAccount(name, password, name + "@example.com");
        BootToLogin();
        (Users.LoginUsername.text, Users.LoginPassword.text) = (name, password);
        Click("loginPanel/_LoginButton");
        Assert.True(InScene("Menu"));
    }
}
