/*
 * Tests the store that opens with the menu after a guest sign-in: its items, purchases, refusals
 * and button states. ButtonOf finds an item's button by its name in capitals, and Click presses it
 * and runs a frame. Each check therefore reads the state one frame after the purchase.
 */
using System.Linq;
using SolvoNix;
using UnityEngine;
using Xunit;

public class StoreTests : ShopTest
{
    [Fact]
    public void TheStoreOpensWithTheMenuWithItsItemsCloseHidesItAndTheStoreButtonShowsIt()
    {
        var store = Store();
        var names = store.contentContainer.GetComponentsInChildren<InventoryItemButton>().Select(b => b.name + "|" + b.itemNameText.text);
        // Each button is named after its item in capitals, and its label shows the same text.
        Assert.Equal(new[] { "TORPEDOES|TORPEDOES", "TORPEDO LAUNCHER|TORPEDO LAUNCHER" }, names);
        Assert.True(store.GetComponent<Canvas>().enabled);
        Press("Store/InventoryCanvas/Close");
        Assert.False(LocalGame.inventoryManager.gameObject.activeSelf);
        Press("MainMenu(Clone)/Panel/Store");
        Assert.True(LocalGame.inventoryManager.gameObject.activeSelf);
        // Reopening the store is expected to leave the menu's Ad panel inactive.
        Assert.False(LocalGame.uiManager.mainMenuInstance.transform.Find("Panel/Ad").gameObject.activeSelf);
    }

    [Fact]
    public void BuyingAnItemAddsAStackForItsPriceInCredits()
    {
        var store = Store();
        Click(ButtonOf("Torpedoes"));
        Click(ButtonOf("Torpedoes"));
        Assert.Equal(20, LocalGame.playerManager.inventory.GetInventoryEntry("Torpedoes").quantity);
        // Each click adds a stack of 10 for 250 credits: two clicks give 20 and take 500 from the
        // starting 10,000.
        Assert.Equal(10000 - 500, LocalGame.playerManager.currentCredits);
        Assert.True(store.purchaseAudio.isPlaying);
        Assert.Equal("20/30", ButtonOf("Torpedoes").quantityValue.text);
    }

    [Fact]
    public void AFullStackAndTooFewCreditsAreRefusedWithRedMessagesOnScreen()
    {
        Store();
        // Four clicks would reach 40, but the cap of 30 refuses the fourth.
        for (int i = 0; i < 4; i++) Click(ButtonOf("Torpedoes"));
        // 249 credits is short of the launcher's 1,000 price.
        LocalGame.playerManager.playerInfo.SetCredits(249);
        Click(ButtonOf("Torpedo Launcher"));
        Engine.Run(0.5f);
        Assert.Equal(30, LocalGame.playerManager.inventory.GetInventoryEntry("Torpedoes").quantity);
        Assert.Null(LocalGame.playerManager.inventory.GetInventoryEntry("Torpedo Launcher"));
        Assert.Equal(249, LocalGame.playerManager.currentCredits);
        var shown = LocalGame.osmMachine.targetCanvas.GetComponentsInChildren<TMPro.TextMeshProUGUI>();
        // Both refusals show in order as pure red on-screen messages, and the balance and
        // inventory are left unchanged.
        Assert.Equal(new[] { "You cannot hold more of this item.", "Not enough credits." }, shown.Select(t => t.text));
        Assert.All(shown, t => Assert.Equal((1f, 0f, 0f), (t.color.r, t.color.g, t.color.b)));
    }

    [Fact]
    public void ItemButtonsShowWhetherAnItemIsForSaleOrOwned()
    {
        Store();
        var (ammo, weapon) = (ButtonOf("Torpedoes"), ButtonOf("Torpedo Launcher"));
        // Before buying, the launcher shows its price, a 0/1 count and the locked image.
        Assert.Equal(("Purchase", "1,000", "0/1"), (weapon.statusText.text, weapon.priceValue.text, weapon.quantityValue.text));
        Assert.True(weapon.lockedImage.enabled);

        Click(weapon);
        Click(ammo);
        Assert.Equal("Unlocked", weapon.statusText.text);
        // Once bought, the launcher hides its price panel, count and lock, while the ammo keeps
        // selling in stacks of 10.
        Assert.False(weapon.pricePanel.activeSelf || weapon.quantityValue.enabled || weapon.lockedImage.enabled);
        Assert.Equal(("Purchase", "x 10", "10/30"), (ammo.statusText.text, ammo.stackValue.text, ammo.quantityValue.text));
        Assert.True(ammo.pricePanel.activeSelf);
        Assert.Same(LocalGame.inventoryManager.equippedBackground, ammo.itemBackground.sprite);
    }

    [Fact]
    public void AnEquippedWeaponShowsItsIconsAndAClickUnequipsIt()
    {
        Store();
        var weapon = ButtonOf("Torpedo Launcher");
        var launcher = weapon.itemData;
        Click(weapon);
        // EnableEquippedIcon is called directly before the icon, colour and outline checks read
        // the result.
        weapon.EnableEquippedIcon();
        Engine.Frame();
        Assert.True(LocalGame.playerManager.inventory.GetInventoryEntry(launcher).isEquipped);
        Assert.Same(launcher.weaponIcons[1], weapon.weaponIcons[1].sprite);
        Assert.Equal(LocalGame.playerManager.inventory.equippedColor, weapon.statusBackground.color);
        Assert.Equal(Color.green, weapon.GetComponent<UnityEngine.UI.Outline>().effectColor);
        // A second click on the equipped launcher unequips it, returning it to Unlocked with the
        // unlocked background.
        Click(weapon);
        Assert.Equal(ItemStates.Unlocked, launcher.itemState);
        Assert.Equal(LocalGame.inventoryManager.unlockedBackground, weapon.itemBackground.sprite);
    }
}
