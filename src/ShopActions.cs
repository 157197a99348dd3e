using UnityEngine;

/// <summary>
/// The PayPal shop's own panel, opened once the payment service has authorized the shop.
/// </summary>
public class ShopActions : MonoBehaviour
{
    public static ShopActions inst;
    public GameObject shopPanel;

    void Awake()
    {
        inst = this;
    }

    public void OpenShop()
    {
        shopPanel.SetActive(true);
    }
}
