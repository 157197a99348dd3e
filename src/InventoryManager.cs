/*
 * Registers the single inventory manager on LocalGame, keeping references to the store and player
 * inventories, the button background sprites and the confirmation panel widgets, and shows or
 * hides the inventory canvas, which is this component's own game object.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryManager : MonoBehaviour
{
    [Header("General Settings")]
    public PlayerInventory PlayerInventory;
    public PlayerInventory playerStore;
    public Sprite InventoryHintSprite;
    [Header("Button Status Settings")]
    public Sprite lockedBackground;
    public Sprite unlockedBackground;
    public Sprite equippedBackground;
    [Header("PurchaseItem Item Settings")]
    public GameObject PurchaseItemConfirmPanel;
    public Text PurchaseItemTitle;
    public Image PurchaseItemImage;
    public GameObject PurchaseOptionsPanel;
    public GameObject QuantityTogglePrefab;
    public Text PurchaseEffectText;
    public Text PurchaseDescriptionText;
    public Image PurchaseOverallRatingImage;
    public Text PurchaseMessageText;
    [Header("Equip Item Settings")]
    public GameObject EquipItemConfirmPanel;
    public Text EquipItemTitle;
    public Image EquipImage;
    public Text EquipStack;
    public Text EquipEffectText;
    public Text EquipDescriptionText;
    public Image EquipOverallRatingImage;
    public Text EquipMessageText;

    [HideInInspector]
    public InventoryEntry currentItem;
    [HideInInspector]
    public GameObject inventoryCanvas;
    [HideInInspector]
    public GameObject currentHealthpack;
    [HideInInspector]
    public GameObject currentGridItem;
    [HideInInspector]
    public GameObject currentHealthGridItem;

    private void Awake()
    {
        // A second copy is queued for destruction, but Destroy waits until the end of the frame,
        // so the assignment below still runs on it.
        if (!LocalGame.inventoryManager)
        {
            LocalGame.inventoryManager = this;
        }
        else
        {
            Destroy(this.gameObject);
        }

        inventoryCanvas = gameObject;
    }

    public void ToggleCanvas()
    {
        // Hiding the canvas deactivates the object this manager lives on, since Awake sets
        // inventoryCanvas to that object.
        inventoryCanvas.SetActive(!inventoryCanvas.activeSelf);
    }

    public void DisplayCreditPurchaseScreen()
    {
        inventoryCanvas.SetActive(true);
    }
}
