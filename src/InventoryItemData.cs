/*
 * Defines one item as a ScriptableObject asset that can be created from the asset menu. The store
 * lists these assets, shows their icon and name on buttons, and reads price and stackSize when a
 * purchase is made.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "PlayerInventory Item", menuName = "BranoTia/ZSS/New PlayerInventory Item", order = 200)]
public class InventoryItemData : ScriptableObject
{
    /// <summary>
    /// Every field here carries HideInInspector, so the default Inspector draws none of them, and
    /// their Range limits only show in a drawn slider.
    /// </summary>
    [HideInInspector]
    public string localizedName = "";
    [HideInInspector]
    public Sprite icon = null;
    [HideInInspector]
    [Range(0, 100)]
    public int itemRating = 0;
    [HideInInspector]
    public ItemStates itemState = 0;
    [HideInInspector]
    public ItemType itemType = 0;
    [HideInInspector]
    public bool isEnabled = true;
    [HideInInspector]
    public int price = 0;
    [HideInInspector]
    [Range(0, 100)]
    public int discountPercent = 0;
    [HideInInspector]
    public string description = string.Empty;
    [HideInInspector]
    public int stackSize = 1;
    [HideInInspector]
    public int maxQuanity = 1;
    [HideInInspector]
    public AmmoType ammoType;
    [HideInInspector]
    public int durability = 100;
    [HideInInspector]
    public int potency = 25;
    [HideInInspector]
    public int selectorIndex = -1;
    [HideInInspector]
    public float rateOfFire = 0.0f;
    [HideInInspector]
    [Range(1, 100)]
    public int damage = 10;
    [HideInInspector]
    [Range(0, 10)]
    public int damageMultiplier = 1;
    [HideInInspector]
    public bool canUseItem = true;
    /// <summary>
    /// Starts as an array of two empty slots.
    /// </summary>
    [HideInInspector]
    public Sprite[] weaponIcons = new Sprite[2];
}
