/*
 * Raises the player-score event with scoreValue when this object's actor is killed, or at
 * destruction when applyOnDestroy is set.
 */
using UnityEngine;
using SolvoNix.Actors;
using SolvoNix;

public class IncreaseScoreOnDeath : MonoBehaviour
{
    public int scoreValue = 100;

    public bool applyOnDestroy;

    /// <summary>
    /// Subscribing only without applyOnDestroy keeps the score from being awarded both on the kill
    /// and again on destruction.
    /// </summary>
    void Awake()
    {
        if(!applyOnDestroy)
            ActorEvents.eventActorKilled.AddListener(OnActorKilled);
    }

    void OnDestroy()
    {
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
        GameEvents.eventPlayerScoreIncrease.Invoke(scoreValue);
    }
}
