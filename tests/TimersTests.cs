/*
 * Tests the timer components on objects made through Make, checking results after running the
 * engine for set lengths of time. SimpleCountdownTimer is checked for expiry, for its UnityEvent
 * and callback list, for pausing, for KillTimer, for its time string and for delayed switching on
 * and off. DestroyOnTimer and LifeTime are checked for removal after their delays. MessageReceiver
 * at the end collects the values a callback delivers by method name.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TimersTests : TestBase
{
    [Fact]
    public void CountdownFiresItsEventAndTimeUpCallbacksWhenItRunsOut()
    {
        int expired = 0;
        var receiver = Make<MessageReceiver>();
        // A one-second countdown whose expiry should raise the event and call Receive on the
        // receiver with "time up".
        var timer = Make<SimpleCountdownTimer>(t =>
        {
            t.quickTimerSeconds = 1f;
            t.eventTimerExpired = new UnityEngine.Events.UnityEvent();
            t.eventTimerExpired.AddListener(() => expired++);
            t.timeUpCallbacks = new List<CallbackTrigger> { new CallbackTrigger { targetBehavior = receiver, callbackMethod = "Receive", stringParameter = "time up" } };
        });
        // At 0.5 s nothing has fired and about half a second remains. By 1.1 s the timer has run
        // out, so the event must fire exactly once.
        Engine.Run(0.5f);
        Assert.Equal(0, expired);
        Assert.InRange(timer.RemainingSeconds(), 0.45f, 0.55f);
        Engine.Run(0.6f);
        Assert.Equal(1, expired);
        Assert.Equal(new object[] { "time up" }, receiver.received);
    }

    [Fact]
    public void PausedTimerKeepsItsTimeAndKillTimerExpiresIt()
    {
        int expired = 0;
        // A paused 10 s timer must still report 10 after a full second. KillTimer then fires the
        // expiry event within one frame.
        var timer = Make<SimpleCountdownTimer>(t => { t.quickTimerSeconds = 10f; t.isPaused = true; t.eventTimerExpired = new UnityEngine.Events.UnityEvent(); t.eventTimerExpired.AddListener(() => expired++); });
        Engine.Run(1f);
        Assert.Equal(10f, timer.RemainingSeconds());
        timer.KillTimer();
        Engine.Frame();
        Assert.Equal(1, expired);
    }

    [Fact]
    public void RemainingTimeStringShowsTenthsOfASecond()
    {
        var timer = Make<SimpleCountdownTimer>(t => t.quickTimerSeconds = 100f);
        timer.PauseTimer();
        timer.timer.secondsRemaining = 75.36f;
        // 75.36 s is 1 minute 15 s, and the tenths come out as 3. With 75.05 s the tenths come out
        // as 0, which shows that tenths are cut off rather than rounded.
        Assert.Equal("01:15.3", timer.RemainingTimeString("{0}:{1}.{2}"));
        timer.timer.secondsRemaining = 75.05f;
        Assert.Equal("01:15.0", timer.RemainingTimeString("{0}:{1}.{2}"));
    }

    [Fact]
    public void TimerSwitchedOffComesBackOnAfterItsDelay()
    {
        var timer = Make<SimpleCountdownTimer>(t => t.quickTimerSeconds = 10f);
        // The object is switched off at once, and then EnableGameObject(0.5) must still bring it
        // back after 0.6 s, even though it is inactive.
        timer.DisableGameObject(0f);
        Engine.Run(0.1f);
        Assert.False(timer.gameObject.activeSelf);
        timer.EnableGameObject(0.5f);
        Engine.Run(0.6f);
        Assert.True(timer.gameObject.activeSelf);
    }

    [Fact]
    public void DestroyOnTimerSlidesThenDestroysAfterItsDelay()
    {
        // The delay is 1 s and the slide is 2 units on x over 0.5 s. The object has not moved at
        // 0.9 s, is past x = 0.5 by 1.3 s and is destroyed by 1.8 s.
        var d = Make<DestroyOnTimer>(c => { c.delayTime = 1f; c.transitionVector = new Vector3(2, 0, 0); c.transitionTime = 0.5f; });
        Engine.Run(0.9f);
        Assert.True(d);
        Assert.Equal(0f, d.transform.position.x);
        Engine.Run(0.4f);
        Assert.True(d.transform.position.x > 0.5f);
        Engine.Run(0.5f);
        Assert.False(d);
    }

    [Fact]
    public void LifeTimeDestroysItsObjectAfterLifetimeSeconds()
    {
        var life = Make<LifeTime>(l => l.Lifetime = 1f);
        Engine.Run(0.9f);
        Assert.True(life.gameObject);
        Engine.Run(0.2f);
        Assert.False(life.gameObject);
    }
}

/// <summary>
/// The methods are private and are reached only by name, through CallbackTrigger entries or
/// messages; enables counts how many times OnEnable runs.
/// </summary>
public class MessageReceiver : MonoBehaviour
{
    public readonly List<object> received = new List<object>();
    public int enables;
    void Receive(object value) => received.Add(value);
    void Ping() => received.Add("ping");
    void OnEnable() => enables++;
}
