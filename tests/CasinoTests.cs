/*
 * Checks the casino's slot game from start-up to play. It covers how the manager, HUD and casino
 * game are found or made, surviving a scene change, the camera and display set-up, kills driving
 * spins and bets, the credits shown and paid out, a saved run coming back, and the rating prompt.
 * Most tests go through the CasinoTestBase helpers, whose Kills and ToSlotMachine set the timeouts
 * used here.
 */
using CSFramework;
using Example;
using SolvoNix.Actors;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZaldaLor;

public class CasinoTests : CasinoTestBase
{
    [Fact]
    public void SlotEngineStartsWithItsManagerActionCanvasAndCasinoGame()
    {
        // The manager comes from a prefab, yet its instance is expected to carry the name
        // _GameManager.
        var managerPrefab = Engine.Prefab("GameManager", AddGameManager);
        Engine.Build(() => CasinoKit.AddCasino(Vector3.zero, gameManagerPrefab: managerPrefab));
        Engine.Run(0.1f);
        Assert.Equal("_GameManager", LocalGame.gameManager.name);
        Assert.True(GameObject.Find("_3DSlots") && _3DSlots.isGameManagerInitialized);
        // Exactly one action HUD is expected; start-up should not duplicate it.
        Assert.Single(Object.FindObjectsOfType<ActionHUDScreen>());
        Assert.Equal("CasinoGame", LocalGame.gameManager.casinoGame.name);
        Assert.Same(LocalGame.gameManager.casinoGame, _3DSlots.casinoGame);
        Assert.True(_3DSlots.casinoGame.activeSelf);
    }

    [Fact]
    public void ALevelPlayedFromTheLevelSelectHasOneHud()
    {
        int started = 0;
        GameEvents.eventStartNewGame.AddListener(() => started++);
        PlayLevel();
        // The listener counts new-game events, and exactly one is expected within 2 s.
        Assert.True(Until(() => started == 1, 2f));
        Assert.Single(Object.FindObjectsOfType<ActionHUDScreen>());
    }

    [Fact]
    public void ASlotAlreadyInTheSceneIsTakenAsTheCasinoGame()
    {
        GameObject cabinet = null;
        Engine.Build(() =>
        {
            cabinet = new GameObject("Cabinet");
            // The slot sits under the cabinet. The cabinet, its root, is expected as the casino
            // game, not the slot object itself.
            SceneKit.Add<CustomSlot>("Slot", cabinet.transform);
            AddGameManager(new GameObject("_GameManager"));
            CasinoKit.AddCasino(Vector3.zero);
        });
        Engine.Run(0.1f);
        Assert.Same(cabinet, LocalGame.gameManager.casinoGame);
        Assert.Same(cabinet, _3DSlots.casinoGame);
    }

    [Fact]
    public void ALevelsCasinoOutlivesTheSceneItWasLoadedBeside()
    {
        Engine.AddScene(5, "Menu", () => { AddPlayerManager(); AddGameManager(new GameObject("_GameManager")); });
        Engine.AddScene(6, "Level", () => CasinoKit.AddCasino(Vector3.zero));
        SceneManager.LoadScene(5);
        Engine.Frame();
        // Scene 5 holds the managers and scene 6 holds the casino. The returned value is
        // discarded, and 2 s are run so the load can finish.
        _ = GameManager.GotoScene(6);
        Engine.Run(2f);
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
        Assert.True(_3DSlots.instance && LocalGame.gameManager.casinoGame && Find<ActionHUDScreen>());
    }

    [Fact]
    public void SlotsCameraGoesToTheSingleScreenPlaceAndDrawsIntoItsTexture()
    {
        StartCasino(multiDisplay: false);
        Engine.Run(2f);
        var camera = casino.camera;
        Assert.Equal(camera.singleScreenPosition, camera.transform.localPosition);
        Assert.False(camera.slotsBackground.activeSelf);
        Assert.Same(camera.renderTexture, camera.GetComponent<Camera>().targetTexture);
    }

    [Fact]
    public void CasinoDisplayActivatesTheCamerasMonitor()
    {
        Display.displays = new[] { new Display(), new Display() };
        Make<CasinoGameDisplay>(d => d.gameObject.AddComponent<Camera>().targetDisplay = 1);
        Engine.Frame();
        Assert.True(Display.displays[1].active);
        // Only the display that matches the camera's targetDisplay, index 1, is expected to be
        // active.
        Assert.False(Display.displays[0].active);
    }

