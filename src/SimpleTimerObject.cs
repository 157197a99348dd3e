/*
 * Data holder for a countdown. maxSeconds is the starting length and secondsRemaining is the live
 * value, which the properties turn into minutes or a fraction of maxSeconds.
 */
using UnityEngine;

public class SimpleTimerObject
{
    [Tooltip("The number of seconds before the SimpleTimer running this object expires.\n\nSelect '-1' for no time limit or '0' to immediately end the round for debugging.")]
    [Range(-1f, 300f)]
    public float maxSeconds = -1f;

    [HideInInspector] public float secondsRemaining;
    [HideInInspector] public float minutesRemaining { get { return secondsRemaining / 60f; } }
    [HideInInspector] public float percentRemaining { get { return secondsRemaining / maxSeconds; } }

    public void AddTime(float seconds)
    {
        // A negative value takes time away, and nothing clamps the result.
        secondsRemaining += seconds;
    }
}
