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
        var managerPrefab = Engine.Prefab("GameManager", AddGameManager);
        Engine.Build(() => CasinoKit.AddCasino(Vector3.zero, gameManagerPrefab: managerPrefab));
        Engine.Run(0.1f);
        Assert.Equal("_GameManager", LocalGame.gameManager.name);
        Assert.True(GameObject.Find("_3DSlots") && _3DSlots.isGameManagerInitialized);
        Assert.Single(Object.FindObjectsOfType<ActionHUDScreen>());
        Assert.Equal("CasinoGame", LocalGame.gameManager.casinoGame.name);
        Assert.Same(LocalGame.gameManager.casinoGame, _3DSlots.casinoGame);
        Assert.True(_3DSlots.casinoGame.activeSelf);
        GameEvents.eventStartNewGame.Invoke();
        Assert.Equal(2, Object.FindObjectsOfType<ActionHUDScreen>().Length);
    }

    [Fact]
    public void ASlotAlreadyInTheSceneIsTakenAsTheCasinoGame()
    {
        GameObject cabinet = null;
        Engine.Build(() =>
        {
            cabinet = new GameObject("Cabinet");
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
        Assert.False(Display.displays[0].active);
    }

    [Fact]
    public void RoundCounterAndSlotMoneyLabelsFollowTheSlot()
    {
        StartCasino();
        casino.machine.SLOTScreen.SetActive(true);
        casino.bets.GetComponentsInChildren<Toggle>()[0].isOn = true;
        casino.betButton.onClick.Invoke();
        Spins(2, 1.2f);
        Assert.Equal("2", Find<RoundWatcher>().GetComponent<TextMeshProUGUI>().text);
        string money = LocalGame.gameManager.slotsGame.textMoney.text;
        Assert.NotEqual("1,000", money);
        Assert.Equal(money, Find<SlotScoreWatcher>().GetComponent<Text>().text);
        LocalGame.gameManager.slotsGame.slot.gameInfo.roundsCompleted = 1234;
        Engine.Frame();
        Assert.Equal("1,234", Find<RoundWatcher>().GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void BetsFromTheTogglesAndPaylinesAreAppliedToTheSlot()
    {
        StartCasino();
        casino.machine.SLOTScreen.SetActive(true);
        Engine.Frame();
        Assert.False(casino.betButton.interactable);
        casino.bets.GetComponentsInChildren<Toggle>()[2].isOn = true;
        casino.paylines.value = 3;
        Engine.Frame();
        Assert.True(casino.betButton.interactable);
        casino.betButton.onClick.Invoke();
        Spins(1, 0.6f);
        var slot = LocalGame.gameManager.slotsGame.slot;
        Assert.Equal(5, slot.bet);
        Assert.Equal(4, slot.lineManager.activeLines);
        Assert.Equal(1, slot.gameInfo.roundsCompleted);
    }

    [Fact]
    public void AnEnemysDeathQueuesReelSpinsThatAreSpun()
    {
        StartCasino();
        System.Action<LucidActor> enemyParts = a => { a.gameObject.AddComponent<Rigidbody>(); a.gameObject.AddComponent<SpinSlotsOnDeath>(); };
        var enemy = Make(enemyParts);
        Make(enemyParts);
        ActorEvents.eventActorKilled.Invoke(enemy, null);
        Engine.Run(2.2f);
        Assert.Equal(2, LocalGame.gameManager.currentRound);
    }

    [Fact]
    public void InsertingCreditsAddsTheButtonsDenomination()
    {
        StartCasino();
        info.SetCredits(0);
        casino.machine.SLOTScreen.SetActive(true);
        Engine.Frame();
        var add = casino.addCredits.GetComponent<AddCredits>();
        Assert.Equal("Add $10", casino.addCredits.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.True(add.addMoneyText.activeSelf && !add.selectGameText.activeSelf);
        casino.addCredits.onClick.Invoke();
        Engine.Frame();
        Assert.Equal(10, info.credits);
        Assert.True(!add.addMoneyText.activeSelf && add.selectGameText.activeSelf);
    }

    [Fact]
    public void CreditsLabelShowsAGainAsFlyText()
    {
        StartCasino();
        var label = Find<CreditsMonitor>().GetComponent<TextMeshProUGUI>();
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
        Assert.Null(Find<OnScreenMessage>());
    }

    [Fact]
    public void PlayersCreditsAreShownOnTheSlotScreen()
    {
        StartCasino();
        casino.machine.SLOTScreen.SetActive(true);
        info.SetCredits(12345);
        Engine.Run(0.3f);
        Assert.Equal("12,345", casino.credits.text);
    }

    [Fact]
    public void CashOutPutsTheCreditsOnTheCharacter()
    {
        StartCasino();
        var actor = MakePlayerActor();
        info.SetCredits(700);
        casino.cashOut.onClick.Invoke();
        Assert.Equal(700, actor.character.premiumCurrency);
    }

    [Fact]
    public void TheSlotMachinesZoneShowsItsScreenAndNoticeWhileThePlayerIsInside()
    {
        StartCasino();
        var player = Make<Rigidbody>(r => { r.useGravity = false; r.gameObject.AddComponent<Collider>(); r.tag = "LocalPlayer"; });
        player.transform.position = new Vector3(20, 0, 0);
        Engine.Frame();
        var notice = Find<ActionHUDScreen>().SLOTNoticeText;
        player.transform.position = Vector3.zero;
        Engine.Run(0.1f);
        Assert.True(casino.machine.SLOTScreen.activeSelf && notice.activeSelf);
        Assert.True(LocalGame.playerManager.inventory.isInventoryAccessable);
        player.transform.position = new Vector3(20, 0, 0);
        Engine.Run(0.1f);
        Assert.False(notice.activeSelf || LocalGame.playerManager.inventory.isInventoryAccessable);
        Assert.True(casino.machine.SLOTScreen.GetComponent<CanvasGroupTransition>().enabled);
    }
}