    [Fact]
    public void KillsWithNoBetChosenSpinTheFirstBetOnTheFirstPayline()
    {
        PlayLevel();
        Kills(2);
        Engine.Frame();
        var slot = LocalGame.gameManager.slotsGame.slot;
        // With no bet chosen, two kills should give two rounds at bet 1 on one line.
        Assert.Equal((1, 1), (slot.bet, slot.lineManager.activeLines));
        Assert.Equal("2", Find<RoundWatcher>().GetComponent<TextMeshProUGUI>().text);
        slot.gameInfo.roundsCompleted = 1234;
        Engine.Frame();
        // The round label is expected to show a thousands separator.
        Assert.Equal("1,234", Find<RoundWatcher>().GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void KillsSpinOnTheCreditsPayingWinsIntoThemAsSlotEarnings()
    {
        PlayLevel();
        // A fixed seed makes the spins, and so the first win, the same on every run; the 40-spin
        // limit caps the search.
        Random.InitState(4);
        for (int spins = 0; info.slotEarnings == 0; spins++)
        {
            Assert.True(spins < 40);
            Kills(1);
        }
        Engine.Frame();
        Assert.Equal(9, info.slotEarnings);
        // Worked out: if 3 rounds have been played, credits are expected at 100 - 3 + 10 = 107.
        Assert.Equal(100 - LocalGame.gameManager.currentRound + 10, info.credits);
        Assert.Equal("+9", Find<OnScreenMessage>().GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(Find<CreditsMonitor>().GetComponent<TextMeshProUGUI>().text, Find<SlotScoreWatcher>().GetComponent<Text>().text);
    }

    [Fact]
    public void BetsFromTheTogglesAndPaylinesAreAppliedToTheSlot()
    {
        ToSlotMachine();
        Engine.Frame();
        var place = GameObject.Find("PlaceBet").GetComponent<Button>();
        // Place Bet stays disabled until a bet is chosen.
        Assert.False(place.interactable);
        GameObject.Find("Bet 5").GetComponent<Toggle>().isOn = true;
        // Dropdown index 3 is expected to mean 4 active paylines.
        Find<TMP_Dropdown>().value = 3;
        Engine.Frame();
        Assert.True(place.interactable);
        place.onClick.Invoke();
        Kills(1);
        var slot = LocalGame.gameManager.slotsGame.slot;
        Assert.Equal((5, 4), (slot.bet, slot.lineManager.activeLines));
    }

    [Fact]
    public void AnEnemysDeathQueuesReelSpinsThatAreSpun()
    {
        StartCasino();
        System.Action<LucidActor> enemyParts = a => { a.gameObject.AddComponent<Rigidbody>(); a.gameObject.AddComponent<SpinSlotsOnDeath>(); };
        var enemy = Make(enemyParts);
        Make(enemyParts);
        // A single kill event, with two such enemies in the scene, is expected to give two rounds
        // within 2.2 s.
        ActorEvents.eventActorKilled.Invoke(enemy, null);
        Engine.Run(2.2f);
        Assert.Equal(2, LocalGame.gameManager.currentRound);
    }

    [Fact]
    public void InsertingCreditsAddsTheButtonsDenominationShownOnTheSlotScreen()
    {
        ToSlotMachine();
        var money = LocalGame.gameManager.slotsGame.textMoney;
        Assert.Equal("100", money.text);
        // Credits start at 100; emptying them makes the button offer to add money.
        info.SetCredits(0);
        Engine.Frame();
        var add = Find<AddCredits>();
        Assert.Equal("Add $10", add.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.True(add.addMoneyText.activeSelf && !add.selectGameText.activeSelf);
        add.GetComponent<Button>().onClick.Invoke();
        Engine.Run(0.3f);
        Assert.Equal(10, info.credits);
        // After a deposit, the add-money text hides and the select-game text shows.
        Assert.True(!add.addMoneyText.activeSelf && add.selectGameText.activeSelf);
        Assert.Equal("10", Find<PlayerCurrencyDisplay>().GetComponent<Text>().text);
        Assert.Equal(("10", "10"), (money.text, Find<SlotScoreWatcher>().GetComponent<Text>().text));
    }

    [Fact]
    public void TheWalletAndScoreARunLeavesComeBackAfterARestart()
    {
        PlayLevel(logIn: () => LogIn("bob", "pw"));
        var enemy = Enemy(60f);
        Tap(enemy);
        Tap(enemy);
        // Two taps on the enemy are expected to finish the first round.
        Assert.True(Engine.RunUntil(() => LocalGame.gameManager.currentRound == 1, 1f));
        var (credits, score) = (info.credits, info.score);
        Assert.Equal(100, score);
        Die();
        Engine.Run(0.5f);
        Restart();
        LogIn("bob", "pw");
        Assert.True(Until(() => Scene == "Menu"));
        // The credits and score saved at the end of the run should come back after the restart and
        // a fresh log-in as the same user.
        Assert.Equal((credits, score), (info.credits, info.score));
    }

    [Fact]
    public void TheRateUsPromptOpensWhenTheMenuComesBackAfterARunOfTenSlotRoundsAndAFirstDeclineRestartsTheWait()
    {
        // Plays a run of the given number of slot rounds, goes back to level select through the
        // pause menu, logs out and in, and reports whether the rating panel is open.
        bool PromptAfterARunOf(int rounds)
        {
            Play();
            Kills(rounds);
            Click("Pause");
            Click("_mainMenuButton");
            Assert.True(Until(() => Scene == "LevelSelect"));
            LogOutAndIn("dan", "pw");
            return Find<UserRatingPrompter>().rateUsStartPanel.activeSelf;
        }
        ToLevelSelect(logIn: () => LogIn("dan", "pw"));
        Assert.False(PromptAfterARunOf(9));
        NewGame();
        Assert.True(PromptAfterARunOf(10));
        Click("NoThanks", Find<UserRatingPrompter>().rateUsStartPanel.transform);
        var today = System.DateTime.Now;
        // Declining does not opt out for good. It stores today's date as year-month-day, with the
        // numbers unpadded.
        Assert.Equal((false, today.Year + "-" + today.Month + "-" + today.Day), (info.hasOptedOutOfFeedback, info.dateOfLastFeedBackOption));
        NewGame();
        // After the decline, 11 rounds are not enough, because the wait has started over.
        Assert.False(PromptAfterARunOf(11));
    }

    [Fact]
    public void CreditsLabelShowsAGainAsFlyText()
    {
        StartCasino();
        var label = Find<CreditsMonitor>().GetComponent<TextMeshProUGUI>();
        // The label starts at 10,000. A gain of 150 should then show as +150 text under the HUD,
        // along with a sound.
        Assert.Equal("10,000", label.text);
        info.AddCredits(150);
        Engine.Frame();
        Assert.Equal("10,150", label.text);
        var fly = Find<OnScreenMessage>();
        Assert.Equal("+150", fly.GetComponent<TextMeshProUGUI>().text);
        Assert.Same(Find<ActionHUDScreen>().transform, fly.transform.parent);
        Assert.True(Find<CreditsMonitor>().audioSource.isPlaying);
        Engine.Run(3f);
        info.SetCredits(0);
        Engine.Frame();
        info.AddCredits(10);
        Engine.Frame();
        // After 3 s the earlier fly text is expected to be gone, and a gain of 10 from zero is
        // expected to add no new fly text.
        Assert.Null(Find<OnScreenMessage>());
    }

    [Fact]
    public void CashOutPutsTheCreditsOnTheCharacter()
    {
        StartCasino();
        var actor = MakePlayerActor();
        info.SetCredits(700);
        casino.cashOut.onClick.Invoke();
        // Cashing out copies the 700 credits into the actor's premium currency.
        Assert.Equal(700, actor.character.premiumCurrency);
    }

    [Fact]
    public void TheSubmarineReachesTheSlotMachinesZoneWhichShowsItsScreenAndNoticeWhileInside()
    {
        var machine = ToSlotMachine();
        var notice = Find<ActionHUDScreen>().SLOTNoticeText;
        Assert.True(notice.activeSelf && LocalGame.playerManager.inventory.isInventoryAccessable);
        // The notice hides within 2 s and the inventory closes, while the slot screen stays up
        // with its transition enabled.
        Assert.True(Engine.RunUntil(() => !notice.activeSelf, 2f));
        Assert.False(LocalGame.playerManager.inventory.isInventoryAccessable);
        Assert.True(machine.SLOTScreen.activeSelf && machine.SLOTScreen.GetComponent<CanvasGroupTransition>().enabled);
    }
}
