/*
 * Rewards the player with a random amount of credits when this object's actor is killed, or, with
 * applyOnDestroy, when the object is destroyed; the same amount also goes out as an
 * action-earnings event.
 */
using UnityEngine;
using SolvoNix.Actors;
using SolvoNix;

public class IncreaseCurrencyOnDeath : MonoBehaviour
{
    [SerializeField]
    [MinMaxIntRangeAttribute(0, 100)]
    RangedInt currencyAmount = new RangedInt(1, 3);

    public enum CurrencyType
    {
        VGCredits,
        Other
    }

    public bool applyOnDestroy;

    public CurrencyType currencyType;

    void Awake()
    {
        if(!applyOnDestroy)
            ActorEvents.eventActorKilled.AddListener(OnActorKilled);
    }

    void OnDestroy()
    {
        // Removing is harmless when Awake never subscribed.
        ActorEvents.eventActorKilled.RemoveListener(OnActorKilled);
        if(applyOnDestroy)
            ApplyIncrease();
    }

    private void OnActorKilled(LucidActor victim, LucidActor killer)
    {
        if(victim == GetComponent<LucidActor>() && LocalGame.playerManager && LocalGame.playerManager.playerInfo)
        {
            ApplyIncrease();
        }
    }

    public void ApplyIncrease()
    {
        // The integer maximum is excluded, so the default range of 1 to 3 yields 1 or 2.
        int rewardedCurrency = Random.Range(currencyAmount.min, currencyAmount.max);
        LocalGame.playerManager.playerInfo.AddCredits(rewardedCurrency);
        GameEvents.eventIncreaseActionEarnings.Invoke(rewardedCurrency);
    }
}
