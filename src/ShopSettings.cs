/*
 * Holds the shop's currency and payment mode as a singleton that is set in Awake, and waits for
 * sign-in before the shop opens. Start shows a loading window and then checks once a second on
 * unscaled time. The first check that finds an access token opens the shop; an error message shows
 * a loading error instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopSettings : MonoBehaviour
{
    public enum PayPalMode { SANDBOX, LIVE}

    //Singleton
    public static ShopSettings inst;
    public string currencyCode;

    public PayPalMode payPalMode;
    void Awake()
    {
        inst = this;
    }

    //Uses MonitorAuthentication() to get the shop to open
    void Start()
    {
        StartCoroutine("MonitorAuthentication");
        InfoWindow.inst.LoadShop();
        InfoWindow.inst.ShowWindow();
    }

    IEnumerator MonitorAuthentication()
    {
        yield return new WaitForSecondsRealtime (1);
        while (true)
        {
            GetAuthentication();
            yield return new WaitForSecondsRealtime(1);
        }
    }

    void GetAuthentication()
    {
        // A non-empty access token counts as success, and if both fields are filled the token
        // check wins.
        bool isAuthenticated = GetComponent<GetAuthorization>().API_Success.access_token != "";
        bool isError = GetComponent<GetAuthorization>().API_Error.message != "";

        if(isAuthenticated == true)
        {
            ShopActions.inst.OpenShop();
            InfoWindow.inst.HideWindow();

            // Stopping the coroutine by name ends the polling loop, so the shop opens only once.
            StopCoroutine("MonitorAuthentication");
        }
        else if(isError == true)
        {
            StopCoroutine ("MonitorAuthentication");
            InfoWindow.inst.LoadingError();
        }


    }
    public bool IsLive()
    {
        return payPalMode == PayPalMode.LIVE;
    }
}
