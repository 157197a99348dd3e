/*
 * Holds the player's inventory entries and answers lookups by item name, item data or ammo type,
 * adding stock by merging into an existing entry or appending a new one. Loading clears the list
 * and rebuilds it from the character's JSON save, resolving each saved name against the store
 * catalogue, while the legacy path reads a '*'-separated backup of catalogue indexes and
 * quantities. It registers itself as LocalGame.playerManager.inventory, where the item grid
 * buttons read its colors and entries.
 */
using Combu;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerInventory : MonoBehaviour
{
    [HideInInspector]
    public Color lockedColor = new Color(0.5f, 0.0f, 0.0f, 0.5f);
    [HideInInspector]
    public Color unlockedColor = new Color(0.078f, 0.38f, 0.46f);
    [HideInInspector]
    public Color equippedColor = new Color(1.0f, 0.5f, 1.0f);

    [HideInInspector]
    public bool isInventoryAccessable;

    [HideInInspector]
    public List<InventoryItemData> weaponAmmoItems = new List<InventoryItemData>();

    [HideInInspector]
    public List<InventoryEntry> playerInventoryItems = new List<InventoryEntry>();

    private void Awake()
    {
        // LocalGame.playerManager must already be set when this Awake runs; a second copy destroys
        // its own object.
        if (!LocalGame.playerManager.inventory)
        {
            LocalGame.playerManager.inventory = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public bool HasWeaponForAmmo(AmmoType ammoType)
    {
        // Any held entry with that ammo type counts, whatever its item type.
        for (int i = 0; i < playerInventoryItems.Count; i++)
        {
            if (playerInventoryItems[i].itemData.ammoType == ammoType)
            {
                return true;
            }
        }

        return false;
    }

    public InventoryEntry GetWeaponAmmoData(AmmoType ammoType)
    {
        // Only the first ammo item with the type is checked; if it is not held, the result is null
        // even when a later match is held.
        for (int i = 0; i < weaponAmmoItems.Count; i++)
        {
            if (weaponAmmoItems[i].ammoType == ammoType)
            {
                return GetInventoryEntry(weaponAmmoItems[i]);
            }
        }

        return null;
    }

    public InventoryEntry GetInventoryEntry(string itemName)
    {
        if (string.IsNullOrEmpty(itemName))
        {
            return null;
        }

        return playerInventoryItems.Find(x => x.name == itemName);
    }

    public InventoryEntry GetInventoryEntry(InventoryItemData itemData)
    {
        if (!itemData)
        {
            return null;
        }

        for (int i = 0; i < playerInventoryItems.Count; i++)
        {
            // Matches by data name rather than by reference, so two data objects with the same
            // name resolve to one entry.
            if (playerInventoryItems[i].itemData.name == itemData.name)
            {
                return playerInventoryItems[i];
            }
        }

        return null;
    }

    public InventoryItemData GetInventoryItemData(string itemName)
    {
        // Null when the store catalogue has no item of that name.
        return LocalGame.playerStore.storeInventoryItems.Find(x => x.name == itemName);
    }

    public InventoryEntry AddItemToInventory(InventoryItemData itemData, int quantity = 0)
    {
        // Find entry
        InventoryEntry inventoryEntry = GetInventoryEntry(itemData);

        if (inventoryEntry != null)
        {
            // Add to existing quantity
            int index = playerInventoryItems.IndexOf(inventoryEntry);

            // A quantity below 1 means a full stack: with stackSize 5, passing 0 adds 5 and
            // passing 3 adds 3. No maximum is enforced here.
            playerInventoryItems[index].quantity += quantity < 1
                ? itemData.stackSize : quantity;

            return playerInventoryItems[index];
        }
        else
        {
            // Add new item to inventory
            if (itemData)
            {
                inventoryEntry = new InventoryEntry(
                    quantity < 1 ? itemData.stackSize : quantity, itemData);
                playerInventoryItems.Add(inventoryEntry);

                return playerInventoryItems[playerInventoryItems.Count - 1];
            }
            else
            {
                Debug.LogError("Null itemData passed to method!");
                return null;
            }
        }
    }

    public string SerializeInventory()
    {
        // JsonUtility writes every serializable field of the component, so the colors, the access
        // flag and the ammo list go into the string alongside the entries.
        return JsonUtility.ToJson(this);
    }

    public string SerializeInventoryList(List<InventoryItemData> list)
    {
        return JsonHelper.ToJson(list.ToArray());
    }

    public void SavePlayerInventory()
    {
      LocalGame.playerManager.playerInfo.SerializedAndSaveData(LocalGame.playerManager.actor.character,
          true);
    }

    public void UpdateStatusLabel(Text text, string value)
    {
        text.text = value;
    }

    public bool NeedsLegacyCleanup()
    {
        // True when the local user, cast to CombuDemoUser, has a non-null "BetPerLine" value in
        // its custom data.
        if (((CombuDemoUser)CombuManager.localUser).customData["BetPerLine"] != null)
        {
            // Remove it
            return true;
        }

        return false;
    }

    public bool LoadPlayerInventory()
    {
        // Both actor and character are required; without them nothing is cleared and false is
        // returned.
        if (!LocalGame.playerManager.actor)
        {
            return false;
        }

        if (!LocalGame.playerManager.actor.character)
        {
            return false;
        }

        string json = LocalGame.playerManager.actor.character.serializedInventory;
        // The save replaces what is held. An empty or "{}" save is replaced by the emptied
        // inventory serialized and counts as loaded.
        playerInventoryItems.Clear();
        if (string.IsNullOrEmpty(json) || json == "{}")
        {
            LocalGame.playerManager.actor.character.serializedInventory = SerializeInventory();
            return true;
        }

        SavedInventory loadedInventory = new SavedInventory();

        // Saved entries whose names the catalogue lacks are dropped, entries with the same name
        // merge into one, and a saved quantity below 1 loads as a full stack.
        JsonUtility.FromJsonOverwrite(json, loadedInventory);

        // Check for missing items
        for (int j = 0; j < loadedInventory.playerInventoryItems.Count; j++)
        {
            InventoryEntry tempEntry = loadedInventory.playerInventoryItems[j];
            InventoryItemData tempData = GetInventoryItemData(tempEntry.name);

            if (tempData)
            {
                AddItemToInventory(tempData, tempEntry.quantity);
            }
        }

        // True only when re-serializing gives exactly the saved string, so a dropped item, a
        // merged entry or any changed field makes this false even though the rest has loaded.
        return JsonUtility.ToJson(this) == json;
    }

    public bool LoadPlayerInventory_LEGACY()
    {
        if (!LocalGame.playerManager)
        {
            return false;
        }

        PlayerStore playerStore = FindObjectOfType<PlayerStore>();

        if (!playerStore)
        {
            return false;
        }

        // Load legacy backup
        string backup = LocalGame.playerManager.playerInfo.playerInventoryString;

        if (string.IsNullOrEmpty(backup))
        {
            return false;
        }

        // Fields alternate catalogue index and quantity: "0*3*2*1" adds 3 of store item 0 and 1 of
        // store item 2. An odd number of fields or a non-numeric field throws.
        string[] values = backup.Split('*');

        for (int i = 0; i < values.Length; i += 2)
        {
            int tempIndex = int.Parse(values[i]);
            int tempQuantity = int.Parse(values[i + 1]);

            // Add item to player inventory
            if (tempQuantity > 0)
            {
                // Scanning for index j is a lookup by position, so an index past the end of the
                // catalogue adds nothing. The list is not cleared first, so quantities add onto
                // what is already held.
                for (int j = 0; j < playerStore.storeInventoryItems.Count; j++)
                {
                    InventoryItemData itemData = playerStore.storeInventoryItems[j];

                    if (tempIndex == j)
                    {
                        AddItemToInventory(itemData, tempQuantity);
                        break;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// The saved entries, read into a plain object: a component made with new has no engine
    /// object for JsonUtility to fill.
    /// </summary>
    [System.Serializable]
    class SavedInventory
    {
        public List<InventoryEntry> playerInventoryItems = new List<InventoryEntry>();
    }
}
