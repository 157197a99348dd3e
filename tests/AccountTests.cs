/*
 * Drives the login and menu scenes end to end through LoginSceneTest's helpers. Each test seeds
 * extra accounts on CombuServer if it needs them, boots, types into the fields that Users exposes
 * and clicks controls named by path strings. Wait or Engine.RunUntil sits between an action and
 * any check on a server reply. Results are read from CombuManager.localUser, PlayerPrefs, panel
 * activity and the dialog. PlayerPrefs outlive Restart, which lets one test check a second start,
 * and the last tests follow per-player data in LocalGame.playerManager across logging out and back
 * in.
 */
using System.Linq;
using Combu;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AccountTests : LoginSceneTest
{
    [Fact]
    public void LoginWithNameAndPasswordOpensTheMenuAndRemembersTheNameButNotThePassword()
    {
        LogIn();
        // LogIn takes no arguments, yet it leaves alice signed in; later tests show that this
        // account's password is pw and that it has an e-mail address set.
        Assert.Equal("alice", CombuManager.localUser.userName);
        // With auto login left off, the name is stored while PlayerAuth stays empty.
        Assert.Equal(("alice", ""), (PlayerPrefs.GetString("PlayerName"), PlayerPrefs.GetString("PlayerAuth")));
        Assert.False(Users.loginPanel.activeSelf);
        NoErrors();
    }

    [Fact]
    public void FailedLoginShowsTheServersErrorInTheStatusLabel()
    {
        // Accounts are seeded before BootToLogin, as in every test here that seeds one.
        CombuServer.SeedAccount("alice", "pw", "");
        BootToLogin();
        (Users.LoginUsername.text, Users.LoginPassword.text) = ("alice", "wrong");
        Click("loginPanel/_LoginButton");
        Wait();
        Assert.Equal("Wrong name or password", Users.transform.Find("loginPanel/ConnectionStatus").GetComponent<TextMeshProUGUI>().text);
        Assert.False(CombuManager.localUser.authenticated);
    }

    [Fact]
    public void SavedLoginSignsInByItselfOnTheNextStartUntilALogout()
    {
        CombuServer.SeedAccount("alice", "pw", "");
        BootToLogin();
        (Users.LoginUsername.text, Users.LoginPassword.text, Users.AutoLoginToggle.isOn) = ("alice", "pw", true);
        Click("loginPanel/_LoginButton");
        Assert.True(InScene("Menu"));
        Application.Quit();

        // PlayerPrefs survive Restart, so the second BootToLogin reaches Menu with nothing typed.
        Restart();
        BootToLogin();
        Assert.True(InScene("Menu"));
        Assert.Equal("alice", CombuManager.localUser.userName);
        Assert.Equal("alice", Users.autoLoginName.text);
        Click("MyAccount");
        Click("accountPanel/Logout");
        Answer("Yes");
        Assert.True(InScene("Login"));
        // Logging out empties PlayerAuth but keeps PlayerName.
        Assert.Equal(("alice", ""), (PlayerPrefs.GetString("PlayerName"), PlayerPrefs.GetString("PlayerAuth")));
    }

    [Fact]
    public void GuestPlaysWithoutALoginSavedAndIsOfferedANewAccount()
    {
        BootToLogin();
        Click("preLoginPanel/Guest");
        Assert.True(InScene("Menu"));
        Assert.True(Users.PlayerIsGuest());
        // A guest leaves no saved name.
        Assert.Equal("", PlayerPrefs.GetString("PlayerName"));
        Assert.True(Users.newAccountButton.gameObject.activeSelf);
        Assert.False(Users.updateUserButton.gameObject.activeSelf);
    }

    [Fact]
    public void RegistrationCreatesTheAccountAndFillsInTheLogin()
    {
        BootToLogin();
        Click("preLoginPanel/ShowRegister");
        (Users.registerUsername.text, Users.registerPassword.text, Users.confirmPassword.text, Users.registerEmail.text) = ("bob", "pw", "pw", "bob@example.com");
        Click("registerPanel/Register");
        Wait();
        Assert.Equal("Your account has been created. You can log in now.", Users.RegisterStatusText.text);
        Assert.False(Users.registerPanel.activeSelf);
        // Login is pressed with nothing typed, so registration must have left bob's name and
        // password in the login fields.
        Click("loginPanel/_LoginButton");
        Assert.True(InScene("Menu"));
        Assert.Equal("bob", CombuManager.localUser.userName);
    }

    [Fact]
    public void RegistrationSaysWhatIsMissingOrMismatched()
    {
        BootToLogin();
        Click("preLoginPanel/ShowRegister");
        // Each row is a valid entry with one field emptied, or in the last row the confirmation
        // changed from pw to px; the rows run in turn on the same open panel.
        foreach (var (name, pass, confirm, email, hint) in new[]
        {
            ("", "pw", "pw", "b@x", "Enter a user name."), ("bob", "pw", "", "b@x", "Enter a password and confirm it."),
            ("bob", "pw", "pw", "", "Enter your e-mail address."), ("bob", "pw", "px", "b@x", "The passwords do not match."),
        })
        {
            (Users.registerUsername.text, Users.registerPassword.text, Users.confirmPassword.text, Users.registerEmail.text) = (name, pass, confirm, email);
            Click("registerPanel/Register");
            Wait();
            Assert.Equal(hint, Users.RegisterStatusText.text);
        }
    }

    [Fact]
    public void ForgottenPasswordIsChangedWithTheMailedCode()
    {
        CombuServer.SeedAccount("alice", "old", "alice@example.com");
        BootToLogin();
        Users.LoginUsername.text = "alice";
        Click("loginPanel/ForgotPassword");
        Click("ResetPasswordPanel/RequestCode");
        Wait();
        // The code is the last space-separated word of the mail body; Single throws unless the
        // outbox holds exactly one mail.
        Users.Code.text = CombuServer.outbox.Single().body.Split(' ').Last();
        Users.NewPassword.text = "new";
        Click("ResetPasswordPanel/ChangePassword");
        Wait();
        Assert.Equal("Your password has been changed. You can log in now.", Users.LoginStatusText.text);
        // Again nothing is typed into the password field, so the login works only if the reset
        // left the new password ready for it.
        Click("loginPanel/_LoginButton");
        Assert.True(InScene("Menu"));
    }

    [Fact]
    public void AccountScreenShowsTheAccountAndBackClosesIt()
    {
        LogIn();
        Click("MyAccount");
        Assert.True(Users.accountPanel.activeSelf);
        // The screen name starts out equal to the user name.
        Assert.Equal(("alice", "alice", "alice@example.com"), (Users.AccountUsername.text, Users.AccountScreenname.text, Users.AccountEmail.text));
        Assert.True(Users.AccountEmail.interactable && Users.updateUserButton.interactable);
        Click("accountPanel/AccountBack");
        Assert.False(Users.accountPanel.activeSelf);
    }

    [Fact]
    public void GuestsAccountScreenIsLocked()
    {
        LogInAsGuest();
        Assert.True(InScene("Menu"));
        Click("MyAccount");
        Assert.False(Users.AccountUsername.interactable || Users.AccountScreenname.interactable || Users.AccountEmail.interactable);
        Assert.False(Users.AccountPassword.interactable || Users.updateUserButton.interactable);
    }

    [Fact]
    public void AccountEditsReachTheServer()
    {
        LogIn();
        Click("MyAccount");
        (Users.AccountScreenname.text, Users.AccountEmail.text) = ("Ace", "ace@example.com");
        // The chained assignment puts pw2 in both the password and its confirmation.
        Users.AccountPassword.text = Users.AccountPasswordConfirm.text = "pw2";
        Click("updateUserButton");
        Wait();
        // The message body ends in a newline, and the comparison includes it.
        Assert.Equal("Account 'alice' has been updated.\n", Dialog().MessageBody.text);
        // Signing back in with pw2 shows that the password reached the server; the screen name is
        // stored in customData under screenName and in playerInfo.
        LogOutAndIn("alice", "pw2");
        Assert.Equal(("ace@example.com", "Ace", "Ace"), (CombuManager.localUser.email, CombuManager.localUser.customData["screenName"], LocalGame.playerManager.playerInfo.screenName));
    }

    [Fact]
    public void APasswordChangeAndAnAccountLookUpGiveTheServersAnswer()
    {
        LogIn();
        // Both requests start before the engine runs, so they are pending together; the check
        // needs both to finish within RunUntil's limit of 1f and both to report true.
        var (changed, exists) = (Users.ChangeUserPassword("pw2"), Users.DoesUserExist("alice", "pw2"));
        Assert.True(Engine.RunUntil(() => changed.IsCompleted && exists.IsCompleted, 1f));
        Assert.True(changed.Result && exists.Result);
    }

    [Fact]
    public void AccountEditWithMismatchedPasswordsIsRefused()
    {
        LogIn();
        Click("MyAccount");
        (Users.AccountPassword.text, Users.AccountPasswordConfirm.text, Users.AccountEmail.text) = ("a", "b", "new@example.com");
        Click("updateUserButton");
        Wait();
        Assert.Equal("Notice!", Dialog().MessageTitle.text);
        // The e-mail typed in the same edit is not saved either, so the whole edit is refused, not
        // just the password.
        Assert.Equal("alice@example.com", CombuManager.localUser.email);
    }

    [Fact]
    public void LogoutAsksFirstAndNoKeepsThePlayerIn()
    {
        LogIn();
        Click("MyAccount");
        Click("accountPanel/Logout");
        Assert.Equal("Do you want to log out?\n", Dialog().MessageBody.text);
        Answer("No");
        Engine.Run(0.5f);
        Assert.Null(Dialog());
        Assert.True(CombuManager.localUser.authenticated);

        Click("accountPanel/Logout");
        Answer("Yes");
        Assert.True(Engine.RunUntil(() => !CombuManager.localUser.authenticated, 2f));
        Assert.True(InScene("Login"));
        // The auto-login flag is saved as the string False.
        Assert.Equal("False", PlayerPrefs.GetString("UseAutoLogin"));
        NoErrors();
    }

    [Fact]
    public void LoggingOutAndInGivesTheAccountItsOwnDataBackAndKeepsIt()
    {
        LogIn();
        Click("OpenRewards");
        Users.GetComponentInChildren<VGRewardsUIController>().rewardsOptInToggle.isOn = true;
        LocalGame.playerManager.SetCurrentCredits(120);
        GameEvents.eventPlayerScoreIncrease.Invoke(50);
        LogOutAndIn("alice", "pw");
        // Two rounds check that the data survives more than one save and load.
        LogOutAndIn("alice", "pw");
        var info = LocalGame.playerManager.playerInfo;
        // Credits of 120 and a score of 50 come back as they were set before logging out.
        Assert.Equal((120, 100, 50, "alice"), (info.credits, LocalGame.playerManager.currentVellanex, info.score, info.screenName));
        NoErrors();
    }

    [Fact]
    public void ANewAccountAfterAnotherStartsFromTheDefaults()
    {
        CombuServer.SeedAccount("bob", "pw", "");
        LogIn();
        LocalGame.playerManager.SetCurrentCredits(120);
        GameEvents.eventPlayerScoreIncrease.Invoke(1200);
        LogOutAndIn("bob", "pw");
        var info = LocalGame.playerManager.playerInfo;
        // bob starts from 10000 credits and a score of 0, not from alice's 120 and 1200.
        Assert.Equal((10000, 0, "bob"), (info.credits, info.score, info.screenName));
    }

    [Fact]
    public void ChangeUserLogsOutAtOnce()
    {
        LogIn();
        Click("MyAccount");
        Click("accountPanel/ChangeUser");
        // No Answer or Wait comes first: the sign-out happens on the click itself.
        Assert.False(CombuManager.localUser.authenticated);
        Assert.True(InScene("Login"));
    }

    [Fact]
    public void QuitAsksThenLogsOutAndQuits()
    {
        LogInAsGuest();
        Click("Quit");
        Assert.Equal("ATTENTION", Dialog().MessageTitle.text);
        Answer("No");
        Engine.Run(0.5f);
        Assert.False(Engine.quitRequested);

        Click("Quit");
        Answer("Yes");
        // After Yes, the quit request comes within 1f and the guest is signed out.
        Assert.True(Engine.RunUntil(() => Engine.quitRequested, 1f));
        Assert.False(CombuManager.localUser.authenticated);
    }

    [Fact]
    public void NewGameGivesAGuestTheGuestCredits()
    {
        LogInAsGuest();
        Assert.True(InScene("Menu"));
        Engine.Run(0.1f);
        // The credits are set to 7 first, so matching guestCredits afterwards shows that New Game
        // replaced them.
        LocalGame.playerManager.playerInfo.SetCredits(7);
        GameObject.Find("NewGame").GetComponent<Button>().onClick.Invoke();
        Assert.Equal(LocalGame.playerManager.playerInfo.guestCredits, LocalGame.playerManager.currentCredits);
    }
}
