/*
 * Keeps one shared purchase-credits UI reachable through the static Instance; the first copy to
 * wake claims it, later copies destroy their own object, and Start hides the panel until
 * ShowCanvas is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPCanvas : MonoBehaviour
{
    public static IAPCanvas Instance;
    public GameObject PurchaseCreditsPanel;
    public Canvas PurchaseConfirmationCanvas;
    public Text PurchaseItemTitleText;
    public Text PurchasePriceText;
    public Text PurchaseConfirmationMessase;

    private void Awake()
    {
        if (!Instance)
        {
            Instance = this;
            return;
        }

        Destroy(this.gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        HideCanvas();
    }

    public void ShowCanvas()
    {
        PurchaseCreditsPanel.SetActive(true);
    }

    public void HideCanvas()
    {
        PurchaseCreditsPanel.SetActive(false);
    }
}
