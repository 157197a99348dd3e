/*
 * One held item: a quantity paired with its item data, whose state and stats the properties read
 * straight through to, plus a use action guarded by a half-second cooldown.
 */
using SolvoNix.Actors;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class InventoryEntry
{
    public string name;

    public InventoryItemData itemData;
    public int quantity;

    public bool isEnabled
    {
        get => itemData.isEnabled;
        set => itemData.isEnabled = value;
    }

    public bool isEquipped
    {
        get => itemData.itemState == ItemStates.Equipped;
        // Assigning false leaves the state as it is; only true changes it, to Equipped.
        set => itemData.itemState = (value ? ItemStates.Equipped : itemData.itemState);
    }

    public ItemStates itemState { get => itemData.itemState; }
    public int damage { get => itemData.damage; }
    public int discountPercent { get => itemData.discountPercent; }
    public int durability { get => itemData.durability; }
    public Sprite icon { get => itemData.icon; }
    public int itemRating { get => itemData.itemRating; }
    public ItemType itemType { get => itemData.itemType; }
    public int maxQuanity { get => itemData.maxQuanity; }
    public int potency { get => itemData.potency; }
    public int price { get => itemData.price; }
    public float rateOfFire { get => itemData.rateOfFire; }
    public int weaponSelectorIndex { get => itemData.selectorIndex; }

    public InventoryEntry(int quantity, InventoryItemData itemData)
    {
        // With null data only quantity is set, leaving name and itemData null.
        if (itemData)
        {
            name = itemData.name;
            this.itemData = itemData;
        }

        this.quantity = quantity;
    }

    public bool WillExceedMaxQuantity(int amount)
    {
        // Example: with quantity 8 and a maximum of 10, adding 2 gives 10 and returns false, while
        // adding 3 gives 11 and returns true.
        return (quantity + amount) > maxQuanity;
    }

    public void UseItem(LucidActor actor)
    {
        if (quantity <= 0 || !itemData.canUseItem)
        {
            return;
        }

        // The flag lives on the item data, so every entry using the same data waits out the same
        // cooldown. Weapons start the cooldown but raise no use event.
        itemData.canUseItem = false;

        if (itemType != ItemType.Weapon)
        {  
            GameEvents.eventActorUseItem.Invoke(actor, this);
        }

        actor.StartCoroutine(DoUseItemCooldown());
    }

    private IEnumerator DoUseItemCooldown(float time = 0.5f)
    {
        while(time > 0.0f)
        {
            // Unscaled time keeps the cooldown counting down while the time scale is zero.
            time -= Time.unscaledDeltaTime;
            yield return null;
        }

        itemData.canUseItem = true;
    }
}
