/*
 * Checks small UI label components one at a time. Each test makes one component with Make, fills
 * its private fields through Set or its public fields, changes an input such as a fill amount,
 * slider value or alpha, steps frames, and asserts the text or colour the component writes.
 */
using AOFL.Promises.V1.States;
using BranoTia.SubmarineSlots.Components;
using BranoTia.Utility;
using Elona;
using Elona.Slot;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UiHelpers;

public class LabelTests : TestBase
{
    [Fact]
    public void AppVersionShowsTheBuildVersionWithItsStageMark()
    {
        var version = Make<DisplayAppVersion>();
        Engine.Frame();
        // The default build appends ɑ to Application.version. With isBeta and overrideAppVersion
        // set, a fixed version string marked ᵦ is shown instead.
        Assert.Equal("v" + Application.version + "ɑ", version.versionText.text);
        version.isBeta = true;
        version.overrideAppVersion = true;
        Engine.Frame();
        Assert.Equal("v1.00.000.001ᵦ", version.versionText.text);
    }

    [Fact]
    public void MeterAndBarLabelsShowTheFillAsAPercentage()
    {
        var meter = Make<ProgressMeter>(m => { m.MeterImage = Ui<Image>("Fill"); m.MeterLabel = Ui<Text>("Label"); });
        var bar = Make<SolvoNix.ProgressBar>(b => b.Set("loadingProgressBar", Ui<Image>("Bar")).Set("loadingProgressValue", Ui<Text>("Value")));
        meter.MeterImage.fillAmount = 0.456f;
        bar.SetPercentage(99.9f);
        Engine.Frame();
        // A fill of 0.456 is shown as 46, rounded and without a percent sign, while 99.9 on the
        // progress bar is cut to 99%.
        Assert.Equal("46", meter.MeterLabel.text);
        Assert.Equal("99%", bar.LoadingProgressValue.text);
        bar.Reset();
        Engine.Frame();
        Assert.Equal("0%", bar.LoadingProgressValue.text);
    }

    [Fact]
    public void FpsCounterSettlesOnTheFrameRate()
    {
        var label = Make<TextMeshProUGUI>(t => t.gameObject.AddComponent<FPSDisplay>());
        Engine.Run(2f);
        // The 2 s run lets the counter settle on the simulated rate of 60 frames per second.
        Assert.Equal("FPS: 60", label.text);
    }

    [Fact]
    public void SliderValueIsWrittenInItsFormatOrPlainWhenItHasNone()
    {
        var slider = Make<Slider>(s => s.maxValue = 100f);
        var label = Make<ShowSliderValue>(s => s.Set("_slider", slider).Set("_format", "{0}%")).GetComponent<Text>();
        var plain = Make<ShowSliderValue>(s => s.Set("_slider", slider).Set("_format", "")).GetComponent<Text>();
        // ShowSliderValue updates when the value changes, with no frame step needed; an empty
        // format writes the bare number.
        Assert.Equal("0%", label.text);
        slider.value = 42f;
        Assert.Equal("42%", label.text);
        Assert.Equal("42", plain.text);
    }

    [Fact]
    public void TextAndButtonTakeTheAlphaOfTheirParentImage()
    {
        var panel = Object.Instantiate(Engine.Prefab("Panel", g => g.AddComponent<SolvoNix.MatchImageAlpha>().Set("parentImage", g.AddComponent<Image>())
            .Set("textObject", Ui<Text>("Label", g.transform)).Set("buttonObject", Ui<Image>("Button", g.transform))));
        panel.GetComponent<Image>().color = new Color(1, 1, 1, 0.3f);
        Engine.Frame();
        // Alpha 0.3 on the parent image reaches both the text and the button image after one
        // frame.
        Assert.Equal(0.3f, panel.GetComponentInChildren<Text>().color.a);
        Assert.Equal(0.3f, panel.transform.Find("Button").GetComponent<Image>().color.a);
    }

    [Fact]
    public void StatMeterCapsItsValueAndAnimatesItsFill()
    {
        var meter = Make<StatMeter>(m => m.Set("_valueMask", Ui<Image>("Mask")).Set("_countLabel", Ui<TextMeshProUGUI>("Count")));
        var mask = Object.FindObjectOfType<Image>();
        var label = Object.FindObjectOfType<TextMeshProUGUI>();
        // SetValue(15) is capped at 10, so the label reads 10 and the mask is full.
        // AnimateValue(5) sets the label at once but eases the mask from 1 toward 5/10 = 0.5, and
        // its promise resolves between 0.5 s and 1.1 s.
        meter.SetValue(15);
        Assert.Equal("10", label.text);
        Assert.Equal(1f, mask.fillAmount);
        var done = meter.AnimateValue(5);
        Assert.Equal("5", label.text);
        Engine.Run(0.5f);
        Assert.Equal(PromiseState.Pending, done.State);
        Assert.InRange(mask.fillAmount, 0.51f, 0.99f);
        Engine.Run(0.6f);
        Assert.Equal(PromiseState.Resolved, done.State);
        Assert.Equal(0.5f, mask.fillAmount);
    }

    [Fact]
    public void MoneyPopupSizesItsTextsThenFadesRisesAndGoesAway()
    {
        var popup = Make<ElosEffectMoney>(e =>
        {
            e.textAmount = Ui<Text>("Amount", e);
            e.textHint = Ui<Text>("Hint", e);
            e.cg = e.gameObject.AddComponent<CanvasGroup>();
        });
        // SetText(100) sets the amount and hint font sizes to 80 and 56. Play(50, 1) raises the
        // popup by up to 50 units over about a second, keeps alpha near 1 at the halfway point,
        // and destroys the popup by 1.12 s.
        popup.SetText(100, "Win");
        Assert.Equal("100", popup.textAmount.text);
        Assert.Equal(80, popup.textAmount.fontSize);
        Assert.Equal(56, popup.textHint.fontSize);
        float y = popup.transform.localPosition.y;
        popup.Play(50f, 1f);
        Engine.Run(0.5f);
        Assert.InRange(popup.cg.alpha, 0.95f, 1f);
        Assert.InRange(popup.transform.localPosition.y, y + 25f, y + 50f);
        Engine.Run(0.62f);
        Assert.False(popup);
    }

    [Fact]
    public void LanguageSwitchPicksTheJapaneseText()
    {
        // Lang is static, so the finally block sets it back to English for later tests even when
        // an assertion fails.
        Assert.Equal("yes", Lang.Get("yes", "はい"));
        Lang.ToggleLanguage();
        try
        {
            Assert.True(Lang.isJP);
            Assert.Equal("はい", Lang.Get("yes", "はい"));
        }
        finally { Lang.current = Lang.ID.EN; }
    }
}
