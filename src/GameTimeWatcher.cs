/*
 * Every frame, shows a LucidTimer's state on UI. It writes the formatted remaining time to a text,
 * eases an Image's fill toward the RemainingTimerPercent value, colours texts and the gauge from
 * gradients at that value, and starts child BlinkComponents once the value drops below
 * warningFlashThreshold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SolvoNix;
using TMPro;

public class GameTimeWatcher : MonoBehaviour

{

    [HideInInspector]
    public bool watchTimer = true;

    [Header("Timer")]
    public LucidTimer targetTimer;

    [Header("Text Settings")]
    public TextMeshProUGUI gaugeText;

    public Gradient textGradient;

    public string timeFormat = "{0:0}:{1:00}.{2:0}";
    public bool gaugeTextUsesGradient;

    [Space(5)]
    public List<TextMeshProUGUI> otherTexts = new List<TextMeshProUGUI>();

    [Header("Image Gauge Settings")]
    public UnityEngine.UI.Image timeGauge;

    [Space(5)]
    public Gradient gaugeGradient;

    [Range(1f, 10f)]
    public float responseSpeed = 2f;

    [Range(0f, 1f)]
    public float warningFlashThreshold = .25f;

    private BlinkComponent[] blinks;

    void Start ()

    {

        // This falls back to a LucidTimer on this object. If there is none, the loop just idles
        // each frame.
        if (!targetTimer)
        {
            targetTimer = GetComponent<LucidTimer>();
        }

        // GetComponentsInChildren also returns a BlinkComponent on this object itself. The set is
        // gathered once, so blinks added later are not included.
        blinks = GetComponentsInChildren<BlinkComponent>();

        StartCoroutine(WatchRoundTimer(.25f));

    }

    IEnumerator WatchRoundTimer(float tick)
    {
        //Wait for the scene to initialize
        yield return null;

        // The loop runs once per frame. Clearing watchTimer ends the coroutine at the next check.
        while (watchTimer)
        {
            if (targetTimer)
            {

                float timerProgress = targetTimer.RemainingTimerPercent();

                if (gaugeText)
                {
                    if (gaugeTextUsesGradient)
                    {
                        gaugeText.color = textGradient.Evaluate(timerProgress);
                    }

                    gaugeText.text = targetTimer.RemainingTimeString(timeFormat);
                }

                // Each frame moves the fill a fraction Time.deltaTime × responseSpeed of the
                // remaining gap. At 60 fps with responseSpeed 2, that is about 3.3% per frame, so
                // the fill eases in and slows near the target.
                if (timeGauge && timeGauge.fillAmount != timerProgress)
                {

                    timeGauge.fillAmount = Mathf.Lerp(timeGauge.fillAmount, timerProgress, Time.deltaTime * responseSpeed);
                    timeGauge.color = gaugeGradient.Evaluate(timerProgress);
                    // While the fill is still moving, the text gets the gradient colour even when
                    // gaugeTextUsesGradient is false.
                    if (gaugeText)
                    {
                        gaugeText.color = textGradient.Evaluate(timerProgress);
                    }

                }

                if (blinks.Length > 0)
                {
                    for (int i = 0; i < blinks.Length; i++)
                    {
                        // With threshold 0.25 and progress 0.2, Enable is called on each blink
                        // that is not already blinking. At or above the threshold, doBlink is
                        // cleared.
                        if (timerProgress < warningFlashThreshold)
                        {
                            if (!blinks[i].doBlink) blinks[i].Enable();
                        }
                        else
                        {
                            blinks[i].doBlink = false;
                        }
                    }
                }

                if (otherTexts.Count > 0)
                {
                    for (int i = 0; i < otherTexts.Count; i++)
                    {
                        // Every entry in otherTexts must be assigned.
                        otherTexts[i].color = textGradient.Evaluate(timerProgress);
                    }
                }
            }
            yield return null;
        }
    }

}
