/*
 * Runs one buff as a UI element inside the buff grid. On Start, if a player manager exists, a buff
 * whose name matches an existing sibling, other than currency, resets that sibling's timer and
 * removes itself. Otherwise it ticks once a second, raising eventApplyBuff and applying health or
 * credits each tick. Update moves the radial fill smoothly toward the share of time remaining.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerBuff : MonoBehaviour
{
    [Space(3), Header("UI Elements")]
    public Image timeIndicator;

    [Space(3), Header("Buff Settings")]

    public BuffTypes buffType;
    [Range(-100,100)]
    [Tooltip("The value (if any) to apply per second of the buff.")]
    public int valuePerTick;
    [Range(1,10)]
    public int lerpSpeed = 8;

    [Range(0,30)]
    [Tooltip("The buff duration in seconds.")]
    public int duration = 10;

    /// <summary>
    /// Stays at -1 until the tick coroutine starts.
    /// </summary>
    private float timeRemaining = -1;
    private Transform parent;

    private void Start()
    {

        parent = transform.parent;
        
        if (LocalGame.playerManager)
        {
            ApplyBuff();
        }

    }

    private void Update()
    {
        // For example, 7 seconds left of 10 gives a target of 0.7.
        float fillAmount = timeRemaining / duration;

        if(timeIndicator.fillAmount != fillAmount)
        {
            timeIndicator.fillAmount = Mathf.Lerp(timeIndicator.fillAmount, fillAmount, Time.deltaTime * lerpSpeed);

            // Within 0.1 of the target, the fill snaps to it so the lerp ends.
            if(Mathf.Abs(timeIndicator.fillAmount - fillAmount) < 0.1f)
            {
                timeIndicator.fillAmount = fillAmount;
            }
        }
    }

    private void ApplyBuff()
    {

        foreach(Transform t in parent)
        {
            PlayerBuff pb = t.GetComponent<PlayerBuff>();

            // Buffs are matched by GameObject name, so copies of the same prefab match. Currency
            // buffs never merge, and each one runs on its own.
            if (pb.gameObject.name == gameObject.name && buffType != BuffTypes.CURRENCY && pb.gameObject != gameObject)
            {
                // Restarting the older buff's timer keeps a single icon per buff.
                pb.ResetTimeRemaining();
                Destroy(gameObject);
                return;
            }


        }
        StartCoroutine(ApplyBuffEffect(this));

    }

    IEnumerator ApplyBuffEffect(PlayerBuff buff)
    {
        //guarentee a run once
        timeRemaining = duration;

        // With a duration of 10, the loop runs at 10, 9, … 0, which is 11 ticks. It waits only 10
        // seconds, since there is no wait after the 0 tick.
        while (timeRemaining >= 0)
        {

            // The grid sees that this instance is already its child, so it makes no new copy.
            GameEvents.eventApplyBuff.Invoke(buff, buff.valuePerTick);

            // Health and currency have a stat to change; the other types are only shown.
            if (buffType == BuffTypes.HEALTH && LocalGame.playerManager.actor)
                LocalGame.playerManager.actor.character.ApplyHealth(valuePerTick);
            else if (buffType == BuffTypes.CURRENCY)
                LocalGame.playerManager.playerInfo.AddCredits(valuePerTick);

            if (timeRemaining > 0) {
                yield return new WaitForSeconds(1);
            }

            timeRemaining--;
        }

        // The removal event fires half a second before the object is destroyed.
        GameEvents.eventRemoveBuff.Invoke(buff);
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }

    /// <summary>
    /// The running loop reads this value, so a reset extends the same coroutine.
    /// </summary>
    public void ResetTimeRemaining()
    {
        timeRemaining = duration;
    }

    public enum BuffTypes { HEALTH, FIREPOWER, SHIELD, SPEED, CURRENCY }



}
