/*
 * Runs a countdown as a per-frame coroutine started on each enable: a fresh SimpleTimerObject is
 * built from quickTimerSeconds and ticked down by scaled or unscaled frame time. countdownEvent
 * fires at evenly spaced points along the way, and timeUpEvent fires at zero. After time-up the
 * timer either restarts or destroys its GameObject. The remaining public methods are small actions
 * meant to be wired to those events, such as toggling lights, components, colliders or this
 * object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace SolvoNix {
    public class LucidTimer : MonoBehaviour {

        [HideInInspector]
        public string timerName;
        [HideInInspector]
        [Range(0.1f, 10.0f)]
        public float timeSpeedMultiplier = 1.0f;
        [HideInInspector]
        public bool useUnscaledTime;
        [HideInInspector]
        public bool isTimerPaused;
        [HideInInspector]
        public bool destroyOnTimeUp;
        [HideInInspector]
        public bool isRepeating;
        [HideInInspector]
        [Range(0f, 300f)]
        public float quickTimerSeconds;
        [HideInInspector]
        [Range(0, 100)]
        public int ticksOverTime;

        [HideInInspector]
        public UnityEvent countdownEvent = new UnityEvent();
        [HideInInspector]
        public UnityEvent timeUpEvent = new UnityEvent();
        [HideInInspector]
        public SimpleTimerObject timerPreset;

        [HideInInspector]
        public SimpleTimerObject timer;

        void OnEnable() {
            // Each enable discards the previous timer, so disabling and re-enabling the object
            // restarts the countdown from full.
            timer = new SimpleTimerObject();
            timer.maxSeconds = quickTimerSeconds;
            timer.secondsRemaining = timer.maxSeconds;

            StartCoroutine(RunCountdownTimer());
        }

        public string RemainingTimeString(string timeFormat) {
            System.TimeSpan t = System.TimeSpan.FromSeconds(timer.secondsRemaining);
            // Formats as minutes:seconds.tenths, so 75.46 s gives 1:15.4, the tenths being
            // truncated milliseconds.
            return t.Minutes.ToString("0") + ":" + t.Seconds.ToString("00") + "." + (t.Milliseconds / 100).ToString("0");
        }

        public float RemainingTimerPercent() {
            return timer.percentRemaining;
        }

        IEnumerator RunCountdownTimer(float startDelay = 0.0f) {

            yield return new WaitForSeconds(startDelay);

            // With 10 s and 5 ticks, tickDelta is 2, so countdownEvent fires once elapsed time
            // reaches 2, 4, 6 and 8 s. The ticksCount < ticksOverTime check stops it after
            // ticksOverTime minus one events, and at most one fires per frame. A zero
            // ticksOverTime makes this division meaningless, but the check below then skips
            // ticking.
            float tickDelta = timer.maxSeconds / ticksOverTime;
            int ticksCount = 1;

            while (timer.secondsRemaining > 0) {

                if (!isTimerPaused) {
                    if (ticksOverTime > 0) {
                        if (ticksCount < ticksOverTime) {
                            if (timer.maxSeconds - timer.secondsRemaining >= ticksCount * tickDelta) {
                                countdownEvent.Invoke();
                                ticksCount++;
                            }
                        }
                    }

                    // Unscaled time keeps counting when Time.timeScale is zero; either way the
                    // multiplier speeds up or slows down the countdown.
                    if (useUnscaledTime) {
                        timer.secondsRemaining -= Time.unscaledDeltaTime * timeSpeedMultiplier;
                    } else {
                        timer.secondsRemaining -= Time.deltaTime * timeSpeedMultiplier;
                    }
                }

                yield return null;
            }

            timeUpEvent.Invoke();
            // Repeating resets the same timer and starts a new coroutine, letting this one end.
            if (isRepeating) {
                timer.secondsRemaining = timer.maxSeconds;
                StartCoroutine(RunCountdownTimer());
            } else if (destroyOnTimeUp) {
                Destroy(gameObject);
            }
        }

        public void PauseTimer() {
            isTimerPaused = true;
        }

        public void UnpauseTimer() {
            isTimerPaused = false;
        }

        public void EnableLight(Light light) {
            light.enabled = true;
        }

        public void DisableLight(Light light) {
            light.enabled = false;
        }

        public void EnableComponent(MonoBehaviour component) {
            component.enabled = true;
        }

        public void DisableComponent(MonoBehaviour component) {
            component.enabled = false;
        }

        public void EnableCollider(Collider component) {
            component.enabled = true;
        }

        public void DisableCollider(Collider component) {
            component.enabled = false;
        }

        public void EnableGameObject(float delay) {
            // Invoke, unlike a coroutine, also runs while this object is inactive.
            Invoke(nameof(EnableSelf), delay);
        }

        /// <summary>
        /// Deactivating the object stops its coroutines, so the countdown halts; a later
        /// EnableGameObject re-runs OnEnable and restarts it.
        /// </summary>
        public void DisableGameObject(float delay) {
            StartCoroutine(EnableGO(false, delay));
        }

        public void DestroyComponent(MonoBehaviour monoBehaviour) {
            Destroy(monoBehaviour);
        }

        public void DestroyObject(GameObject obj) {
            Destroy(obj);
        }

        IEnumerator EnableGO(bool value, float delay) {
            yield return new WaitForSeconds(delay);

            gameObject.SetActive(value);
        }

        void EnableSelf() {
            gameObject.SetActive(true);
        }
    }
}
