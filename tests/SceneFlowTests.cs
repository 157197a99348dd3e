/*
 * Checks scene loading and the splash and fade screens against the simulated engine clock. Loader
 * registers two test scenes and builds a SceneLoader with a loading canvas, a progress bar and a
 * linear fade curve. It counts eventLoadSuccess in loaded, which the tests poll with RunUntil. The
 * splash and fader tests read image colour at fixed times to pin down how long each phase lasts.
 */
using SolvoNix;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneFlowTests : TestBase
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this count starts at zero every time.
    /// </summary>
    int loaded;

    static string Active => SceneManager.GetActiveScene().name;

    SceneLoader Loader()
    {
        Engine.AddScene(1, "One", () => new GameObject("InOne"));
        Engine.AddScene(2, "Two", () => new GameObject("InTwo"));
        var loader = Make<SceneLoader>(l =>
        {
            l.loadingCanvas = UiHelpers.Ui<Canvas>("Loading", l);
            l.loadingCanvas.gameObject.AddComponent<CanvasGroup>();
            l.loadingCanvas.enabled = false;
            l.progressBar = UiHelpers.Ui<Slider>("Bar", l.loadingCanvas);
            l.fadeTime = 0.5f;
            // Tangents of 1 at both ends make the curve a straight line from 0 to 1, so alpha
            // grows in proportion to the elapsed fade time.
            l.fadeInCurve = new AnimationCurve(new Keyframe(0, 0, 1, 1), new Keyframe(1, 1, 1, 1));
            l.eventLoadSuccess.AddListener(() => loaded++);
        });
        // Kept across loads; otherwise the first scene change would destroy the loader and its
        // canvas partway through.
        Object.DontDestroyOnLoad(loader.gameObject);
        Engine.Frame();
        return loader;
    }

    [Fact]
    public void ALoadFadesTheLoadingScreenInForFadeTimeThenActivatesTheSceneAndHidesIt()
    {
        // timeScale is zeroed before the loader starts, to show that the loader resets it to 1.
        Time.timeScale = 0;
        var loader = Loader();
        Assert.Equal(1, Time.timeScale);
        loader.LoadSceneByIndex(1);
        Engine.Run(0.4f);
        Assert.True(loader.loadingCanvas.enabled);
        // 0.4 s into a 0.5 s linear fade gives an alpha of 0.8.
        Assert.InRange(loader.loadingCanvas.GetComponent<CanvasGroup>().alpha, 0.75f, 0.85f);
        // The target scene is not active yet; it is expected only after the fade-in, within the
        // next 0.3 s.
        Assert.Equal("Untitled", Active);
        Assert.True(Engine.RunUntil(() => loaded == 1, 0.3f));
        Assert.Equal("One", Active);
        Assert.Equal(1f, loader.progressBar.value);
        loader.OnHideLoadingScreen();
        // The hide fade lasts 0.5 s: at 0.45 s the canvas is still enabled, and by 0.55 s it is
        // off.
        Engine.Run(0.45f);
        Assert.True(loader.loadingCanvas.enabled);
        Engine.Run(0.1f);
        Assert.False(loader.loadingCanvas.enabled);
    }

    [Fact]
    public void ASilentLoadShowsNoLoadingScreen()
    {
        var loader = Loader();
        loader.LoadSceneByIndexSilent(2);
        Assert.True(Engine.RunUntil(() => loaded == 1, 0.2f));
        Assert.Equal("Two", Active);
        Assert.False(loader.loadingCanvas.enabled);
    }

    [Fact]
    public void ScenesLoadByNameAndAdditively()
    {
        var loader = Loader();
        loader.LoadSceneByName("Two");
        Assert.True(Engine.RunUntil(() => loaded == 1, 1f));
        Assert.Equal("Two", Active);
        // An additive load keeps Two's objects, so both InOne and InTwo must exist afterwards.
        loader.LoadSceneAdditive(1);
        Assert.True(Engine.RunUntil(() => loaded == 2, 1f));
        Assert.True(GameObject.Find("InOne") && GameObject.Find("InTwo"));
    }

    [Fact]
    public void AnOlderLoaderDestroyedLeavesTheNewerOneAsTheInstance()
    {
        var older = Loader();
        // The copy is a second loader. Once the original is destroyed, instance is expected to
        // point at the copy rather than be left cleared.
        var newer = Object.Instantiate(older);
        Object.Destroy(older.gameObject);
        Engine.Frame();
        Assert.True(SceneLoader.instance == newer);
    }

    [Fact]
    public void TheSplashFadesInHoldsFadesOutThenRunsItsCallbacks()
    {
        Image image = null;
        var splash = Make<SplashScreen>(s =>
        {
            s.fadeObjects.Add(image = s.gameObject.AddComponent<Image>());
            // Delay 0.5 s, fade-in 2 s, hold 1 s, fade-out 1 s. At 1.5 s the fade-in is half done
            // (red 0.5). At 3 s the image is holding at white. At 4 s the fade-out is half done.
            // Just after 4.5 s SelfDestruct has run.
            s.startDelay = 0.5f; s.fadeInTime = 2; s.DisplayTime = 1; s.fadeOutTime = 1;
            s.fadeInGradient = UiHelpers.Gradient(Color.black, Color.white);
            s.fadeOutGradient = UiHelpers.Gradient(Color.white, Color.black);
            s.startupCalls.Add(new CallbackTrigger { targetBehavior = s, callbackMethod = "Begin" });
            s.fadeOutCompleteCalls.Add(new CallbackTrigger { targetBehavior = s, callbackMethod = "SelfDestruct" });
        });
        Engine.Run(1.5f);
        Assert.InRange(image.color.r, 0.4f, 0.6f);
        Engine.Run(1.5f);
        Assert.True(image.color.r > 0.95f);
        Engine.Run(1f);
        Assert.InRange(image.color.r, 0.4f, 0.6f);
        Assert.True(splash);
        Engine.Run(0.55f);
        Assert.False(splash);
    }

    [Fact]
    public void TheScreenFaderClearsHoldsThenFadesToBlackAndLoadsTheNextScene()
    {
        Engine.AddScene(1, "Next", () => { });
        var image = Make<Image>(i =>
        {
            i.color = Color.black;
            var fade = i.gameObject.AddComponent<ScreenFadeInOut>();
            fade.DisplayTime = 1;
            fade.NextScene = "Next";
        });
        // Timeline: still fully black at 1 s, then cleared and disabled by 2.6 s. After the 1 s
        // display the image is re-enabled and darkening by 3.8 s, before Next loads.
        Engine.Run(1f);
        Assert.Equal(1f, image.color.a);
        Engine.Run(1.6f);
        Assert.False(image.enabled);
        Assert.Equal(Color.clear, image.color);
        Engine.Run(1.2f);
        Assert.True(image.enabled);
        Assert.True(image.color.a > 0.1f);
        Assert.True(Engine.RunUntil(() => Active == "Next", 3f));
        // The next scene must be loaded exactly once, not again on each frame after the fade ends.
        Assert.Single(Engine.log, l => l.StartsWith("Loaded scene Next"));
    }

    [Fact]
    public void TheScreenFaderCanWaitForItsMusicAndDropThePreloadCanvas()
    {
        var preload = new GameObject("Preload");
        // 441000 samples at 44100 Hz make a ten-second clip. It is not played on awake, so the
        // fader has to wait for it.
        var music = Make<AudioSource>(s => { s.playOnAwake = false; s.clip = AudioClip.Create("Theme", 441000, 1, 44100, false); });
        var image = Make<Image>(i =>
        {
            i.color = Color.black;
            // The private serialized fields are set by name: wait for the music, the source to
            // watch, and the preload canvas to drop.
            i.gameObject.AddComponent<ScreenFadeInOut>().Set("m_waitForAudioSource", true).Set("m_audioSource", music).Set("m_preloadCanvas", preload.transform);
        });
        // With the music silent, 1.5 s passes with the screen black and the preload object alive.
        // Once Play starts, the object is gone and the fade has begun within 0.35 s.
        Engine.Run(1.5f);
        Assert.True(preload);
        Assert.Equal(1f, image.color.a);
        music.Play();
        Engine.Run(0.35f);
        Assert.False(preload);
        Assert.True(image.color.a < 1f);
    }
}
