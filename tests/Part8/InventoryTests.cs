using System.Collections.Generic;
using SolvoNix;
using SolvoNix.Actors;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static ShopKit;

public class InventoryTests : TestBase
{
    [Fact]
    public void BoughtItemsAreKeptWithTheAccountAndComeBackInPlaceOfWhatIsHeld()
    {
        Combu.CombuServer.SeedAccount("bob", "pw", "");
        var torpedoes = Torpedoes();
        LogInAsGuest();
        Assert.True(Engine.RunUntil(() => LocalGame.uiManager, 5f));
        Store(torpedoes);
        Click(ButtonOf(torpedoes));
        GameObject.Find("NewGame").GetComponent<Button>().onClick.Invoke();
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "LevelSelect", 5f));
        LogOutAndIn("Guest", "guest");
        Store(torpedoes);
        Assert.Equal(10, LocalGame.playerManager.inventory.GetInventoryEntry(torpedoes).quantity);
        LogOutAndIn("bob", "pw");
        Store(torpedoes);
        Assert.Empty(LocalGame.playerManager.inventory.playerInventoryItems);
        NoErrors();

        Engine.Reset();
        Engine.persistentDataPath = dataPath;
        LocalGame.Reset();
        LogInAsGuest();
        Assert.True(Engine.RunUntil(() => LocalGame.uiManager, 5f));
        Store(torpedoes = Torpedoes());
        Engine.Frame();
        Assert.Equal("10/30", ButtonOf(torpedoes).quantityValue.text);
    }

    [Fact]
    public void UsingAnItemTellsTheGameThenWaitsHalfASecondOfRealTime()
    {
        BootToLogin();
        var (torpedoes, launcher) = (Torpedoes(), Launcher());
        Store(torpedoes, launcher);
        var diver = Player();
        var inventory = LocalGame.playerManager.inventory;
        var used = new List<(LucidActor, InventoryEntry)>();
        UnityEngine.Events.UnityAction<LucidActor, InventoryEntry> onUse = (a, e) => used.Add((a, e));
        GameEvents.eventActorUseItem.AddListener(onUse);
        var ammo = inventory.AddItemToInventory(torpedoes);
        ammo.UseItem(diver);
        ammo.UseItem(diver);
        inventory.AddItemToInventory(launcher).UseItem(diver);
        Time.timeScale = 0f;
        Engine.Run(0.55f);
        ammo.UseItem(diver);
        GameEvents.eventActorUseItem.RemoveListener(onUse);
        Assert.Equal(new[] { (diver, ammo), (diver, ammo) }, used);
    }

    [Fact]
    public void TheInventoryButtonOpensTheStoreCanvasAndPausesTheGame()
    {
        BootToLogin();
        Store(Torpedoes());
        Engine.Build(() => new GameObject("UIManager").AddComponent<UIManager>());
        var canvas = LocalGame.inventoryManager;
        canvas.ToggleCanvas();
        Assert.False(canvas.gameObject.activeSelf);
        var button = new GameObject("Inventory", typeof(Button)).AddComponent<InventoryScreenButton>();
        button.GetComponent<Button>().onClick.AddListener(button.OnClick);
        button.GetComponent<Button>().onClick.Invoke();
        Assert.True(canvas.gameObject.activeSelf);
        Assert.Equal(BranoTia.GameState.PAUSED, LocalGame.gameManager.currentGameState);
        canvas.ToggleCanvas();
        canvas.DisplayCreditPurchaseScreen();
        Assert.True(canvas.gameObject.activeSelf);
    }
}
