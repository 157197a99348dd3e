/*
 * Checks the boot, login and save flow and the game manager. Each test uses BootToLogin,
 * LogInAsGuest or Restart from the test base to reach a known scene. It then inspects the active
 * scene, the Combu account, files under dataPath, audio mixer values and the slot spin queue.
 * Restart followed by a fresh login shows what survives a new start.
 */
using BranoTia;
using BranoTia.SubmarineSlots.Core;
using Combu;
using CSFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ManagerTests : TestBase
{
    [Fact]
    public void BootShowsTheSplashThenLoadsTheLoginScene()
    {
        BootToLogin();
        Assert.Equal("Login", SceneManager.GetActiveScene().name);
        // Engine.log records each scene load, so this confirms the boot went through the loader
        // and did not jump straight to the scene.
        Assert.Contains("Loaded scene Login (3)", Engine.log);
        Assert.NotNull(LocalGame.gameManager);
        Assert.NotNull(LocalGame.playerManager.playerInfo);
        Assert.NotNull(SubSaveDataManager.instance);
    }

    [Fact]
    public void GuestLoginStartsTheGameAndAWrongPasswordIsRefused()
    {
        // These stored values make the login scene try an automatic login with a bad password as
        // soon as it boots.
        PlayerPrefs.SetString("PlayerName", "Guest");
        PlayerPrefs.SetString("PlayerAuth", "nope");
        PlayerPrefs.SetString("UseAutoLogin", "true");
        string failure = null;
        BootToLogin();
        // The listener is added after boot but before time runs, so it still catches the
        // auto-login reply that arrives within the 0.5 s run.
        LocalGame.userManager.eventUserLoginFail.AddListener(e => failure = e);
        Engine.Run(0.5f);
        Assert.Equal("Wrong name or password", failure);
        Assert.Equal(failure, LocalGame.userManager.LoginStatusText.text);
        Assert.False(CombuManager.localUser.authenticated);

        // A refused login must not block the guest path, which goes straight on to the Menu scene.
        LocalGame.userManager.LogInGuestPlayer();
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Menu", 10f));
        Assert.Equal("Guest", CombuManager.localUser.userName);
    }

    [Fact]
    public void PlayerDataGoesToTheAccountAndSettingsToAFile()
    {
        LogInAsGuest();
        var save = SubSaveDataManager.instance;
        save.playerData.Credits = 42;
        save.playerData.LevelScore[1] = 900;
        save.SavePlayerData();
        save.SettingsData.musicVolume = 0.25f;
        save.SaveSettings();
        Engine.Run(0.2f);
        // Player data is stored as JSON in the account's custom data under "subs_character".
        // Settings go instead to a local file, checked next.
        Assert.Contains("\"Credits\": 42", (string)CombuManager.localUser.customData["subs_character"]);
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(dataPath, "subs_settings.json")));

        // After a restart and a new login, both the account-held values and the file-held volume
        // must load again.
        Restart();
        LogInAsGuest();
        Assert.Equal(42, SubSaveDataManager.instance.playerData.Credits);
        Assert.Equal(900, SubSaveDataManager.instance.playerData.LevelScore[1]);
        Assert.Equal(0.25f, SubSaveDataManager.instance.SettingsData.musicVolume);
    }

    [Fact]
    public void SavedSettingsReachTheMixer()
    {
        BootToLogin();
        var save = SubSaveDataManager.instance;
        save.SettingsData.musicOn = false;
        save.SaveSettings();
        LocalGame.gameManager.Mixer.GetFloat("Music Volume", out float music);
        LocalGame.gameManager.Mixer.GetFloat("Action Volume", out float action);
        // With music turned off, the music channel drops below -100 while the action channel keeps
        // 20, compared to 3 decimal places.
        Assert.Equal(20f, action, 3);
        Assert.True(music < -100f);
    }

    [Fact]
    public void PlayerInfoCreditsAreKeptInTheAccount()
    {
        LogInAsGuest();
        var info = LocalGame.playerManager.playerInfo;
        info.SetCredits(50);
        info.AddCredits(10);
        info.SubtractCredits(5);
        // 50 + 10 - 5 = 55, and the manager's currentCredits mirrors the value set through
        // PlayerInfo.
        Assert.Equal(55, LocalGame.playerManager.currentCredits);
        LocalGame.playerManager.SavePlayerCredits();
        Engine.Run(0.2f);
        // Credits are zeroed locally, so 55 can only come back from the saved account data.
        info.SetCredits(0);
        info.LoadPlayerData();
        Assert.Equal(55, info.credits);
    }

    [Fact]
    public void GameStateFollowsTheStateChangeEvent()
    {
        BootToLogin();
        // The game stays PAUSED after boot until Initialize sets it to RUNNING. The state-change
        // event can then move it back.
        Assert.Equal(GameState.PAUSED, LocalGame.gameManager.currentGameState);
        LocalGame.gameManager.Initialize();
        Assert.Equal(GameState.RUNNING, LocalGame.gameManager.currentGameState);
        GameEvents.eventChangeGameState.Invoke(GameState.PAUSED);
        Assert.Equal(GameState.PAUSED, LocalGame.gameManager.currentGameState);
    }

    [Fact]
    public void QueuedReelSpinsReachTheSlotOneATickWithTheCachedBet()
    {
        BootToLogin();
        var casino = new GameObject("Casino");
        var game = casino.AddComponent<SlotGame>();
        game.slot = new GameObject("Slot").AddComponent<CustomSlot>();
        game.slot.transform.SetParent(casino.transform);
        LocalGame.gameManager.casinoGame = casino;
        LocalGame.gameManager.Initialize();
        // The queue is started before two spins are sent. After 0.6 s only one round has passed,
        // so queued spins go through one at a time. Pausing holds the second spin and resuming
        // releases it. The final bet is the first entry of betList.
        LocalGame.gameManager.ProcessSlotsQueue();
        GameEvents.eventSpinSlotReel.Invoke();
        GameEvents.eventSpinSlotReel.Invoke();
        Engine.Run(0.6f);
        Assert.Equal(1, LocalGame.gameManager.currentRound);
        GameEvents.eventChangeGameState.Invoke(GameState.PAUSED);
        Engine.Run(0.6f);
        Assert.Equal(1, game.slot.gameInfo.roundsCompleted);
        GameEvents.eventChangeGameState.Invoke(GameState.RUNNING);
        Engine.Run(0.6f);
        Assert.Equal(2, game.slot.gameInfo.roundsCompleted);
        Assert.Equal(game.slot.betList[0], game.slot.bet);
    }
}
