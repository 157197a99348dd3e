/*
 * Builds single UI controls in isolation with Make, Ui and Set, which add components and set
 * private fields by name. The tests drive each control by calling its handlers or firing onClick,
 * and advance the Engine clock where a control animates. They then check visible state: canvas
 * group alpha, active children, slider and scrollbar values, and lines written to Engine.log.
 */
using System.Collections.Generic;
using System.Linq;
using BranoTia.SubmarineSlots.Components;
using BranoTia.Utility;
using SolvoNix;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static UiHelpers;

public class ControlTests : TestBase
{
    [Fact]
    public void UnitCounterShowsItsMaximumAndTurnsPipsOffAndOn()
    {
        // All twenty pips start on, so the checks below show that MaxUnits hides the extra pips
        // and Deplete switches a pip off.
        var counter = Make<UnitCounter>(c => { for (int i = 0; i < 20; i++) Ui<Toggle>("Pip" + i, c).isOn = true; });
        var pips = counter.GetComponentsInChildren<Toggle>(true);
        counter.MaxUnits = 5;
        Assert.Equal(5, pips.Count(p => p.gameObject.activeSelf));
        // From 5 units, Deplete succeeds, leaves 4 and clears the first pip. One Restore brings
        // that pip back, and a second Restore at the maximum returns false.
        Assert.True(counter.Deplete());
        Assert.Equal(4, counter.CurrentUnits);
        Assert.False(pips[0].isOn);
        Assert.True(counter.Restore());
        Assert.True(pips[0].isOn);
        Assert.False(counter.Restore());
    }

    [Fact]
    public void ToggleSliderSwapsItsButtonsAndReportsTheToggledValue()
    {
        ToggleSlider toggle = null;
        ButtonGroup on = null, off = null;
        Slider slider = null;
        Engine.Build(() =>
        {
            on = Ui<ButtonGroup>("On");
            off = Ui<ButtonGroup>("Off");
            slider = Ui<Slider>("Slider");
            slider.value = 0.3f;
            toggle = Ui<ToggleSlider>("Toggle").Set("_slider", slider).Set("_onButton", on).Set("_offButton", off);
        });
        // Before any input, both the live value and the toggled value mirror the slider's 0.3.
        Assert.Equal((0.3f, 0.3f), (toggle.value, toggle.ToggledValue));
        var seen = new List<string>();
        toggle.OnToggle.AddListener(v => seen.Add("toggle " + v));
        toggle.OnSlider.AddListener(v => seen.Add("slider " + v));
        toggle.OnToggledValueChanged.AddListener(v => seen.Add("value " + v));
        slider.value = 0.5f;
        on.onClick.Invoke();
        Engine.Run(0.2f);
        // Moving the slider fires OnSlider and then OnToggledValueChanged with 0.5. Clicking the
        // on button switches the toggle off, firing OnToggle with False and reporting a toggled
        // value of 0.
        Assert.Equal(new[] { "slider 0.5", "value 0.5", "toggle False", "value 0" }, seen);
        // After the 0.2 s fade, the on button's group is hidden and the off button's group is
        // shown.
        Assert.Equal(0f, on.Group.alpha);
        Assert.Equal(1f, off.Group.alpha);
        Assert.False(toggle.IsOn);
        off.onClick.Invoke();
        // Switching back on restores the slider's 0.5 rather than the 0 reported while off.
        Assert.Equal(0.5f, toggle.ToggledValue);
    }

