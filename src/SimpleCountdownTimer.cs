/*
 * Counts a SimpleTimerObject down from quickTimerSeconds in a coroutine started on each enable,
 * subtracting frame time times timeSpeedMultiplier. While the timer is not paused,
 * countdownCallbacks run every frame. At zero, eventTimerExpired fires and then timeUpCallbacks
 * run. RestartTimer restarts the coroutine with a full timer. KillTimer zeroes the time so the
 * loop exits on its next check. The other public methods toggle components or this object so
 * inspector events can call them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SimpleCountdownTimer : MonoBehaviour
{
    public string timerName;
    public bool isPaused = false;

    [Range(0.1f, 10.0f)]
    [Space(5)]
    public float timeSpeedMultiplier = 1.0f;

    [Space(5)]
    [Range(0f, 300f)]
    public float quickTimerSeconds = 0f;
    public bool useUnscaledTime = false;

    [Space(5)]
    public UnityEvent eventTimerExpired;

    public List<CallbackTrigger> countdownCallbacks = new List<CallbackTrigger>();
    public List<CallbackTrigger> timeUpCallbacks = new List<CallbackTrigger>();

    /// <summary>
    /// A new object replaces this one on every OnEnable, so references to an older timer stop
    /// updating.
    /// </summary>
    [HideInInspector] public SimpleTimerObject timer;

    private void OnEnable()
    {
        Initialize();
    }

    //INITALIZATION FUNCTION
    ///////////////////
    ////////////////////////////////////////////////////////////
    private void Initialize()
    {
        timer = new SimpleTimerObject();
        timer.maxSeconds = quickTimerSeconds;
        timer.secondsRemaining = timer.maxSeconds;

        // The coroutine is started by name so RestartTimer can stop it with the same string.
        StartCoroutine("RunCountdownTimer");
    }
    ////////////////////////////////////////////////////////////
    ///////////////////////////////////////////////////////////////////////

    //SAY NUMBERS
    ///////////////////
    ////////////////////////////////////////////////////////////
    public string RemainingTimeString(string timeFormat)
    {
        // timeFormat takes {0} minutes, {1} seconds and {2} tenths of a second. For
        // example, 75.36 s with "{0}:{1}.{2}" gives "01:15.3". Minutes wrap at
        // 60 because TimeSpan.Minutes excludes hours.
        System.TimeSpan t = System.TimeSpan.FromSeconds(timer.secondsRemaining);

        return string.Format(timeFormat,
        t.Minutes.ToString("00"),
        t.Seconds.ToString("00"),
        (t.Milliseconds / 100).ToString());
    }
    ////////////////////////////////////////////////////////////
    ///////////////////////////////////////////////////////////////////////

    //RUN TIMER
    ///////////////////
    ////////////////////////////////////////////////////////////
    IEnumerator RunCountdownTimer()
    {
        // With quickTimerSeconds at 0 the body never runs, and the expiry event fires at once
        // during OnEnable. The last step can go below zero: 0.01 s left minus a 0.016 s frame
        // leaves -0.006.
        while (timer.secondsRemaining > 0)
        {
            if (isPaused == false)
            {
                // A multiplier of 2 halves the real duration, so a 10 s timer ends after 5 s.
                if (useUnscaledTime) timer.secondsRemaining -= Time.unscaledDeltaTime * timeSpeedMultiplier;

                else timer.secondsRemaining -= Time.deltaTime * timeSpeedMultiplier;

                CallbackTrigger.ProcessCallbacks(countdownCallbacks);
            }
            yield return null;
        }

        // Runs once per finished countdown. KillTimer also leads here, because it only zeroes the
        // time.
        eventTimerExpired.Invoke();

        CallbackTrigger.ProcessCallbacks(timeUpCallbacks);
    }
    ////////////////////////////////////////////////////////////
    ///////////////////////////////////////////////////////////////////////

    //KILL TIMER
    ///////////////////
    ////////////////////////////////////////////////////////////
    public void KillTimer()
    {
        timer.secondsRemaining = 0.0f;
    }
    ////////////////////////////////////////////////////////////
    ///////////////////////////////////////////////////////////////////////

    //PAUSE/UNPAUSE TIMER
    ///////////////////
    ////////////////////////////////////////////////////////////
    public void PauseTimer()
    {
        isPaused = true;
    }

    public void UnpauseTimer()
    {
        isPaused = false;
    }
    ////////////////////////////////////////////////////////////
    ///////////////////////////////////////////////////////////////////////

    //RESTART TIMER
    ///////////////////
    ////////////////////////////////////////////////////////////
    public void RestartTimer()
    {
        //issue a quick break before restarting timer routine
        //safety measure against overlapping timers
        StopCoroutine("RunCountdownTimer");

        // Resets to maxSeconds rather than quickTimerSeconds, so an inspector change takes effect
        // only at the next OnEnable.
        timer.secondsRemaining = timer.maxSeconds;

        StartCoroutine("RunCountdownTimer");
    }
    ////////////////////////////////////////////////////////////
    ///////////////////////////////////////////////////////////////////////

    public void EnableComponent(MonoBehaviour component)
    {
        component.enabled = true;
    }

    public void DisableComponent(MonoBehaviour component)
    {
        component.enabled = false;
    }

    public void EnableGameObject(float delay)
    {
        // Invoke, unlike a coroutine, also runs while this object is inactive.
        Invoke(nameof(EnableSelf), delay);
    }

    public void DisableGameObject(float delay)
    {
        StartCoroutine(EnableGO(false, delay));
    }

    public void DestroyObject(GameObject obj)
    {
        Destroy(obj);
    }

    IEnumerator EnableGO(bool value, float delay)
    {
        yield return new WaitForSeconds(delay);
        gameObject.SetActive(value);
    }

    void EnableSelf()
    {
        gameObject.SetActive(true);
    }

    public float RemainingSeconds()
    {
        return timer.secondsRemaining;
    }

    public float RemainingTimerPercent()
    {
        // Returns remaining seconds over maxSeconds, so 30 of 120 gives 0.25. When maxSeconds is
        // 0, the float division gives NaN or infinity instead of throwing.
        return timer.percentRemaining;
    }
}
