/*
 * Covers the credits, privacy and PayPal shop screens, reached through a guest login and button
 * presses by hierarchy path. PayPalShop opens the credits canvas and its buy panel, then returns
 * the shop's info window and actions instances. The two PayPal tests differ only in whether the
 * authorization response holds an access token before 1.1 s pass.
 */
using SolvoNix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : ShopTest
{
    [Fact]
    public void ADoubleTapOnCreditsOpensOneCanvasWhosePanelShowsAndHidesAndBackClosesItAfterTheClick()
    {
        Menu();
        Press("MainMenu(Clone)/Panel/Credits");
        // A second press while the canvas is open must not create another one, hence
        // Assert.Single.
        Press("MainMenu(Clone)/Panel/Credits");
        var canvas = Assert.Single(Object.FindObjectsOfType<IAPCanvas>());
        Assert.False(canvas.PurchaseCreditsPanel.activeSelf);
        Press("IAPCanvas(Clone)/BuyCredits");
        Assert.True(canvas.PurchaseCreditsPanel.activeSelf);
        Press("IAPCanvas(Clone)/PurchaseCreditsPanel/Close");
        Assert.False(canvas.PurchaseCreditsPanel.activeSelf);

        Press("IAPCanvas(Clone)/Back");
        // Back closes the canvas only after a delay: it still exists at 0.4 s and is gone by 0.6
        // s.
        Engine.Run(0.4f);
        Assert.True(canvas);
        Engine.Run(0.2f);
        Assert.False(canvas);
    }

    [Fact]
    public void IAPButtonsMarkedForStandaloneAreHiddenOrDisabled()
    {
        // Each flag takes effect as soon as the button is made: one deactivates its object, the
        // other turns off its Button.
        var hidden = Make<IAPCanvasButton>(b => b.hideOnStandalone = true);
        var disabled = Make<IAPCanvasButton>(b => b.disableOnStandalone = true);
        Assert.False(hidden.gameObject.activeSelf);
        Assert.False(disabled.GetComponent<Button>().enabled);
    }

    [Fact]
    public void TheMenusPrivacyPolicyOpensAndClosesAfterTheBackButtonsSound()
    {
        var ui = Menu();
        Press("MainMenu(Clone)/Panel/Privacy");
        Press("PrivacyCanvas(Clone)/Back");
        Engine.Run(0.4f);
        // As with the credits canvas, the privacy canvas outlives the press by 0.4 s but not by
        // 0.6 s.
        Assert.True(ui.privacyCanvasInstance);
        Engine.Run(0.2f);
        Assert.False(ui.privacyCanvasInstance);
    }

    [Fact]
    public void TheAccountScreensPrivacyButtonOpensItsOwnScreenAndBackClosesIt()
    {
        BootToLogin();
        Press("UserManager/UserPrivacy");
        Assert.NotNull(GameObject.Find("PrivacyScreen(Clone)"));
        Press("PrivacyScreen(Clone)/Back");
        Engine.Run(0.6f);
        Assert.Null(GameObject.Find("PrivacyScreen(Clone)"));
    }

    static (InfoWindow, ShopActions) PayPalShop()
    {
        Menu();
        Press("MainMenu(Clone)/Panel/Credits");
        Press("IAPCanvas(Clone)/BuyCredits");
        Engine.Frame();
        return (InfoWindow.inst, ShopActions.inst);
    }

    [Fact]
    public void ThePayPalShopShowsItsLoadingErrorSincePaymentIsNeverAuthorized()
    {
        var (info, shop) = PayPalShop();
        Assert.True(info.window.activeSelf);
        Assert.Equal("Loading the shop...", info.infoText.text);
        Engine.Run(1.1f);
        // With no token the loading message gives way to the error, and the window stays up over a
        // hidden shop panel.
        Assert.Equal("The shop could not be loaded. Please try again later.", info.infoText.text);
        Assert.True(info.window.activeSelf);
        Assert.False(shop.shopPanel.activeSelf);
    }

    [Fact]
    public void AnAuthorizedPayPalShopOpensAndHidesItsWindow()
    {
        var (info, shop) = PayPalShop();
        // An access token on the authorization response is what lets the shop open.
        Object.FindObjectOfType<GetAuthorization>().API_Success.access_token = "test-token";
        Engine.Run(1.1f);
        Assert.True(shop.shopPanel.activeSelf);
        Assert.False(info.window.activeSelf);
    }
}
