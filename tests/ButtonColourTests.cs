/*
 * Checks components that copy colour into UI graphics: from a button's tint state, from another
 * graphic, from an image's fill along a gradient, and into a shadow copy of a text. Each test
 * builds its objects and then lets a frame or a short run pass before it reads any colour.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SolvoNix;
using Xunit;
using static UiHelpers;

public class ButtonColourTests : TestBase
{
    /// <summary>
    /// ColorBlock is a struct, so it is copied out, changed and assigned back whole.
    /// </summary>
    static Button Tinted(Button b)
    {
        var colors = b.colors;
        colors.normalColor = Color.green;
        colors.highlightedColor = Color.yellow;
        colors.disabledColor = Color.red;
        b.colors = colors;
        return b;
    }

    [Fact]
    public void LabelsAndImagesFollowTheButtonsNormalAndDisabledTint()
    {
        Button button = null;
        Graphic graphic = null, image = null, tmp = null, label = null;
        Engine.Build(() =>
        {
            button = Tinted(Ui<Button>("Button"));
            graphic = Ui<Image>("Graphic", button);
            graphic.gameObject.AddComponent<GraphicUseButtonColor>();
            image = Ui<Image>("Image", button);
            image.gameObject.AddComponent<ImageUseButtonColor>().Set("sourceButton", button);
            tmp = Ui<TextMeshProUGUI>("Tmp", button);
            tmp.gameObject.AddComponent<TMProUseButtonColor>().Set("sourceButton", button);
            label = Ui<Text>("Label", button);
            // The label gets its tint from the ad button component on the button object, not from
            // a component of its own.
            button.gameObject.AddComponent<WatchRewardAdButton>().Set("labelText", label);
        });
        Engine.Frame();
        Assert.All(new[] { graphic, image, tmp, label }, g => Assert.Equal(Color.green, g.color));
        button.interactable = false;
        Engine.Frame();
        // Disabling the button should switch all four graphics to its disabled colour, red, within
        // one frame.
        Assert.All(new[] { graphic, image, tmp, label }, g => Assert.Equal(Color.red, g.color));
    }

    [Fact]
    public void TextMatchesTheButtonStateItIsToldAndDisabledWhileTheButtonIs()
    {
        var button = Tinted(Make<Button>());
        var match = Make<MatchButtonColor>(m => m.Set("m_Button", button));
        var text = match.GetComponent<Text>();
        // "over" is expected to select the highlighted colour, yellow.
        match.SetButtonState("over");
        Engine.Frame();
        Assert.Equal(Color.yellow, text.color);
        button.interactable = false;
        Engine.Frame();
        Assert.Equal(Color.red, text.color);
        // Disabling the button overrides the state that was set earlier.
        Assert.Equal(MatchButtonColor.ButtonStates.Disabled, match.ButtonState);
    }

    [Fact]
    public void MultiImageButtonTintsAllItsGraphicsWithThePressedThenSelectedColour()
    {
        Image child = null;
        var button = Make<MultiImageButton>(b =>
        {
            b.targetGraphic = b.gameObject.AddComponent<Image>();
            child = Ui<Image>("Icon", b);
        });
        button.OnPointerDown(new PointerEventData());
        Engine.Run(0.2f);
        // The tint shows on the canvas renderers, not on Graphic.color. After 0.2 s the child icon
        // should carry the pressed colour, just as the target graphic does.
        Assert.Equal(button.colors.pressedColor, child.canvasRenderer.GetColor());
        Assert.Equal(button.colors.pressedColor, button.targetGraphic.canvasRenderer.GetColor());
        button.OnSelect(new BaseEventData());
        button.OnPointerUp(new PointerEventData());
        Engine.Run(0.2f);
        // The button is selected before the pointer lifts, so on release the tint settles on the
        // selected colour.
        Assert.Equal(button.colors.selectedColor, child.canvasRenderer.GetColor());
    }

    [Fact]
    public void GraphicTakesItsSourcesAlphaOrItsWholeColour()
    {
        var source = Make<Image>(i => i.color = new Color(1f, 0f, 0f, 0.4f));
        var target = Make<Image>(i =>
        {
            i.color = Color.blue;
            // With alpha only, the blue stays and only the source's 0.4 alpha is taken.
            i.gameObject.AddComponent<GraphicUseGraphicColor>().Set("sourceGraphic", source).Set("alphaOnly", true);
        });
        Engine.Frame();
        Assert.Equal(new Color(0f, 0f, 1f, 0.4f), target.color);
        target.GetComponent<GraphicUseGraphicColor>().Set("alphaOnly", false).Set("blendColors", false);
        Engine.Frame();
        Assert.Equal(source.color, target.color);
    }

    [Fact]
    public void GraphicWithoutASourceBlendsInTheColourOfTheGraphicAboveIt()
    {
        var source = Make<Image>(i => i.color = new Color(0.25f, 0.25f, 0.25f, 0.5f));
        var target = Make<Image>(i =>
        {
            i.transform.SetParent(source.transform);
            i.color = new Color(0.5f, 0f, 0f, 0.5f);
            i.gameObject.AddComponent<GraphicUseGraphicColor>();
        });
        Engine.Run(0.2f);
        // Worked out: with no source set, the parent's colour is added channel by channel, so
        // (0.25,0.25,0.25,0.5) + (0.5,0,0,0.5) = (0.75,0.25,0.25,1).
        Assert.Equal(new Color(0.75f, 0.25f, 0.25f, 1f), target.color);
    }

    [Fact]
    public void ImageColourFollowsItsFillAlongTheGradient()
    {
        var image = Make<Image>(i =>
        {
            i.fillAmount = 0.25f;
            i.gameObject.AddComponent<ImageFillGradient>().gradient = Gradient(Color.black, Color.white);
        });
        Engine.Frame();
        // A fill of 0.25 on a black-to-white gradient gives grey 0.25 at full alpha.
        Assert.Equal(new Color(0.25f, 0.25f, 0.25f, 1f), image.color);
    }

    [Fact]
    public void ShadowTextMirrorsItsMasterInTheShadowColour()
    {
        var master = Make<Text>(t => { t.text = "Score"; t.alignment = TextAnchor.MiddleCenter; });
        var shadow = Make<ShadowText>(s => s.Set("MasterText", master));
        shadow.GetComponent<Shadow>().effectColor = Color.black;
        Engine.Frame();
        var text = shadow.GetComponent<Text>();
        Assert.Equal("Score", text.text);
        Assert.Equal(TextAnchor.MiddleCenter, text.alignment);
        // The text and alignment come from the master, while the colour comes from the Shadow
        // effect.
        Assert.Equal(Color.black, text.color);
    }
}
