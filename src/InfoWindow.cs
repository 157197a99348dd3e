using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The PayPal shop's information window: it tells the player that the shop is loading, or that it
/// could not be loaded.
/// </summary>
public class InfoWindow : MonoBehaviour
{
    public static InfoWindow inst;
    public GameObject window;
    public Text infoText;

    void Awake()
    {
        inst = this;
    }

    public void LoadShop()
    {
        infoText.text = LocalizationManager.Instance.GetLocalizedText("msg_shopLoading");
    }

    public void ShowWindow()
    {
        window.SetActive(true);
    }

    public void HideWindow()
    {
        window.SetActive(false);
    }

    public void LoadingError()
    {
        infoText.text = LocalizationManager.Instance.GetLocalizedText("msg_shopLoadingError");
    }
}
