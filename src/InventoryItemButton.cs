/*
 * A grid cell that shows one catalogue item's price, stack size, held quantity and lock, unlock or
 * equip status, and routes clicks to a purchase event or an unequip. Every frame Update re-fetches
 * the player's entry for the item, falling back to a zero-quantity entry, and restyles texts,
 * colors, sprites and layout participation from the item data and the inventory. Awake caches the
 * original colors and localized labels that this restyling later uses, and most setters write only
 * when the value differs.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryItemButton : MonoBehaviour
{
    [Header("General Settings")]
    public InventoryItemData itemData;
    public Text itemNameText;
    public Image itemButton;
    public Image itemBackground;
    public Image itemImage;
    public TextMeshProUGUI stackValue;
    public TextMeshProUGUI quantityValue;
    public bool hideWeaponOnUnlock;
    [Header("Item States")]
    public GameObject pricePanel;
    public GameObject statusPanel;
    public TextMeshProUGUI priceValue;
    public Image statusBackground;
    public Text statusText;
    public Image lockedImage;
    /// <summary>
    /// Refreshed from the inventory on every Init; not null once Init has run, since a missing
    /// entry is replaced by a new zero-quantity one.
    /// </summary>
    public InventoryEntry playerItem { get; protected set; }
    [Range(0, 2)]
    public float itemScale = 0.8f;
    [HideInInspector]
    public string localizedName;
    [HideInInspector]
    public string itemDesc;

    public string purchaseText { get; protected set; }
    public string unlockedText { get; protected set; }
    public string equippedText { get; protected set; }
    [Header("General Settings")]
    public Image[] weaponIcons = new Image[2];

    protected LayoutElement layoutElement;
    protected Outline[] titleOutlines;
    protected Color[] originalTitleOutlineColors;
    protected Color originalTitleColor;
    protected Color originalImageColor;

    private void Awake()
    {
        // The title text must carry at least two Outline components; only the first two original
        // outline colors are stored, and fewer than two throws here.
        originalImageColor = itemImage.color;
        originalTitleColor = itemNameText.color;
        layoutElement = GetComponent<LayoutElement>();
        titleOutlines = itemNameText.GetComponents<Outline>();

        originalTitleOutlineColors = new Color[titleOutlines.Length];
        originalTitleOutlineColors[0] = titleOutlines[0].effectColor;
        originalTitleOutlineColors[1] = titleOutlines[1].effectColor;

        // LocalizationManager.Instance must already exist when this Awake runs.
        purchaseText = LocalizationManager.Instance.GetLocalizedText("purchase", true);
        unlockedText = LocalizationManager.Instance.GetLocalizedText("unlocked", true);
        equippedText = LocalizationManager.Instance.GetLocalizedText("equipped", true);

        // The listener goes on the first Button found on this object or its children.
        GetComponentInChildren<Button>().onClick.AddListener(OnClick);
    }

    private void Start()
    {
        Init();
    }

    private void Update()
    {
        UpdateItemGridButton();
    }

    private void Init()
    {
        playerItem = LocalGame.playerManager.inventory.GetInventoryEntry(itemData);

        if (playerItem == null)
        {
            playerItem = new InventoryEntry(0, itemData);
        }
    }

    private void OnClick()
    {
        if (playerItem == null)
        {
            return;
        }

        // Locked items and all non-weapons go to purchase; an equipped weapon is set back to
        // Unlocked; an unlocked, unequipped weapon is left alone.
        if (playerItem.itemState == ItemStates.Locked || playerItem.itemType != ItemType.Weapon)
        {
            GameEvents.eventInGamePurchase.Invoke(itemData);
        }
        else if (playerItem.itemState == ItemStates.Equipped)
        {
            playerItem.itemData.itemState = ItemStates.Unlocked;
        }
    }

    private void UpdateItemGridButton()
    {
        if (!itemData)
        {
            return;
        }

        // Re-running Init each frame picks up entries added to the inventory after Start.
        Init();

        if (itemData.itemType != ItemType.Weapon)
        {
            // N0 formats with group separators and no decimals, so a stack size of 1500 shows as
            // "x 1,500" in a culture that groups with commas.
            SetTextValue(stackValue, string.Format("x {0}", itemData.stackSize.ToString("N0")));
        }
        else if (stackValue.enabled)
        {
            stackValue.enabled = false;
        }

        SetTextValue(priceValue, itemData.price.ToString("N0"));

        // Either condition counts as owned: the data's own Unlocked state or an entry for it in
        // the inventory.
        if (itemData.itemState == ItemStates.Unlocked
            || LocalGame.playerManager.inventory.GetInventoryEntry(itemData) != null)
        {
            SetTextValue(statusText, unlockedText);

            // Reached for equipped weapons and every non-weapon; unlocked weapons that are not
            // equipped take the else branch.
            if (playerItem.itemState == ItemStates.Equipped || playerItem.itemType != ItemType.Weapon)
            {
                // With && binding tighter than ||, this is true for any non-weapon, for a weapon
                // whose ammo type appears on a held entry, or for the item named "Molotov
                // Cocktail". When false, ignoreLayout only drops the cell from its layout group's
                // arrangement; the object stays active.
                if (itemData.itemType != ItemType.Weapon ||
                    (itemData.itemType == ItemType.Weapon &&
                LocalGame.playerManager.inventory.HasWeaponForAmmo(itemData.ammoType)
                    || itemData.name == "Molotov Cocktail"))
                {
                    layoutElement.ignoreLayout = false;
                    UpdateButtonValues(ItemStates.Equipped);
                }
                else
                {
                    layoutElement.ignoreLayout = true;
                }
            }
            else
            {
                // hideWeaponOnUnlock decides whether an owned, unequipped weapon keeps its place
                // in the layout.
                if (hideWeaponOnUnlock)
                {
                    layoutElement.ignoreLayout = true;
                }
                else
                {
                    layoutElement.ignoreLayout = false;
                }

                UpdateButtonValues(ItemStates.Unlocked);
            }

            // Owned weapons drop their price and quantity displays; owned non-weapons keep showing
            // the purchase label so more can be bought.
            if (playerItem.itemType == ItemType.Weapon)
            {
                statusText.text = unlockedText;

                if (pricePanel.activeSelf)
                {
                    pricePanel.SetActive(false);
                }

                if (quantityValue.enabled)
                {
                    quantityValue.enabled = false;
                }
            }
            else
            {
                SetTextValue(statusText, purchaseText);
                SetStatusBackgroundColor(LocalGame.playerManager.inventory.unlockedColor);

                if (!statusPanel.activeSelf)
                {
                    statusPanel.SetActive(true);
                }
            }

            lockedImage.enabled = false;
        }
        else
        {
            SetTextValue(statusText, purchaseText);                   
        }


        if (playerItem != null)
        {
            // Example: a quantity of 3 with a maximum of 10 shows "3/10".
            string entryString = string.Format("{0}/{1}",
            playerItem.quantity.ToString("N0"), playerItem.maxQuanity.ToString("N0"));

            SetTextValue(quantityValue, entryString);
        }

        // localizedName is hidden in the inspector and set elsewhere; this copies it onto the
        // title every frame.
        SetTextValue(itemNameText, localizedName);
    }

    /// <summary>
    /// Comparing first avoids reassigning unchanged text on every frame.
    /// </summary>
    public void SetTextValue(Text text, string value)
    {
        if (text.text != value)
        {
            text.text = value;
        }
    }

    public void SetTextValue(TextMeshProUGUI text, string value)
    {
        if (text.text != value)
        {
            text.text = value;
        }
    }

    /// <summary>
    /// Unlocked and Equipped share the title and image styling and differ in background sprite,
    /// status color and, for equipped weapons, the two weapon icons.
    /// </summary>
    private void UpdateButtonValues(ItemStates itemState)
    {
        switch (itemState)
        {
            case ItemStates.Unlocked:
                {
                    // These colors are read from statusBackground before SetStatusBackgroundColor
                    // runs below, so they follow the status color left by the previous pass. Color
                    // times a float scales all four channels without clamping, e.g. (0.078, 0.38,
                    // 0.46, 1) becomes (0.156, 0.76, 0.92, 2).
                    SetItemButtonColor(statusBackground.color * 2.0f);
                    SetItemNameColor(Color.white);
                    SetOutlineColor(titleOutlines[0], statusBackground.color);
                    SetOutlineColor(titleOutlines[1], statusBackground.color * 2.0f);
                    SetItemImage(LocalGame.inventoryManager.unlockedBackground);
                    // Adding (0, 0, 0, 1) raises only the alpha by one, e.g. an original alpha of
                    // 0.5 becomes 1.5.
                    SetItemImageColor(originalImageColor + new Color(0, 0, 0, 1.0f));

                    SetStatusBackgroundColor(LocalGame.playerManager.inventory.unlockedColor);
                }
                break;
            case ItemStates.Equipped:
                {
                    SetItemButtonColor(statusBackground.color * 2.0f);
                    SetItemNameColor(Color.white);
                    SetOutlineColor(titleOutlines[0], statusBackground.color);
                    SetOutlineColor(titleOutlines[1], statusBackground.color * 2.0f);
                    SetItemImage(LocalGame.inventoryManager.equippedBackground);
                    SetItemImageColor(originalImageColor + new Color(0, 0, 0, 1.0f));
                   
                    SetStatusBackgroundColor(LocalGame.playerManager.inventory.equippedColor);

                    if (itemData.itemType == ItemType.Weapon)
                    {
                        // Each slot is copied only when the item data has a sprite there, so an
                        // empty slot keeps the icon it already showed.
                        if (itemData.weaponIcons[0])
                        {
                            weaponIcons[0].sprite = itemData.weaponIcons[0];
                        }

                        if (itemData.weaponIcons[1])
                        {
                            weaponIcons[1].sprite = itemData.weaponIcons[1];
                        }
                    }
                }
                break;
        }
    }

    public void SetItemButtonColor(Color color)
    {
        if (itemButton.color != color)
        {
            itemButton.color = titleOutlines[1].effectColor;
        }
    }

    public void SetItemNameColor(Color color)
    {
        if (itemNameText.color != color)
        {
            itemNameText.color = color;
        }
    }

    public void SetOutlineColor(Outline outline, Color color)
    {
        if (outline.effectColor != color)
        {
            outline.effectColor = color;
        }
    }

    public void SetItemImage(Sprite sprite)
    {
        if (itemBackground.sprite != sprite)
        {
            itemBackground.sprite = sprite;
        }
    }

    public void SetItemImageColor(Color color)
    {
        if (itemImage.color != color)
        {
            itemImage.color += new Color(0, 0, 0, 1.0f);
        }
    }

    public void SetStatusBackgroundColor(Color color)
    {
        if (statusBackground.color != color)
        {
            statusBackground.color = color;
        }
    }

    public void InitPurchaseConfirmation()
    {
    }

    public void InitEquipConfirmation()
    {
    }

    private void PopulateEquipConfirmationFields(InventoryItemData itemData)
    {
    }

    /// <summary>
    /// Marks the item data Equipped whether or not enabled is true; enabled only adds copying the
    /// outline color of the UnequipButton child under statusBackground onto this object's Outline,
    /// both of which must exist.
    /// </summary>
    public void EnableEquippedIcon(bool enabled = true)
    {
        if (itemData == null)
        {
            return;
        }

        itemData.itemState = ItemStates.Equipped;

        if (enabled)
        {
            GetComponent<Outline>().effectColor = 
            statusBackground.transform.Find("UnequipButton").GetComponent<Outline>().effectColor;
        }
    }
}
