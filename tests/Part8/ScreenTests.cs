using SolvoNix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : TestBase
{
    static UIManager Screens()
    {
        BootToLogin();
        UIManager ui = null;
        Engine.Build(() =>
        {
            ui = new GameObject("UIManager").AddComponent<UIManager>();
            ui.adCanvasPrefab = Engine.Prefab("AdCanvas", g => g.AddComponent<Canvas>());
            ui.privacyCanvasPrefab = Engine.Prefab("PrivacyCanvas", g => g.AddComponent<Canvas>());
            ui.iapCanvasPrefab = Engine.Prefab("IAPCanvas", g =>
                g.AddComponent<IAPCanvas>().PurchaseCreditsPanel = new GameObject("PurchaseCreditsPanel"));
        });
        Engine.Frame();
        return ui;
    }

    // The button's click sound, half a second long, as it plays when the button is pressed.
    static AudioSource Click(Component button)
    {
        var audio = button.gameObject.AddComponent<AudioSource>();
        audio.clip = AudioClip.Create("Click", 22050, 1, 44100, false);
        audio.Play();
        return audio;
    }

    [Fact]
    public void TheIAPButtonOpensTheCreditsCanvasAndItsBackButtonClosesItAfterTheClick()
    {
        var ui = Screens();
        var button = Make<IAPCanvasButton>();
        button.OnButtonDown();
        Engine.Frame();
        var canvas = ui.iapCanvasInstance.GetComponent<IAPCanvas>();
        Assert.Same(canvas, IAPCanvas.Instance);
        Assert.False(canvas.PurchaseCreditsPanel.activeSelf);
        canvas.ShowCanvas();
        Assert.True(canvas.PurchaseCreditsPanel.activeSelf);
        Make<ShowIAPCanvas>().HideCanvas();
        Assert.False(canvas.PurchaseCreditsPanel.activeSelf);

        button.buttonAudio = Click(button);
        button.OnBackButtonDown();
        Engine.Run(0.4f);
        Assert.True(ui.iapCanvasInstance);
        Engine.Run(0.2f);
        Assert.False(ui.iapCanvasInstance);
    }

    [Fact]
    public void ShowIAPCanvasOpensTheCreditsCanvas()
    {
        var ui = Screens();
        Make<ShowIAPCanvas>().ShowCanvas();
        Assert.NotNull(ui.iapCanvasInstance.GetComponent<IAPCanvas>());
    }

    [Fact]
    public void IAPButtonsMarkedForStandaloneAreHiddenOrDisabled()
    {
        var hidden = Make<IAPCanvasButton>(b => b.hideOnStandalone = true);
        var disabled = Make<IAPCanvasButton>(b => b.disableOnStandalone = true);
        Assert.False(hidden.gameObject.activeSelf);
        Assert.False(disabled.GetComponent<Button>().enabled);
    }

    [Fact]
    public void TheAdButtonStartsHiddenOpensTheAdCanvasAndItsBackButtonClosesIt()
    {
        var ui = Screens();
        var button = Make<AdCanvasButton>();
        Assert.False(button.gameObject.activeSelf);
        button.gameObject.SetActive(true);
        button.OnButtonDown();
        Assert.True(ui.adCanvasInstance);
        button.buttonAudio = Click(button);
        button.OnBackButtonDown();
        Engine.Run(0.4f);
        Assert.True(ui.adCanvasInstance);
        Engine.Run(0.2f);
        Assert.False(ui.adCanvasInstance);
    }

    [Fact]
    public void ThePrivacyPolicyOpensAndClosesAfterTheBackButtonsSound()
    {
        var ui = Screens();
        var button = Make<PrivacyPolicyButton>();
        button.buttonAudio = button.gameObject.AddComponent<AudioSource>();
        button.buttonAudio.clip = AudioClip.Create("Back", 22050, 1, 44100, false);
        button.OnButtonClicked();
        Assert.True(ui.privacyCanvasInstance);
        button.OnBackButtonClicked();
        Assert.True(button.buttonAudio.isPlaying);
        Engine.Run(0.4f);
        Assert.True(ui.privacyCanvasInstance);
        Engine.Run(0.2f);
        Assert.False(ui.privacyCanvasInstance);
    }

    [Fact]
    public void APrivacyButtonWithItsOwnScreenOpensACopyOfIt()
    {
        var screen = Engine.Prefab("Privacy", g => g.AddComponent<Canvas>());
        Make<PrivacyPolicyButton>(b => b.guiPrefab = screen).OnButtonClicked();
        Assert.NotNull(GameObject.Find("Privacy(Clone)"));
    }

    static (ShopSettings, InfoWindow, ShopActions) PayPalShop()
    {
        Make<LocalizationManager>();
        var info = Make<InfoWindow>(w => { w.window = new GameObject("Window"); w.infoText = new GameObject("Info").AddComponent<Text>(); });
        var shop = Make<ShopActions>(s => s.shopPanel = new GameObject("ShopPanel"));
        shop.shopPanel.SetActive(false);
        info.window.SetActive(false);
        ShopSettings settings = null;
        Engine.Build(() => settings = new GameObject("Shop", typeof(GetAuthorization)).AddComponent<ShopSettings>());
        Engine.Frame();
        return (settings, info, shop);
    }

    [Fact]
    public void ThePayPalShopShowsItsLoadingErrorSincePaymentIsNeverAuthorized()
    {
        var (_, info, shop) = PayPalShop();
        Assert.True(info.window.activeSelf);
        Assert.Equal("Loading the shop...", info.infoText.text);
        Engine.Run(1.1f);
        Assert.Equal("The shop could not be loaded. Please try again later.", info.infoText.text);
        Assert.True(info.window.activeSelf);
        Assert.False(shop.shopPanel.activeSelf);
    }

    [Fact]
    public void AnAuthorizedPayPalShopOpensAndHidesItsWindow()
    {
        var (settings, info, shop) = PayPalShop();
        settings.GetComponent<GetAuthorization>().API_Success.access_token = "test-token";
        Engine.Run(1.1f);
        Assert.True(shop.shopPanel.activeSelf);
        Assert.False(info.window.activeSelf);
    }
}
