/*
 * Exercises HUD components inside a simulated engine. Each test builds a canvas hierarchy in an
 * Engine.Build callback and wires a meter, timer, buff or pickup to an actor or timer. It then
 * advances time with Frame, Run or RunUntil and asserts on the text, fill amounts, enabled flags
 * and events that result. State such as health is changed only after at least one frame has run.
 * Listeners added to the static GameEvents are removed again within the test, so counts do not
 * carry over between tests.
 */
using BranoTia;
using SolvoNix;
using SolvoNix.Actors;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static Arena;

public class HudTests : ArenaTest
{
    [Fact]
    public void HealthMeterShowsThePlayersHealthAndEasesItsBar()
    {
        TextMeshProUGUI label = null;
        Image bar = null;
        Canvas hud = null;
        Engine.Build(() =>
        {
            // The meter is a child of the Hud canvas. The last assertion checks that this canvas
            // stays enabled, unlike the world-space canvases in the next test, which fade out.
            var meter = (hud = new GameObject("Hud").AddComponent<Canvas>()).Child("Health").AddComponent<CharacterStatMeter>();
            label = meter.Child("Label").AddComponent<TextMeshProUGUI>();
            bar = meter.Child("Bar").AddComponent<Image>();
            (meter.autoFindPlayer, meter.useWorldSpace, meter.sourceStat) = (true, false, ActorCharacterData.CharacterStats.Health);
            (meter.textFieldType, meter.textMeshProField) = (CharacterStatMeter.TextFieldType.TextMeshPro, label);
            (meter.progressMeterType, meter.progressMeterImage) = (CharacterStatMeter.ProgressMeterType.Image, bar);
        });
        // The frames before and after Hero() let the meter, which has autoFindPlayer set and no
        // actor, update both without and with a player before health changes.
        Engine.Frame();
        var hero = Hero();
        Engine.Frame();
        hero.character.health = 50;
        // 0.3 s gives the eased bar time to settle: 50 of 100 health gives fillAmount 0.5 and the
        // text 50% (50/100).
        Engine.Run(0.3f);
        Assert.Equal("50% (50/100)", label.text);
        Assert.Equal(0.5f, bar.fillAmount);
        Assert.True(hud.enabled);
    }

    [Fact]
    public void WorldSpaceMetersFadeOutOnceAndAnUncappedZeroShowsFull()
    {
        var hero = Hero();
        // A linear curve from 1 at time 0 to 0 at time 1, shared by both world-space meters, each
        // with fadeOutTime 2.
        var fade = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
        Canvas stat = null, info = null;
        TextMeshProUGUI label = null;
        RawImage glow = null;
        Engine.Build(() =>
        {
            (stat = new GameObject("Stat").AddComponent<Canvas>()).Add<CanvasGroup>();
            var meter = stat.Child("Score").AddComponent<CharacterStatMeter>();
            (label, glow) = (meter.Child("Label").AddComponent<TextMeshProUGUI>(), meter.Child("Glow").AddComponent<RawImage>());
            (meter.actor, meter.sourceStat, meter.fadeOutTime, meter.fadeOutCurve) = (hero, ActorCharacterData.CharacterStats.Score, 2, fade);
            (meter.textFieldType, meter.textMeshProField) = (CharacterStatMeter.TextFieldType.TextMeshPro, label);
            (meter.progressMeterType, meter.rawMeterImage, meter.reverseEval) = (CharacterStatMeter.ProgressMeterType.RawImage, glow, true);
            (info = new GameObject("Info").AddComponent<Canvas>()).Add<CanvasGroup>();
            var kills = info.Child("Kills").AddComponent<PlayerInfoMeter>();
            (kills.useWorldSpace, kills.fadeOutTime, kills.fadeOutCurve) = (true, 2, fade);
            // The Bare canvas holds meters with no text, image or fade settings; nothing is
            // asserted on it, so it only runs alongside the configured meters.
            var bare = new GameObject("Bare").AddComponent<Canvas>();
            bare.Child("Health").AddComponent<CharacterStatMeter>().actor = hero;
            bare.Child("Kills").AddComponent<PlayerInfoMeter>().useWorldSpace = true;
        });
        Engine.Frame();
        (hero.character.health, hero.readinessState) = (50, LucidActor.ReadinessStates.Inactive);
        Engine.Run(2.2f);
        // The score is 0 with no maximum, yet the text reads 100% (0/0), treated as full, and by
        // now the glow's alpha has reached 0.
        Assert.Equal("100% (0/0)", label.text);
        Assert.Equal(0, glow.color.a);
        foreach (var c in new[] { stat, info })
            Assert.True(!c.enabled && c.GetComponent<CanvasGroup>().alpha < 0.05f);
    }

