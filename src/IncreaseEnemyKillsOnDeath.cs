/*
 * Raises the enemy-kill event once when this object's actor is killed, or at destruction when
 * applyOnDestroy is set.
 */
using UnityEngine;
using SolvoNix.Actors;


public class IncreaseEnemyKillsOnDeath : MonoBehaviour
{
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
            ApplyIncrease();
    }

    private void OnActorKilled(LucidActor victim, LucidActor killer)
    {
        // Kill events arrive for every actor; only this object's own LucidActor counts, and only
        // while a player with PlayerInfo exists.
        if(victim == GetComponent<LucidActor>() && LocalGame.playerManager && LocalGame.playerManager.playerInfo)
        {
            ApplyIncrease();
        }
    }

    public void ApplyIncrease()
    {
        GameEvents.eventIncreaseEnemyKills.Invoke();
    }
}