    [Fact]
    public void UpgradeButtonPricesByLevelAndGreysOutAtTheTop()
    {
        CanvasGroup active = null, inactive = null;
        var button = Make<UpgradeButton>(b => b.Set("creditsLabel", Ui<TextMeshProUGUI>("Label", b)).Set("baseCost", 10)
            .Set("_activeGroup", active = Ui<CanvasGroup>("Active", b)).Set("_inactiveGroup", inactive = Ui<CanvasGroup>("Inactive", b)));
        UpgradeButton clicked = null;
        button.OnClick += b => clicked = b;
        button.SetCost(3);
        // A base cost of 10 at level 3 gives 10 × 3 = 30.
        Assert.Equal("30 Credits", button.CreditsLabel);
        Assert.Equal(30, button.GetCost());
        Assert.Equal((1f, 0f), (active.alpha, inactive.alpha));
        button.SetCost(10);
        // At level 10 the button goes inactive and shows its inactive group, yet a click still
        // reaches OnClick.
        Assert.False(button.Active);
        Assert.Equal((0f, 1f), (active.alpha, inactive.alpha));
        button.GetComponent<Button>().onClick.Invoke();
        Assert.Same(button, clicked);
    }

    [Fact]
    public void ImageShowsOneOfItsSprites()
    {
        var sprites = new List<Sprite> { new Sprite(), new Sprite() };
        var random = Make<ImageRandomSprite>(r => r.Set("sprites", sprites));
        Assert.Contains(random.GetComponent<Image>().sprite, sprites);
    }

    [Fact]
    public void QuantityRowShrinksToItsScaleOfTheStartHeight()
    {
        var row = Make<PurchaseItemToggle>(p => { var rt = p.gameObject.AddComponent<RectTransform>(); rt.sizeDelta = new Vector2(200f, 50f); rt.localScale = Vector3.one * 2f; });
        Engine.Frame();
        var rect = (RectTransform)row.transform;
        // Starting from a 200 by 50 rect at scale 2, after one frame the height is 40 and the
        // scale is reset to one.
        Assert.Equal(40f, rect.rect.height);
        Assert.Equal(Vector3.one, rect.localScale);
    }

    [Fact]
    public void HoldingTheScrollButtonScrollsToTheEndAndReleasingStops()
    {
        var scrollbar = Make<Scrollbar>();
        var other = Make<Button>(b => b.interactable = false);
        var incrementer = Make<ScrollbarIncrementer>(s => { s.m_Scrollbar = scrollbar; s.m_OtherButton = other; });
        incrementer.OnPointerDown(true);
        // After being held with true for 1.2 s, the scrollbar reaches 1. At that end this button
        // is made non-interactable and the other button becomes interactable.
        Engine.Run(1.2f);
        Assert.Equal(1f, scrollbar.value);
        Assert.False(incrementer.GetComponent<Button>().interactable);
        Assert.True(other.interactable);
        incrementer.OnPointerUp();
        incrementer.OnPointerDown(false);
        Engine.Run(0.25f);
        incrementer.OnPointerUp();
        float value = scrollbar.value;
        Engine.Run(0.25f);
        // A quarter second held the other way brings the value down into 0.7 to 0.8, and after
        // release it stays put.
        Assert.InRange(value, 0.7f, 0.8f);
        Assert.Equal(value, scrollbar.value);
    }

    [Fact]
    public void TabButtonShowsOnlyItsTab()
    {
        var tabs = new List<GameObject> { new GameObject("A"), new GameObject("B"), new GameObject("C") };
        var button = Make<SelectedTabHighlight>(t => { t.tabs = tabs; t.myTab = tabs[1]; });
        button.GetComponent<Button>().onClick.Invoke();
        // Only the button's own tab, the second one, stays active.
        Assert.Equal(new[] { false, true, false }, tabs.Select(t => t.activeSelf));
    }

