/*
 * Tests the UI transition components (canvas-group fades, gradient colour on graphics and
 * TextMeshPro text, a text colour fade, and blinking) by running the engine for fixed times and
 * sampling colour or alpha in between. Most fixtures use the Linear curve or a black-to-white
 * gradient, so the red or alpha channel can be read directly as fraction of the cycle elapsed.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using SolvoNix;
using Xunit;
using static UiHelpers;

public class TransitionTests : TestBase
{
    /// <summary>
    /// Each key has tangents of 1, so the curve returns its own time between 0 and 1; a sample such
    /// as 0.5 gives 0.5.
    /// </summary>
    static AnimationCurve Linear() => new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));

    [Fact]
    public void CanvasGroupFadesInOverItsTransitionTimeThenReports()
    {
        int done = 0;
        var t = Make<CanvasGroupTransition>(c =>
        {
            // The Canvas starts disabled, so the assertion after one second shows that the
            // transition switched it on.
            c.gameObject.AddComponent<Canvas>().enabled = false;
            c.canvasGroup = c.gameObject.AddComponent<CanvasGroup>();
            c.transitionTime = 2f;
            c.alphaCurve = Linear();
            c.onTransitionCompelte.AddListener(() => done++);
        });
        // At 1 s of a 2 s fade, alpha should be near 0.5 and nothing reported yet; by 2.1 s alpha
        // is 1 and completion has fired once.
        Engine.Run(1f);
        Assert.True(t.GetComponent<Canvas>().enabled);
        Assert.InRange(t.canvasGroup.alpha, 0.45f, 0.55f);
        Assert.Equal(0, done);
        Engine.Run(1.1f);
        Assert.Equal(1f, t.canvasGroup.alpha);
        Assert.Equal(1, done);
    }

    [Fact]
    public void EnablingTheTransitionAgainReplaysTheFade()
    {
        var t = Make<CanvasGroupTransition>(c =>
        {
            c.enableCanvasOnStart = false;
            c.canvasGroup = c.gameObject.AddComponent<CanvasGroup>();
            c.alphaCurve = Linear();
        });
        var enabler = Make<EnableCanvasGroupTransition>(e => e.canvasGroupObject = t.gameObject);
        Engine.Run(1f);
        // The component is turned off after its first fade, and EnableCanvasGroup must restart it:
        // alpha back in mid range 0.25 s later shows the fade replayed.
        t.enabled = false;
        enabler.EnableCanvasGroup();
        Engine.Run(0.25f);
        Assert.InRange(t.canvasGroup.alpha, 0.4f, 0.6f);
    }

    [Fact]
    public void GraphicColourLoopsAlongItsGradientOncePerTransitionTime()
    {
        int laps = 0;
        var t = Make<GraphicColorTransition>(c =>
        {
            c.gameObject.AddComponent<Image>();
            // The list is left empty, yet the Image on the same object is the one expected to
            // change colour.
            c.graphics = new List<Graphic>();
            c.transitionTime = 0.5f;
            c.colorOverTime = Gradient(Color.black, Color.white);
            c.eventTransitionComplete.AddListener(() => laps++);
        });
        // 0.27 s into a 0.5 s lap is 54% along black-to-white, inside 0.4–0.6; after 1.12 s in
        // all, two full laps have completed.
        Engine.Run(0.27f);
        Assert.InRange(t.GetComponent<Image>().color.r, 0.4f, 0.6f);
        Engine.Run(0.85f);
        Assert.Equal(2, laps);
    }

    [Fact]
    public void OneShotGraphicColourFadesBeforeReachingItsEndColour()
    {
        int done = 0;
        var image = Make<Image>(i =>
        {
            var c = i.gameObject.AddComponent<GraphicColorTransition>();
            c.graphics = new List<Graphic> { i };
            // With endlessLoop off, the colour should stop on the gradient's end, white, and
            // completion fire once after the 2 s run.
            c.endlessLoop = false;
            c.transitionTime = 2f;
            c.colorOverTime = Gradient(Color.black, Color.white);
            c.eventTransitionComplete.AddListener(() => done++);
        });
        Engine.Run(1f);
        Assert.InRange(image.color.r, 0.45f, 0.55f);
        Assert.Equal(0, done);
        Engine.Run(1.1f);
        Assert.Equal(Color.white, image.color);
        Assert.Equal(1, done);
    }

    [Fact]
    public void TmproTextCyclesThroughItsColoursEveryCycleTime()
    {
        var text = Make<TextMeshProUGUI>(t =>
        {
            var f = t.gameObject.AddComponent<FadeCycleTMPro>();
            f.cycleTime = 2f;
            f.colorCycle = Gradient(Color.black, Color.white);
        });
        // At 1 s of a 2 s cycle red is near 0.5. At 2.5 s it is 0.2–0.3: 0.5 s into the second
        // cycle, so 0.25. That shows each cycle restarts from black and does not run back from
        // white.
        Engine.Run(1f);
        Assert.InRange(text.color.r, 0.45f, 0.55f);
        Engine.Run(1.5f);
        Assert.InRange(text.color.r, 0.2f, 0.3f);
    }

    [Fact]
    public void TextShowsItsStartColourThenEasesTowardTheFadeColour()
    {
        // The Text is set black during setup, but after 0.9 s it should read white. By 2 s red
        // stays at 1 while green has dropped to between 0.2 and 0.5.
        var fade = Make<TextColorFade>(f => f.gameObject.AddComponent<Text>().color = Color.black);
        var text = fade.GetComponent<Text>();
        Engine.Run(0.9f);
        Assert.Equal(Color.white, text.color);
        Engine.Run(1.1f);
        Assert.InRange(text.color.g, 0.2f, 0.5f);
        Assert.Equal(1f, text.color.r);
    }

    [Fact]
    public void BlinkTogglesItsTargetWhileBlinkingAndLeavesItOnWhenStopped()
    {
        var canvas = Make<Canvas>();
        Image target = null;
        var blink = Make<BlinkComponent>(b =>
        {
            // The blinker is made a child of a canvas; the test at the end shows that, without
            // one, it turns itself off.
            b.transform.SetParent(canvas.transform);
            b.target = target = b.gameObject.AddComponent<Image>();
            b.doBlink = true;
        });
        // The target is on at 0.9 s, off at 1.2 s and on again at 1.7 s. After Disable it must
        // stay on for the 2 s that follow.
        Engine.Run(0.9f);
        Assert.True(target.enabled);
        Engine.Run(0.3f);
        Assert.False(target.enabled);
        Engine.Run(0.5f);
        Assert.True(target.enabled);
        Engine.Run(0.9f);
        blink.Disable();
        Engine.Run(2f);
        Assert.True(target.enabled);
    }

    [Fact]
    public void BlinkWithoutACanvasAboveItSwitchesItselfOff()
    {
        var blink = Make<BlinkComponent>(b => b.target = b.gameObject.AddComponent<Image>());
        // The object is already inactive when Make returns, so the check against the parent canvas
        // runs while the object is being built.
        Assert.False(blink.gameObject.activeSelf);
        Assert.Contains("No parent canvas assigned to Blink Component", Engine.log);
    }
}