    [Fact]
    public void RoundTimerShowsTheTimeLeftDrainsItsGaugeAndBlinksWhenLow()
    {
        TextMeshProUGUI time = null;
        Image gauge = null, warning = null;
        Engine.Build(() =>
        {
            var hud = new GameObject("Hud").AddComponent<Canvas>();
            // With quickTimerSeconds 10, about 4 to 5 s remain after Run(5), so the text matches
            // 0:04.x or 0:05.x and the gauge sits between 0.5 and 0.6.
            var timer = hud.Add<LucidTimer>(t => t.quickTimerSeconds = 10);
            time = hud.Child("Time").AddComponent<TextMeshProUGUI>();
            gauge = hud.Child("Gauge").AddComponent<Image>();
            warning = hud.Child("Warning").AddComponent<Image>();
            // The warning blinks 0.2 s on and 0.2 s off. After a further 3.5 s, about 1.5 s
            // remain, and each 0.5 s RunUntil window must see it switch off and then back on.
            warning.Add<BlinkComponent>(b => (b.target, b.onTime, b.offTime) = (warning, 0.2f, 0.2f));
            var colours = UiHelpers.Gradient(Color.green, Color.red);
            hud.Add<GameTimeWatcher>(w => (w.targetTimer, w.gaugeText, w.timeGauge, w.textGradient, w.gaugeGradient) = (timer, time, gauge, colours, colours));
        });
        Engine.Run(5);
        Assert.Matches(@"^0:0[45]\.\d$", time.text);
        Assert.InRange(gauge.fillAmount, 0.5f, 0.6f);
        Assert.True(warning.enabled);
        Engine.Run(3.5f);
        Assert.True(Engine.RunUntil(() => !warning.enabled, 0.5f));
        Assert.True(Engine.RunUntil(() => warning.enabled, 0.5f));
    }

    [Fact]
    public void HealthBuffHealsEverySecondDrainsItsFillAndARepeatExtendsIt()
    {
        Engine.Build(() => Manager());
        var hero = Hero();
        // BuffDisplay is the parent the buff prefabs are instantiated under; HasBuff returns the
        // active buff of a given type.
        var display = Make<BuffDisplay>();
        // Heal buff: 3 s duration, 5 health per tick, and its own Image as the fill that shows the
        // time left.
        var heal = Engine.Prefab("Heal", g => g.AddComponent<Image>().Add<PlayerBuff>(b =>
            (b.buffType, b.duration, b.valuePerTick, b.timeIndicator) = (PlayerBuff.BuffTypes.HEALTH, 3, 5, b.GetComponent<Image>())));
        int removed = 0;
        UnityAction<PlayerBuff> remove = b => removed++;
        GameEvents.eventRemoveBuff.AddListener(remove);
        Engine.Frame();
        hero.character.health = 50;
        var buff = Object.Instantiate(heal, display.transform).GetComponent<PlayerBuff>();
        Engine.Run(1.5f);
        Assert.Same(buff, display.HasBuff(PlayerBuff.BuffTypes.HEALTH));
        Assert.InRange(buff.timeIndicator.fillAmount, 0.6f, 0.75f);
        // A second Heal under the same display is destroyed within one frame instead of adding a
        // buff. Health goes from 50 to 75, five ticks of 5, and eventRemoveBuff fires once, when
        // the single buff ends.
        var repeat = Object.Instantiate(heal, display.transform);
        Engine.Frame();
        Assert.True(repeat == null);
        Engine.Run(3.5f);
        // The listener is removed before the assertions so that a failing assertion cannot leave
        // it attached to the static event.
        GameEvents.eventRemoveBuff.RemoveListener(remove);
        Assert.Equal(75, hero.character.health);
        Assert.Equal(1, removed);
        Assert.True(buff == null);
    }

