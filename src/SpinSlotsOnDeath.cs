/*
 * Fires the slot-reel spin event a random number of times when this object's actor is killed, or
 * at destruction when applyOnDestroy is set.
 */
using UnityEngine;
using SolvoNix.Actors;
using SolvoNix;

public class SpinSlotsOnDeath : MonoBehaviour
{
    [MinMaxIntRangeAttribute(1, 10)]
    public RangedInt spinsRange = new RangedInt(2, 3);

    public bool applyOnDestroy;

    void Awake()
    {
        if(!applyOnDestroy)
            ActorEvents.eventActorKilled.AddListener(OnActorKilled);
    }

    void OnDestroy()
    {
        ActorEvents.eventActorKilled.RemoveListener(OnActorKilled);
        if(applyOnDestroy)
            SpinSlots();
    }

    private void OnActorKilled(LucidActor victim, LucidActor killer)
    {
        if(victim == GetComponent<LucidActor>() && LocalGame.playerManager && LocalGame.playerManager.playerInfo)
        {
            SpinSlots();
        }
    }

    public void SpinSlots()
    {
        // The integer maximum is excluded, so the default range of 2 to 3 always gives 2 spins.
        int spins = Random.Range(spinsRange.min, spinsRange.max);
        for(int i = 0; i < spins; i++)
            GameEvents.eventSpinSlotReel.Invoke();
    }
}
