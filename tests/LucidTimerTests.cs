/*
 * Drives LucidTimer components on the test engine's simulated clock and checks tick spacing,
 * time-up events, repeating, pausing, the remaining-time text and share, and the delayed helper
 * actions. Each test builds a timer through Timer, advances time with Engine.Run, then reads the
 * recorded events or the timer's state.
 */
using System.Collections.Generic;
using SolvoNix;
using UnityEngine;
using Xunit;

public class LucidTimerTests : TestBase
{
    /// <summary>
    /// Sets the duration before running the optional setup, so the setup sees the duration and can
    /// add listeners or flags. A null setup is skipped.
    /// </summary>
    static LucidTimer Timer(float seconds, System.Action<LucidTimer> setup = null) =>
        Make<LucidTimer>(t => { t.quickTimerSeconds = seconds; setup?.Invoke(t); });

    [Fact]
    public void TimerTicksEvenlyThenEndsAndDestroysItself()
    {
        var ticks = new List<float>();
        int timeUp = 0;
        var timer = Timer(10f, t =>
        {
            t.ticksOverTime = 5;
            t.destroyOnTimeUp = true;
            t.countdownEvent.AddListener(() => ticks.Add(Time.time));
            t.timeUpEvent.AddListener(() => timeUp++);
        });
        Engine.Run(9.9f);
        // With 10 s split into 5 ticks, ticks fall every 2 s. A 9.9 s run can only reach the ticks
        // at 2, 4, 6 and 8 s, because the fifth point would be at 10 s. Rounding to one decimal
        // absorbs the frame-step drift in Time.time.
        Assert.Equal(new[] { 2f, 4f, 6f, 8f }, ticks.ConvertAll(x => (float)System.Math.Round(x, 1)));
        Assert.Equal(0, timeUp);
        Engine.Run(0.2f);
        Assert.Equal(1, timeUp);
        // Unity's overloaded == reports a destroyed component as null, so this proves
        // destroyOnTimeUp removed the timer once the 10 s mark was passed.
        Assert.True(timer == null);
    }

    [Fact]
    public void RepeatingTimerStartsAgainFromFull()
    {
        int timeUp = 0;
        var timer = Timer(1f, t => { t.isRepeating = true; t.timeUpEvent.AddListener(() => timeUp++); });
        Engine.Run(2.1f);
        Assert.Equal(2, timeUp);
        // A 1 s repeating timer run for 2.1 s expires twice. More than 0.8 s left means it
        // refilled to the full 1 s and has only about 0.1 s used since.
        Assert.True(timer.timer.secondsRemaining > 0.8f);
    }

    [Fact]
    public void PausedTimerHoldsItsTime()
    {
        var timer = Timer(10f);
        Engine.Run(1f);
        timer.PauseTimer();
        // The value is captured after pausing, so the exact-equality check below shows no time at
        // all drained during the paused second.
        float held = timer.timer.secondsRemaining;
        Engine.Run(1f);
        Assert.Equal(held, timer.timer.secondsRemaining);
        timer.UnpauseTimer();
        Engine.Run(1f);
        Assert.True(timer.timer.secondsRemaining < held);
    }

    [Fact]
    public void TimerShowsMinutesSecondsAndTenthsAndItsShare()
    {
        var timer = Timer(75.5f);
        // 75.5 s gives 1 minute, 15 seconds and 5 tenths as the three format arguments. The share
        // is 1 because no time has run yet.
        Assert.Equal("1:15.5", timer.RemainingTimeString("{0:0}:{1:00}.{2:0}"));
        Assert.Equal(1f, timer.RemainingTimerPercent());
    }

    [Fact]
    public void TimerHelpersSwitchAndRemoveTheirTargets()
    {
        var light = new GameObject("Lamp").AddComponent<Light>();
        var collider = new GameObject("Door").AddComponent<Collider>();
        var doomed = new GameObject("Crate");
        var timer = Timer(100f);
        timer.DisableLight(light);
        timer.DisableCollider(collider);
        timer.DestroyObject(doomed);
        // The helper actions are checked at 0.4 s and 0.6 s to bracket the 0.5 s delay. The light,
        // collider and crate changes have already happened by 0.4 s.
        timer.DisableGameObject(0.5f);
        Engine.Run(0.4f);
        Assert.False(light.enabled || collider.enabled);
        Assert.True(doomed == null);
        Assert.True(timer.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.False(timer.gameObject.activeSelf);
        timer.EnableGameObject(0.5f);
        Engine.Run(0.4f);
        Assert.False(timer.gameObject.activeSelf);
        Engine.Run(0.2f);
        Assert.True(timer.gameObject.activeSelf);
    }
}
