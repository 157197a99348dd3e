/*
 * Covers the player's inventory through the store scene and a Combu test server. The tests check
 * that bought items stay with an account across log-out, restart and quit, that a legacy inventory
 * string is read, that the store list is serialised, and that using an item raises
 * eventActorUseItem. Helpers such as Store, Click, Press, Answer and Restart drive the UI and
 * restart the game between phases.
 */
using System.Linq;
using System.Collections.Generic;
using SolvoNix;
using SolvoNix.Actors;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class InventoryTests : ShopTest
{
    [Fact]
    public void BoughtItemsAreKeptWithTheAccountAndComeBackInPlaceOfWhatIsHeld()
    {
        Combu.CombuServer.SeedAccount("bob", "pw", "");
        Store();
        Click(ButtonOf("Torpedoes"));
        Press("NewGame");
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "LevelSelect", 5f));
        // The Guest account holds the 10 bought torpedoes while bob's inventory is empty. After
        // Restart, the store again shows 10 of a 30 maximum.
        LogOutAndIn("Guest", "guest");
        Assert.Equal(10, LocalGame.playerManager.inventory.GetInventoryEntry("Torpedoes").quantity);
        LogOutAndIn("bob", "pw");
        Assert.Empty(LocalGame.playerManager.inventory.playerInventoryItems);
        NoErrors();

        Restart();
        Store();
        Assert.Equal("10/30", ButtonOf("Torpedoes").quantityValue.text);
    }

    [Fact]
    public void QuitKeepsWhatWasBoughtAndWhatItCostForTheNextStart()
    {
        Store();
        Click(ButtonOf("Torpedoes"));
        int credits = LocalGame.playerManager.playerInfo.credits;
        // Credits are read after buying, so the restart must bring back both the 10 torpedoes and
        // the reduced balance.
        Press("Quit");
        Answer("Yes");
        Assert.True(Engine.RunUntil(() => Engine.quitRequested, 2f));
        Restart();
        Store();
        Assert.Equal(("10/30", credits), (ButtonOf("Torpedoes").quantityValue.text, LocalGame.playerManager.playerInfo.credits));
    }

    [Fact]
    public void ALegacyBackupAddsTheStoresItemAtEachSavedIndexWithItsQuantity()
    {
        // The seeded legacy string is expected to yield 20 Torpedoes and 1 Torpedo Launcher.
        Combu.CombuServer.SeedAccount("Guest", "guest", "", new Dictionary<string, object> { ["playerInventoryString"] = "1*1*0*20" });
        Store();
        var inventory = LocalGame.playerManager.inventory;
        Assert.True(inventory.LoadPlayerInventory_LEGACY());
        Assert.Equal((20, 1), (inventory.GetInventoryEntry("Torpedoes").quantity, inventory.GetInventoryEntry("Torpedo Launcher").quantity));
    }

    [Fact]
    public void TheStoresItemListIsWrittenWithEachItem()
    {
        Store();
        var json = LocalGame.playerManager.inventory.SerializeInventoryList(LocalGame.playerStore.storeInventoryItems);
        // The store has two items, so the JSON's Items array must hold two entries.
        Assert.Equal(2, Newtonsoft.Json.Linq.JObject.Parse(json)["Items"].Count());
    }

    [Fact]
    public void UsingAnItemTellsTheGameThenWaitsHalfASecondOfRealTime()
    {
        Menu();
        var items = LocalGame.playerStore.storeInventoryItems;
        var diver = LocalGame.playerManager.actor;
        var inventory = LocalGame.playerManager.inventory;
        var used = new List<(LucidActor, InventoryEntry)>();
        UnityEngine.Events.UnityAction<LucidActor, InventoryEntry> onUse = (a, e) => used.Add((a, e));
        GameEvents.eventActorUseItem.AddListener(onUse);
        // Only the two immediate uses of the first item are reported. The use of the items[1]
        // entry and the use after the wait are not. With timeScale 0, scaled time stands still, so
        // the 0.55 s run can only count as real time.
        var ammo = inventory.AddItemToInventory(items[0]);
        ammo.UseItem(diver);
        ammo.UseItem(diver);
        inventory.AddItemToInventory(items[1]).UseItem(diver);
        Time.timeScale = 0f;
        Engine.Run(0.55f);
        ammo.UseItem(diver);
        GameEvents.eventActorUseItem.RemoveListener(onUse);
        Assert.Equal(new[] { (diver, ammo), (diver, ammo) }, used);
    }
}