    [Fact]
    public void ShopStripPagesOneItemAtATimeThroughTheSlots()
    {
        var shop = Make<ShopItemManager>(s =>
        {
            s.items = new List<GameObject>();
            s.positions = new List<Vector3>();
            for (int i = 0; i < 8; i++) Ui<RectTransform>("Item" + i, s).localPosition = new Vector3(i * 100f, 0f, 0f);
        });
        Engine.Frame();
        // Of eight items laid out 100 apart, five are shown at once.
        Assert.Equal(5, shop.items.Count(i => i.activeSelf));
        shop.OnRight();
        Assert.False(shop.items[0].activeSelf);
        Assert.True(shop.items[5].activeSelf);
        // Paging right hides item 0 and shows item 5 in the fifth slot, at x 400.
        Assert.Equal(new Vector3(400f, 0f, 0f), shop.items[5].transform.position);
        shop.OnLeft();
        shop.OnLeft();
        Assert.True(shop.items[0].activeSelf);
        Assert.False(shop.items[5].activeSelf);
        // Two steps left bring item 0 back to the origin and hide item 5 again.
        Assert.Equal(Vector3.zero, shop.items[0].transform.position);
    }

    [Theory]
    [InlineData(Slider.Direction.LeftToRight, -1f)]
    [InlineData(Slider.Direction.RightToLeft, 1f)]
    public void DraggingTheMinHandleSetsTheLowValue(Slider.Direction direction, float side)
    {
        RectTransform area = null, min = null, max = null;
        var range = Make<RangeSlider>(r =>
        {
            r.Set("m_Direction", direction);
            area = Ui<RectTransform>("Area", r);
            area.sizeDelta = new Vector2(300f, 20f);
            min = Ui<RectTransform>("Min", area);
            max = Ui<RectTransform>("Max", area);
            min.sizeDelta = max.sizeDelta = new Vector2(10f, 20f);
            r.Set("_minHandle", min).Set("_maxHandle", max).Set("_rangeArea", Ui<RectTransform>("Range", area)).Set("_max", 10f);
        });
        range.Value = new Vector2(0f, 10f);
        // The pointer goes down at the low end of the 300-wide area and drags 75 units, a quarter
        // of the width. The low end is the left for LeftToRight and the right for RightToLeft. The
        // low value therefore moves from 0 to a quarter of 10, which is 2.5.
        range.OnPointerDown(new PointerEventData { position = new Vector2(side * 150f - 5f, 0f) });
        range.OnDrag(new PointerEventData { position = new Vector2(side * 75f - 5f, 0f) });
        Assert.Equal(new Vector2(2.5f, 10f), range.Value);
        // The min handle sits 75 from the centre on the low side, matching 2.5 of 10 across 300.
        // The max handle stays at the high edge, 150 from the centre.
        Assert.Equal(side * 75f, min.anchoredPosition.x);
        Assert.Equal(side * -150f, max.anchoredPosition.x);
    }

    [Fact]
    public void LinkButtonOpensItsAddress()
    {
        var link = Make<URLClick>(u => u.URL = "https://example.org/privacy");
        link.GetComponent<Button>().onClick.Invoke();
        Assert.Contains(Engine.log, l => l.Contains("https://example.org/privacy"));
    }

    [Fact]
    public void QuitButtonQuitsAtOnce()
    {
        Make<SolvoNix.QuitGameButton>().GetComponent<Button>().onClick.Invoke();
        Assert.Contains("Quitting elegantly...", Engine.log);
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void PrivacyButtonShowsOnlyWhileAUserScreenIsUp()
    {
        Canvas login = null;
        var button = Make<Image>(i =>
        {
            var b = i.gameObject.AddComponent<UserPrivacyPolicyButton>();
            b.buttonText = Ui<Text>("Label", b);
            login = Ui<Canvas>("Login");
            login.enabled = false;
            b.canvases = new[] { Ui<Canvas>("Other"), login };
            b.canvases[0].enabled = false;
        }).GetComponent<UserPrivacyPolicyButton>();
        Engine.Frame();
        Assert.False(button.GetComponent<Button>().enabled);
        Assert.False(button.buttonText.enabled);
        login.enabled = true;
        Engine.Run(0.3f);
        // Enabling the login canvas alone is enough: within 0.3 s the button, its image and its
        // label all show.
        Assert.True(button.GetComponent<Button>().enabled);
        Assert.True(button.GetComponent<Image>().enabled);
        Assert.True(button.buttonText.enabled);
    }
}
