using System.Collections.Generic;
using SolvoNix;
using SolvoNix.Actors;
using UnityEngine;
using Xunit;

public class InventoryTests : ShopTest
{
    [Fact]
    public void TheInventoryIsSavedInTheCharacterAndLoadedBackWhenThePlayerNextStarts()
    {
        Store();
        var diver = Player();
        Click(ButtonOf("Torpedoes"));
        LocalGame.playerManager.inventory.SavePlayerInventory();
        Assert.Contains("\"name\":\"Torpedoes\"", diver.character.serializedInventory);
        Engine.Run(0.2f);

        Engine.Reset();
        Engine.persistentDataPath = dataPath;
        LocalGame.Reset();
        Store();
        Player();
        Assert.Equal(10, LocalGame.playerManager.inventory.GetInventoryEntry("Torpedoes").quantity);
        Assert.Equal("10/30", ButtonOf("Torpedoes").quantityValue.text);
    }

    // The player's diver, whose start loads its character and registers it with the player manager.
    static LucidActor Player()
    {
        var actor = Make<LucidActor>(a => (a.isPlayerCharacter, a.characterDefinition) = (true, ScriptableObject.CreateInstance<ActorCharacterData>()), "Diver");
        Engine.Frame();
        return actor;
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
