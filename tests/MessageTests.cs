/*
 * Tests the on-screen message queue OSMMachine and the message factory OSMCreator. Messages enter
 * the static OSMQueue through the spawn event, the static NewOSM or the typed instance NewOSM.
 * They are shown one per delay as TextMeshPro children of the target canvas. Messages builds the
 * machine inside Engine.Build so that it is set up as part of a scene.
 */
using System.Linq;
using SolvoNix;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MessageTests : TestBase
{
    static OSMMachine Messages()
    {
        OSMMachine machine = null;
        Engine.Build(() => machine = Example.StoreKit.Messages());
        return machine;
    }

    [Fact]
    public void QueuedMessagesComeOutOldestFirstOnePerDelayEvenWhilePaused()
    {
        var hud = Messages().targetCanvas.transform;
        // With the time scale at zero, messages still come out, so the queue runs on unscaled
        // time.
        Time.timeScale = 0f;
        NotificationEvents.eventSpawnOSM.Invoke("Sonar contact", Color.yellow);
        OSMMachine.NewOSM("Hull breach", Color.red);
        // Only the older message is shown at 0.25 s. The second appears within the next 0.2 s, in
        // the order they were queued.
        Engine.Run(0.25f);
        Assert.Equal(1, hud.childCount);
        Engine.Run(0.2f);
        var texts = hud.GetComponentsInChildren<TextMeshProUGUI>();
        Assert.Equal(("Sonar contact", "Hull breach"), (texts[0].text, texts[1].text));
        // The given colour keeps its RGB, but its alpha is replaced with 0.8.
        Assert.Equal(new Color(1f, 0f, 0f, 0.8f), texts[1].color);
    }

    [Fact]
    public void AMessageSentOnceIsQueuedOnceAfterTheHudIsLoadedAgain()
    {
        // After the HUD is destroyed and built again, one event must queue exactly one message,
        // not one per machine ever built.
        Object.DestroyImmediate(Messages().gameObject);
        Messages();
        NotificationEvents.eventSpawnOSM.Invoke("Sonar contact", Color.yellow);
        Assert.Single(OSMMachine.OSMQueue);
    }

    [Fact]
    public void AMessageTypeGivesItsColour()
    {
        var machine = Messages();
        machine.NewOSM("Wreck found", OSMMachine.OSMType.DISCOVERY);
        machine.NewOSM("Picked up", OSMMachine.OSMType.PICKUP);
        var d = machine.discoveryColor;
        Assert.Equal(new Color(d.r, d.g, d.b, 0.8f), OSMMachine.OSMQueue[0].color);
        // The DISCOVERY type takes the machine's discoveryColor, and PICKUP gives black here, both
        // at alpha 0.8.
        Assert.Equal(new Color(0f, 0f, 0f, 0.8f), OSMMachine.OSMQueue[1].color);
    }

    [Fact]
    public void AFlyTextFloatsUpFadesAndGoesAway()
    {
        var hud = Messages().targetCanvas.transform;
        OSMMachine.NewOSM("+150", Color.green);
        Engine.Run(0.25f);
        var text = hud.GetComponentInChildren<TextMeshProUGUI>();
        float y = text.transform.localPosition.y;
        // By 1.95 s the text has risen and partly faded, and by 2.35 s it has been removed from
        // the canvas.
        Engine.Run(1.7f);
        Assert.True(text.transform.localPosition.y > y);
        Assert.InRange(text.color.a, 0.01f, 0.79f);
        Engine.Run(0.4f);
        Assert.Equal(0, hud.childCount);
    }

    [Fact]
    public void TheMessageFactoryPutsAnOutlinedTextOnItsPanel()
    {
        var panel = new GameObject("HUD", typeof(RectTransform));
        // With UsePath set, the creator finds its panel by the path "HUD". The frame after it lets
        // the creator finish its start-up before the first message.
        var creator = Make<OSMCreator>(c =>
        {
            (c.UsePath, c.PathToPanel, c.MessageText, c.FontSize, c.Color) = (true, "HUD", "Jackpot!", 48, Color.yellow);
        });
        Engine.Frame();
        creator.CreateMessage(new Vector2(100, 50));
        var text = panel.transform.Find("Jackpot!").GetComponent<Text>();
        Assert.Equal(("Jackpot!", 48, Color.yellow, true), (text.text, text.fontSize, text.color, text.resizeTextForBestFit));
        Assert.Equal(new Vector2(5, -5), text.GetComponent<Outline>().effectDistance);
        // The requested x of 100 comes out shifted by -480, while y stays 50.
        Assert.Equal(new Vector3(100 - 480, 50, 0), text.transform.localPosition);
        Assert.Equal(new Vector2(1, 96), ((RectTransform)text.transform).sizeDelta);
        Assert.NotNull(text.GetComponent<OnScreenMessage>());

        // A fixed seed makes the 20 random positions repeatable. Children 1 to 20 are used because
        // child 0 is the earlier message.
        Random.InitState(7);
        for (int i = 0; i < 20; i++) creator.RandomLocationMessage();
        var xs = Enumerable.Range(1, 20).Select(i => panel.transform.GetChild(i).localPosition.x).ToList();
        Assert.All(xs, x => Assert.InRange(x, -720, 720));
        // Every x lies within ±720, and the spread reaches past ±360 on both sides.
        Assert.True(xs.Min() < -360 && xs.Max() > 360);
    }
}
