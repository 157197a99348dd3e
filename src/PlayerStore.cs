/*
 * Runs the single in-game store through LocalGame.playerStore. Start loads the player's inventory
 * and then builds one button per enabled item asset in storeInventoryItems. It rebuilds again when
 * character data loads. A purchase event checks credits, then room, before adding the item, taking
 * the price and playing the sound. Failures post a red on-screen message. Showing the inventory
 * pauses the game, and destroying the store raises the save event.
 */
using UnityEngine;
using UnityEngine.UI;
using SolvoNix;

public class PlayerStore : MonoBehaviour
{
    [HideInInspector]
    public GameObject inventoryCanvas;
    [HideInInspector]
    public GameObject inventoryButtonPrefab;
    [HideInInspector]
    public RectTransform contentContainer;
    [HideInInspector]
    public AudioSource purchaseAudio;
    [HideInInspector]
    public System.Collections.Generic.List<InventoryItemData> storeInventoryItems = new System.Collections.Generic.List<InventoryItemData>();
    void Awake()
    {
        // A second store destroys itself before subscribing, but its OnDestroy still runs and
        // raises eventSavePlayerData.
        if (!LocalGame.playerStore)
        {
            LocalGame.playerStore = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        GameEvents.eventPlayerCharacterDataLoaded.AddListener(OnPlayerCharacterDataLoaded);
        GameEvents.eventShowInventoryCanvas.AddListener(OnShowInventoryCanvas);
        GameEvents.eventInGamePurchase.AddListener(OnInGamePurchase);
    }
    // Start is called before the first frame update
    void Start()
    {
        // The player's saved items are named by the store, so they are loaded once it is up.
        LocalGame.playerManager.inventory.LoadPlayerInventory();
        RefreshStoreInventory();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnDestroy()
    {
        // The save is raised before the listeners are removed.
        GameEvents.eventSavePlayerData.Invoke();
        GameEvents.eventPlayerCharacterDataLoaded.RemoveListener(OnPlayerCharacterDataLoaded);
        GameEvents.eventShowInventoryCanvas.RemoveListener(OnShowInventoryCanvas);
        GameEvents.eventInGamePurchase.RemoveListener(OnInGamePurchase);
    }

    void OnPlayerCharacterDataLoaded(SolvoNix.Actors.ActorCharacterData characterDefinition)
    {
        RefreshStoreInventory();
    }

    void OnShowInventoryCanvas()
    {
        // Pauses the game before the inventory canvas is shown.
        GameEvents.eventChangeGameState.Invoke(GameState.PAUSED);
        inventoryCanvas.SetActive(true);

    }

    void OnInGamePurchase(InventoryItemData itemData)
    {
        // Credits equal to the price are enough.
        if (LocalGame.playerManager.playerInfo.credits < itemData.price)
        {
            OSMMachine.NewOSM(LocalizationManager.Instance.GetLocalizedText("msg_notEnoughCredits"), Color.red);
            return;
        }
        // Room is checked for a full stackSize.
        if (InventoryHasRoom(itemData, itemData.stackSize))
        {
            LocalGame.playerManager.inventory.AddItemToInventory(itemData, 0);
            LocalGame.playerManager.playerInfo.SubtractCredits(itemData.price);
            purchaseAudio.Play();
        }
        else
        {
            OSMMachine.NewOSM(LocalizationManager.Instance.GetLocalizedText("msg_willExceedQuantity"), Color.red);
        }

    }
    public void RefreshStoreInventory()
    {

        var canvas = this.GetComponent<Canvas>();

        // Needs a Canvas on this object, which is hidden while the buttons are rebuilt.
        canvas.enabled = false;
        PopulateStore();

        canvas.enabled = true;
    }
    void PopulateStore()
    {
        // Object.Destroy takes effect at the end of the frame, so the old buttons are still
        // children while the new ones are added.
        DestroyStoreInventoryButtons();

        for (int x = 0; x < storeInventoryItems.Count; x++)
        {
            // Disabled item assets get no button.
            if (storeInventoryItems[x].isEnabled)
            {
                GameObject ib = Instantiate(inventoryButtonPrefab, contentContainer);
                InventoryItemButton iib = ib.GetComponentInChildren<InventoryItemButton>();
                iib.itemData = storeInventoryItems[x];
                iib.itemImage.sprite = iib.itemData.icon;
                if (LocalizationManager.Instance)
                {

                    // The asset name serves as the term key, and the translation is shown in upper
                    // case.
                    iib.localizedName = LocalizationManager.Instance.GetLocalizedText(iib.itemData.name).ToUpper();
                    iib.itemNameText.text = iib.localizedName;
                }
                else
                {
                    iib.itemNameText.text = iib.itemData.name;
                }

                ib.name = iib.localizedName;

            }
        }


    }

    public void UpdateStatusLabel(Text text, string value)
    {
        text.text = value;
    }

    /// <summary>
    /// Entries are matched by asset name, and the first match decides. With no matching entry there
    /// is always room.
    /// </summary>
    public bool InventoryHasRoom(InventoryItemData purchaseItem, int quantity)
    {
        PlayerInventory inventory = LocalGame.playerManager.inventory;

        for (int x = 0; x < inventory.playerInventoryItems.Count; x++)
        {
            InventoryEntry iEntry = inventory.playerInventoryItems[x];
            if (iEntry.itemData.name == purchaseItem.name)
            {
                if (iEntry.WillExceedMaxQuantity(quantity))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        return true;
    }

    public void DestroyStoreInventoryButtons()
    {

        foreach (Transform child in contentContainer.transform) {
            Destroy(child.gameObject);
        }
    }
}