    [Fact]
    public void PickupBobsWhereItLiesAndGivesItsBuffOnceToThePlayerWhoReachesItThenGoesAwayAfterItsSound()
    {
        // Messages returns the HUD whose shown text is later searched through Shown.
        var hud = Messages();
        var display = Make<BuffDisplay>();
        var cash = Engine.Prefab("Cash", g => g.AddComponent<Image>().Add<PlayerBuff>(b =>
            (b.buffType, b.valuePerTick, b.timeIndicator) = (PlayerBuff.BuffTypes.CURRENCY, 5, b.GetComponent<Image>())));
        GameObject crate = null;
        Rigidbody sub = null;
        Engine.Build(() =>
        {
            var manager = Manager();
            sub = manager.Child("Sub").AddComponent<Rigidbody>();
            sub.tag = "Player";
            sub.Add<Collider>();
            // The crate sits 5 units along z with its own Rigidbody. Its Item child has a trigger
            // collider, a renderer and the cash buff worth 5.
            crate = new GameObject("Crate", typeof(Rigidbody));
            crate.transform.position = new Vector3(0, 0, 5);
            crate.Child("Item").AddComponent<PickupItem>().Add<Renderer>();
            var item = crate.GetComponentInChildren<PickupItem>();
            item.GetComponent<Collider>().isTrigger = true;
            (item.playerBuff, item.powerupName, item.pickupSound) = (cash.GetComponent<PlayerBuff>(), "Cash", AudioClip.Create("Ding", 44100, 1, 44100, false));
        });
        var pickup = crate.GetComponentInChildren<PickupItem>();
        // RunUntil returning false means the item's bobbing never took it further than
        // bobAmplifier from y 0 during 2 s.
        Assert.False(Engine.RunUntil(() => Mathf.Abs(pickup.transform.position.y) > pickup.bobAmplifier, 2));
        var info = LocalGame.playerManager.playerInfo;
        int credits = info.credits;
        // The sub starts at the origin and moves at 5 units per second along z, so it reaches the
        // crate at z 5 within the 1 s that RunUntil allows.
        sub.velocity = new Vector3(0, 0, 5);
        Assert.True(Engine.RunUntil(() => pickup.isPickedUp, 1));
        Engine.Run(0.3f);
        // Credits rise by the buff's valuePerTick of 5 exactly once.
        Assert.Equal(credits + 5, info.credits);
        Assert.NotNull(display.HasBuff(PlayerBuff.BuffTypes.CURRENCY));
        Assert.True(pickup.isPickedUp);
        // The pickup hides its collider and renderer but stays alive while its sound plays. The
        // Ding clip is 44100 samples at 44100 Hz, 1 s long, so the crate is gone 0.3 + 0.8 = 1.1 s
        // after pickup.
        Assert.False(pickup.GetComponent<Collider>().enabled || pickup.GetComponent<Renderer>().enabled);
        Assert.True(pickup.GetComponent<AudioSource>().isPlaying);
        Assert.Contains("You collected up a Cash", Shown(hud));
        Engine.Run(0.8f);
        Assert.True(crate == null);
    }

    [Fact]
    public void NextTargetButtonShowsMagentaAndWaypointsHideTheirMesh()
    {
        var next = Make<NextTargetButton>(b => { b.Add<Image>(); b.Add<Button>(); });
        var waypoint = Make<LucidActorWaypoint>(w => w.Add<Renderer>());
        Engine.Frame();
        Assert.Equal(Color.magenta, next.GetComponent<Image>().color);
        Assert.False(waypoint.GetComponent<Renderer>().enabled);
    }
}
