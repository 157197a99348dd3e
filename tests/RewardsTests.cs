/*
 * Exercises the rewards screen and the player's points balance after a login. The tests open the
 * screen through OpenRewardsAndOptIn and drive the balance by invoking the new-game event. They
 * confirm persistence by authenticating again and reading the account's custom data. Screen and
 * Player are looked up on each access, so they follow objects that a later login replaces.
 */
using System;
using Combu;
using TMPro;
using UnityEngine;
using Xunit;

public class RewardsTests : LoginSceneTest
{
    static VGRewardsUIController Screen => UnityEngine.Object.FindObjectOfType<VGRewardsUIController>();
    static PlayerManager Player => LocalGame.playerManager;

    static void OpenRewardsAndOptIn()
    {
        Click("OpenRewards");
        Engine.Frame();
        // Setting isOn to a new value raises the toggle's onValueChanged, just as the player
        // ticking it would.
        Screen.rewardsOptInToggle.isOn = true;
    }

    [Fact]
    public void OptInToggleTurnsTheRewardsOn()
    {
        LogIn();
        OpenRewardsAndOptIn();
        Engine.Run(0.2f);
        Assert.True(Player.vgrewardsOptIn && Screen.rewardsOptInToggle.isOn);
        NoErrors();
    }

    [Fact]
    public void TheFirstOptInGivesTheStarterBonusOnceAndEachNewGameEarnsPointsOncePerCooldown()
    {
        LogIn();
        GameEvents.eventStartNewGame.Invoke();
        // Before opting in, the balance stays at -1 and a new game earns nothing.
        Assert.Equal(-1, Player.currentVellanex);
        OpenRewardsAndOptIn();
        Screen.rewardsOptInToggle.isOn = false;
        // Toggling off and on again checks that the starter 100 is given on the first opt-in and
        // not again.
        Screen.rewardsOptInToggle.isOn = true;
        Assert.Equal(100, Player.currentVellanex);
        GameEvents.eventStartNewGame.Invoke();
        // Two games back to back add 100 between them, because the second falls inside the
        // cooldown.
        GameEvents.eventStartNewGame.Invoke();
        Assert.Equal(200, Player.currentVellanex);
        Engine.Run(1.1f);
        Assert.NotNull(GameObject.Find("RewardsFlyNotice(Clone)"));
        // 1.1 s plus 9 s puts 10.1 s since the last award, past the cooldown, so the next game
        // lifts the balance to 300.
        Engine.Run(9f);
        GameEvents.eventStartNewGame.Invoke();
        Assert.Equal(300, Player.currentVellanex);
        Wait();
        CombuManager.platform.Authenticate("alice", "pw", null);
        Wait();
        Assert.Equal(300, Convert.ToInt32(CombuManager.localUser.customData["vellanex"]));
    }

    [Fact]
    public void TheOptInIsKeptWithEachAccount()
    {
        CombuServer.SeedAccount("bob", "pw", "");
        LogIn();
        OpenRewardsAndOptIn();
        LogOutAndIn("bob", "pw");
        GameEvents.eventStartNewGame.Invoke();
        // bob never opted in, so his balance stays -1 despite a new game.
        Assert.Equal((false, -1), (Player.vgrewardsOptIn, Player.currentVellanex));
        LogOutAndIn("alice", "pw");
        GameEvents.eventStartNewGame.Invoke();
        // alice's opt-in returns with her account: the starter 100 plus one game gives 200.
        Assert.Equal((true, 200), (Player.vgrewardsOptIn, Player.currentVellanex));
    }

    [Fact]
    public void BalanceLabelFollowsThePointsWithASoundOnAGain()
    {
        LogIn();
        OpenRewardsAndOptIn();
        Engine.Frame();
        var label = Screen.vellanex.GetComponent<TextMeshProUGUI>();
        Assert.Equal("§100", label.text);
        GameEvents.eventStartNewGame.Invoke();
        Engine.Frame();
        Assert.Equal("§200", label.text);
        // A gain plays a one-shot clip, which Unity creates as a temporary object named "One shot
        // audio".
        Assert.NotNull(GameObject.Find("One shot audio"));
    }

    [Fact]
    public void PurchaseButtonFollowsTheBalance()
    {
        LogIn();
        OpenRewardsAndOptIn();
        Engine.Frame();
        Click("Rewards/_rewardsPanel/Golden Hull");
        Engine.Frame();
        // Golden Hull costs 150, more than the starter 100, so the button starts disabled; one
        // game brings the balance to 200 and enables it.
        Assert.False(Screen.purchaseButton.interactable);
        GameEvents.eventStartNewGame.Invoke();
        Engine.Frame();
        Assert.True(Screen.purchaseButton.interactable);
    }

    [Fact]
    public void ARewardIsShownThenBoughtWithItsPrice()
    {
        LogIn();
        Click("OpenRewards");
        Engine.Frame();
        // No opt-in here; the balance is set directly so the purchase can be afforded.
        Player.SetCurrentVellanex(400);
        Click("Rewards/_rewardsPanel/Golden Hull");
        var details = Screen.rewardDetails;
        Assert.Equal(("Golden Hull", "§150", "A gold-plated hull for your submarine."), (details.rewardTitle.text, details.rewardPrice.text, details.rewardDetails.text));
        Engine.Frame();
        Click("Rewards/Details/Purchase");
        // 400 minus the 150 price leaves 250, which the re-authentication below must find stored
        // on the account.
        Assert.Equal(250, Player.currentVellanex);
        Assert.False(Screen.detailsPanel.activeSelf);
        Wait();
        CombuManager.platform.Authenticate("alice", "pw", null);
        Wait();
        Assert.Equal(250, Convert.ToInt32(CombuManager.localUser.customData["vellanex"]));
    }
}
