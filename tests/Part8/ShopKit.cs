// Part 8's shared set-up: the store's items, the level's inventory canvas with its store grid, the
// on-screen message machine and the player's actor, built as a scene holds them.
using SolvoNix;
using SolvoNix.Actors;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

public static class ShopKit
{
    public static InventoryItemData Item(string name, ItemType type, int price, int stack, int max)
    {
        var item = ScriptableObject.CreateInstance<InventoryItemData>();
        item.name = name;
        item.itemType = type;
        item.price = price;
        item.stackSize = stack;
        item.maxQuanity = max;
        item.ammoType = type == ItemType.Weapon ? AmmoType.Torpedo : AmmoType.None;
        item.weaponIcons = new[] { new Sprite(), new Sprite() };
        return item;
    }

    public static InventoryItemData Torpedoes() => Item("Torpedoes", ItemType.Consumable, 250, 10, 30);
    public static InventoryItemData Launcher() => Item("Torpedo Launcher", ItemType.Weapon, 1000, 1, 1);

    /// <summary>The inventory canvas with its store grid; the player's inventory; the HUD's message machine.</summary>
    public static PlayerStore Store(params InventoryItemData[] items)
    {
        var button = Engine.Prefab("ItemButton", g =>
        {
            g.AddComponent<RectTransform>();
            g.AddComponent<LayoutElement>();
            g.AddComponent<Outline>();
            var b = g.AddComponent<InventoryItemButton>();
            FillUi(b, g.transform);
            b.itemNameText.gameObject.AddComponent<Outline>();
            b.itemNameText.gameObject.AddComponent<Outline>();
            Ui<Outline>("UnequipButton", b.statusBackground.transform).effectColor = Color.green;
            b.weaponIcons = new[] { Ui<Image>("Icon0", g.transform), Ui<Image>("Icon1", g.transform) };
            Ui<Button>("Buy", g.transform);
        });
        PlayerStore store = null;
        Engine.Build(() =>
        {
            new GameObject("Inventory").AddComponent<PlayerInventory>();
            Messages();
            var manager = Ui<InventoryManager>("InventoryCanvas", null);
            manager.unlockedBackground = new Sprite();
            manager.equippedBackground = new Sprite();
            store = Ui<Canvas>("Store", manager.transform).gameObject.AddComponent<PlayerStore>();
            store.inventoryCanvas = manager.gameObject;
            store.inventoryButtonPrefab = button;
            store.contentContainer = Ui<RectTransform>("Content", store.transform);
            store.purchaseAudio = store.gameObject.AddComponent<AudioSource>();
            store.purchaseAudio.clip = AudioClip.Create("Kaching", 22050, 1, 44100, false);
            store.storeInventoryItems.AddRange(items);
        });
        Engine.Frame();
        return store;
    }

    /// <summary>The HUD's on-screen message machine; its message prefab's text has an alpha of 0.8.</summary>
    public static OSMMachine Messages()
    {
        OSMMachine machine = null;
        Engine.Build(() =>
        {
            machine = Add<OSMMachine>("OSMMachine");
            machine.targetCanvas = Ui<Canvas>("HUD", null);
            machine.OSMPrefab = Engine.Prefab("OSM", g => { g.AddComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 0.8f); g.AddComponent<OnScreenMessage>(); });
        });
        return machine;
    }

    public static InventoryItemButton ButtonOf(InventoryItemData item) =>
        LocalGame.playerStore.contentContainer.Find(LocalizationManager.Instance.GetLocalizedText(item.name).ToUpper()).GetComponent<InventoryItemButton>();

    public static void Click(InventoryItemButton button)
    {
        button.GetComponentInChildren<Button>().onClick.Invoke();
        Engine.Frame();
    }

    /// <summary>The player's diver, whose start loads its character and registers it with the player manager.</summary>
    public static LucidActor Player()
    {
        LucidActor actor = null;
        Engine.Build(() =>
        {
            actor = new GameObject("Diver").AddComponent<LucidActor>();
            actor.isPlayerCharacter = true;
            actor.characterDefinition = ScriptableObject.CreateInstance<ActorCharacterData>();
        });
        Engine.Frame();
        return actor;
    }
}
