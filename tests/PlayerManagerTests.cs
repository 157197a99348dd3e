/*
 * Tests PlayerManager with the helpers from CasinoTestBase: AddPlayerManager, MakePlayerActor,
 * StartCasino and info. The tests cover the surviving single manager, credit mirroring, clamped
 * setters, disabling and readying the player controller, resetting game data, and caching a bet
 * from a toggle group.
 */
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayerManagerTests : CasinoTestBase
{
    [Fact]
    public void TheFirstPlayerManagerSurvivesScenesRegistersThePlayerAndMirrorsCredits()
    {
        Engine.Build(AddPlayerManager);
        var first = LocalGame.playerManager;
        // The next scene brings its own PlayerManager, but only the first one remains after the
        // load.
        Engine.AddScene(1, "Next", () => SceneKit.Add<PlayerManager>("Another PlayerManager"));
        SceneManager.LoadScene(1);
        Engine.Frame();
        Assert.Same(first, Find<PlayerManager>());
        Assert.Single(Object.FindObjectsOfType<PlayerManager>());
        var actor = MakePlayerActor();
        Assert.Same(actor, first.actor);
        // Credits set through PlayerInfo reach the actor's premiumCurrency after one frame.
        info.SetCredits(321);
        Engine.Frame();
        Assert.Equal(321, actor.character.premiumCurrency);
    }

    [Fact]
    public void CreditsAndVellanexSettersClampNegativeValues()
    {
        Engine.Build(AddPlayerManager);
        Engine.Frame();
        var manager = LocalGame.playerManager;
        // -5 is clamped to 0. Vellanex starts at -1, then -3 is clamped to 0, plus 5 minus 2 gives
        // 3.
        manager.SetCurrentCredits(-5);
        Assert.Equal(0, manager.currentCredits);
        Assert.Equal(-1, manager.currentVellanex);
        manager.SetCurrentVellanex(-3);
        manager.AddVellanex(5);
        manager.DeductVellanex(2);
        Assert.Equal(3, manager.currentVellanex);
    }

    [Fact]
    public void PlayerControlIsDisabledAndReadiedAfterTheDelay()
    {
        Engine.Build(AddPlayerManager);
        var manager = LocalGame.playerManager;
        var controller = Make<PlayerController>();
        manager.SetPlayerController(controller);
        // The controller is still enabled at 0.3 s and disabled by 0.6 s, around the 0.5 s delay.
        manager.StartCoroutine(manager.DisablePlayer(0.5f));
        Engine.Run(0.3f);
        Assert.True(controller.enabled);
        Engine.Run(0.3f);
        Assert.False(controller.enabled);
        // ReadyPlayer enables the controller again after its 1 s delay.
        manager.StartCoroutine(manager.ReadyPlayer(1f));
        Engine.Run(1.1f);
        Assert.True(controller.enabled);
    }

    [Fact]
    public void ResetPlayerGameDataClearsTheScoreAndTheSlotsRounds()
    {
        StartCasino();
        var actor = MakePlayerActor();
        actor.character.score = 50;
        LocalGame.gameManager.slotsGame.slot.gameInfo.roundsCompleted = 3;
        // The reset zeroes the actor's score and the game manager's current round.
        LocalGame.playerManager.ResetPlayerGameData();
        Assert.Equal(0, actor.character.score);
        Assert.Equal(0, LocalGame.gameManager.currentRound);
    }

    [Fact]
    public void ABetPanelWithoutPaylinesCachesAPokerBet()
    {
        Engine.Build(AddPlayerManager);
        // Switch-off is allowed, so only the second toggle is on. Its index 1 becomes the poker
        // bet, and the slot bet index stays -1.
        var group = Make<ToggleGroup>(g => { g.allowSwitchOff = true; for (int i = 0; i < 3; i++) SceneKit.Add<Toggle>("Bet", g.transform).group = g; });
        group.GetComponentsInChildren<Toggle>()[1].isOn = true;
        Make<BetWatcher>().SetCasinoBet(group);
        Assert.Equal(1, LocalGame.playerManager.pokerBet);
        Assert.Equal(-1, LocalGame.playerManager.slotBetIndex);
    }
}
