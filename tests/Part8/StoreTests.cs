using System.Linq;
using SolvoNix;
using UnityEngine;
using Xunit;
using static ShopKit;

public class StoreTests : TestBase
{
    [Fact]
    public void TheStoreGridHasANamedButtonForEachEnabledItem()
    {
        BootToLogin();
        var kit = Item("Repair Kit", ItemType.Consumable, 50, 1, 5);
        kit.isEnabled = false;
        var store = Store(Torpedoes(), Launcher(), kit);
        var names = store.contentContainer.GetComponentsInChildren<InventoryItemButton>().Select(b => b.name + "|" + b.itemNameText.text);
        Assert.Equal(new[] { "TORPEDOES|TORPEDOES", "TORPEDO LAUNCHER|TORPEDO LAUNCHER" }, names);
        Assert.True(store.GetComponent<Canvas>().enabled);
    }

    [Fact]
    public void BuyingAnItemAddsAStackForItsPriceInCredits()
    {
        BootToLogin();
        var torpedoes = Torpedoes();
        var store = Store(torpedoes);
        LocalGame.playerManager.playerInfo.SetCredits(600);
        Click(ButtonOf(torpedoes));
        Click(ButtonOf(torpedoes));
        Assert.Equal(20, LocalGame.playerManager.inventory.GetInventoryEntry("Torpedoes").quantity);
        Assert.Equal(100, LocalGame.playerManager.currentCredits);
        Assert.True(store.purchaseAudio.isPlaying);
        Assert.Equal("20/30", ButtonOf(torpedoes).quantityValue.text);
    }

    [Fact]
    public void TooFewCreditsAreRefusedWithARedMessage()
    {
        BootToLogin();
        var torpedoes = Torpedoes();
        Store(torpedoes);
        LocalGame.playerManager.playerInfo.SetCredits(249);
        Click(ButtonOf(torpedoes));
        Engine.Run(0.3f);
        Assert.Null(LocalGame.playerManager.inventory.GetInventoryEntry(torpedoes));
        Assert.Equal(249, LocalGame.playerManager.currentCredits);
        var message = LocalGame.osmMachine.targetCanvas.GetComponentInChildren<TMPro.TextMeshProUGUI>();
        Assert.Equal("Not enough credits.", message.text);
        Assert.Equal((1f, 0f, 0f), (message.color.r, message.color.g, message.color.b));
    }

    [Fact]
    public void AFullStackIsRefusedWithARedMessage()
    {
        BootToLogin();
        var torpedoes = Torpedoes();
        Store(torpedoes);
        for (int i = 0; i < 4; i++) Click(ButtonOf(torpedoes));
        Assert.Equal(30, LocalGame.playerManager.inventory.GetInventoryEntry(torpedoes).quantity);
        Assert.Equal(10000 - 750, LocalGame.playerManager.currentCredits);
        Assert.Equal("You cannot hold more of this item.", OSMMachine.OSMQueue.Single().message);
        Assert.Equal(Color.red.r, OSMMachine.OSMQueue[0].color.r);
    }

    [Fact]
    public void ItemButtonsShowWhetherAnItemIsForSaleOrOwned()
    {
        BootToLogin();
        var (torpedoes, launcher) = (Torpedoes(), Launcher());
        Store(torpedoes, launcher);
        var (ammo, weapon) = (ButtonOf(torpedoes), ButtonOf(launcher));
        Assert.Equal(("Purchase", "1,000", "0/1"), (weapon.statusText.text, weapon.priceValue.text, weapon.quantityValue.text));
        Assert.True(weapon.lockedImage.enabled);

        LocalGame.playerManager.inventory.AddItemToInventory(launcher);
        LocalGame.playerManager.inventory.AddItemToInventory(torpedoes);
        Engine.Frame();
        Assert.Equal("Unlocked", weapon.statusText.text);
        Assert.False(weapon.pricePanel.activeSelf || weapon.quantityValue.enabled || weapon.lockedImage.enabled);
        Assert.Equal(("Purchase", "x 10", "10/30"), (ammo.statusText.text, ammo.stackValue.text, ammo.quantityValue.text));
        Assert.True(ammo.pricePanel.activeSelf);
        Assert.Same(LocalGame.inventoryManager.equippedBackground, ammo.itemBackground.sprite);
    }

    [Fact]
    public void AnEquippedWeaponShowsItsIconsAndAClickUnequipsIt()
    {
        BootToLogin();
        var launcher = Launcher();
        Store(launcher);
        var weapon = ButtonOf(launcher);
        LocalGame.playerManager.inventory.AddItemToInventory(launcher);
        weapon.EnableEquippedIcon();
        Engine.Frame();
        Assert.True(LocalGame.playerManager.inventory.GetInventoryEntry(launcher).isEquipped);
        Assert.Same(launcher.weaponIcons[1], weapon.weaponIcons[1].sprite);
        Assert.Equal(LocalGame.playerManager.inventory.equippedColor, weapon.statusBackground.color);
        Assert.Equal(Color.green, weapon.GetComponent<UnityEngine.UI.Outline>().effectColor);
        Click(weapon);
        Assert.Equal(ItemStates.Unlocked, launcher.itemState);
        Assert.Equal(LocalGame.inventoryManager.unlockedBackground, weapon.itemBackground.sprite);
    }
}
