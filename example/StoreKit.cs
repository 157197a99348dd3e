// The store and the screens around it: for the menu, the store's inventory canvas with its grid
// (shown again by the main menu's Store button) and the message machine that shows its refusals,
// the UI manager's inventory, in-app purchase (with the PayPal shop), ad and privacy canvases, and
// the main menu's buttons that open them; for the login, the privacy button with its own screen.
using System;
using SolvoNix;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Example.SceneKit;
using Object = UnityEngine.Object;

namespace Example
{
    public static class StoreKit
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

        /// <summary>
        /// The menu's store with its message machine; the UI manager's inventory, in-app purchase,
        /// ad and privacy canvases.
        /// </summary>
        public static void AddStore(UIManager ui)
        {
            Messages();
            ui.inventoryCanvasPrefab = StorePrefab(Item("Torpedoes", ItemType.Consumable, 250, 10, 30), Item("Torpedo Launcher", ItemType.Weapon, 1000, 1, 1));
            Object.Instantiate(ui.inventoryCanvasPrefab).name = ui.inventoryCanvasPrefab.name;
            ui.iapCanvasPrefab = IAPCanvasPrefab();
            ui.adCanvasPrefab = Engine.Prefab("AdCanvas", g => g.AddComponent<Canvas>());
            ui.privacyCanvasPrefab = Engine.Prefab("PrivacyCanvas", g =>
            {
                g.AddComponent<Canvas>();
                var back = Button<PrivacyPolicyButton>(g.transform, "Back", b => b.OnBackButtonClicked);
                back.buttonAudio = Sound(back);
            });
        }

        /// <summary>The main menu's Store, Credits, Ad (hidden until an ad is offered) and Privacy buttons.</summary>
        public static void AddButtons(Transform panel)
        {
            Button<InventoryScreenButton>(panel, "Store", b => b.OnClick);
            Button<IAPCanvasButton>(panel, "Credits", b => b.OnButtonDown);
            Button<AdCanvasButton>(panel, "Ad", b => b.OnButtonDown);
            Button<PrivacyPolicyButton>(panel, "Privacy", b => b.OnButtonClicked);
        }

        /// <summary>
        /// The account screens' privacy button, shown while those screens are, with its own privacy
        /// screen whose Back calls the button that opened it.
        /// </summary>
        public static void AddPrivacyButton(Canvas userScreens)
        {
            var privacy = Button<PrivacyPolicyButton>(userScreens.transform, "UserPrivacy", b => b.OnButtonClicked);
            privacy.buttonAudio = Sound(privacy);
            privacy.guiPrefab = Engine.Prefab("PrivacyScreen", g => Click(g.AddComponent<Canvas>().transform, "Back", privacy.OnBackButtonClicked));
            privacy.gameObject.AddComponent<Image>();
            var shown = privacy.gameObject.AddComponent<UserPrivacyPolicyButton>();
            shown.canvases = new[] { userScreens };
            shown.buttonText = Ui<Text>("Label", privacy.transform);
        }

        /// <summary>The on-screen message machine; its message prefab's text has an alpha of 0.8.</summary>
        public static OSMMachine Messages()
        {
            var machine = Add<OSMMachine>("OSMMachine");
            machine.targetCanvas = Ui<Canvas>("MessageCanvas", null);
            machine.OSMPrefab = Engine.Prefab("OSM", g => { g.AddComponent<TextMeshProUGUI>().color = new Color(1, 1, 1, 0.8f); g.AddComponent<OnScreenMessage>(); });
            return machine;
        }

        /// <summary>
        /// The store's canvas, hidden while it rebuilds its grid, holding the inventory canvas with
        /// the grid and a Close button. The grid is filled while shown, so it opens with its scene.
        /// </summary>
        static GameObject StorePrefab(params InventoryItemData[] items)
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
            return Engine.Prefab("Store", g =>
            {
                g.AddComponent<Canvas>();
                var store = g.AddComponent<PlayerStore>();
                var manager = Ui<InventoryManager>("InventoryCanvas", g.transform);
                manager.unlockedBackground = new Sprite();
                manager.equippedBackground = new Sprite();
                store.inventoryCanvas = manager.gameObject;
                store.inventoryButtonPrefab = button;
                store.contentContainer = Ui<RectTransform>("Content", manager.transform);
                store.purchaseAudio = g.AddComponent<AudioSource>();
                store.purchaseAudio.playOnAwake = false;
                store.purchaseAudio.clip = Clip("Kaching", 0.5f);
                store.storeInventoryItems.AddRange(items);
                Click(manager.transform, "Close", manager.ToggleCanvas);
            });
        }

        /// <summary>
        /// The credits canvas: Buy Credits shows its purchase panel, which holds the PayPal shop and
        /// its window; Back closes the canvas once its click has sounded.
        /// </summary>
        static GameObject IAPCanvasPrefab() => Engine.Prefab("IAPCanvas", g =>
        {
            g.AddComponent<Canvas>();
            var canvas = g.AddComponent<IAPCanvas>();
            var panel = Ui<RectTransform>("PurchaseCreditsPanel", g.transform);
            canvas.PurchaseCreditsPanel = panel.gameObject;
            Click(g.transform, "BuyCredits", canvas.ShowCanvas);
            var back = Ui<IAPCanvasButton>("Back", g.transform);
            back.buttonAudio = Sound(back);
            back.GetComponent<Button>().onClick.AddListener(back.buttonAudio.Play);
            back.GetComponent<Button>().onClick.AddListener(back.OnBackButtonDown);
            Button<ShowIAPCanvas>(panel, "Close", b => b.HideCanvas);

            var info = Ui<InfoWindow>("InfoWindow", panel);
            info.window = Ui<RectTransform>("Window", info.transform).gameObject;
            info.infoText = Ui<Text>("Info", info.window.transform);
            info.window.SetActive(false);
            var shop = Ui<ShopActions>("Shop", panel);
            shop.shopPanel = Ui<RectTransform>("ShopPanel", shop.transform).gameObject;
            shop.shopPanel.SetActive(false);
            Ui<GetAuthorization>("PayPal", panel).gameObject.AddComponent<ShopSettings>();
        });

        static T Button<T>(Transform parent, string name, Func<T, UnityAction> click) where T : Component
        {
            var button = Ui<Button>(name, parent);
            var c = button.gameObject.AddComponent<T>();
            button.onClick.AddListener(click(c));
            return c;
        }

        static AudioSource Sound(Component button)
        {
            var source = button.gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.clip = Clip("Click", 0.5f);
            return source;
        }
    }
}
