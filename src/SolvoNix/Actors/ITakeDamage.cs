using UnityEngine;

namespace SolvoNix.Actors
{
    /// <summary>
    /// Health is read back right after the damage call, so destruction handlers run in the same
    /// call once health drops below 1.
    /// </summary>
    [RequireComponent(typeof(LucidActor))]
    public class ITakeDamage : MonoBehaviour, I_Damagable
    {
        LucidActor actor;

        private void Awake()
        {
            actor = GetComponent<LucidActor>();
        }
        public void OnAttackReceived(DamageInfo damageInfo)
        {
            actor.character.TakeDamage(damageInfo);

            if(actor.character.health < 1)
            {
                // Every IDestructible on this object is told, each getting the damage source's
                // actor.
                foreach (IDestructible damageHandler in GetComponents<IDestructible>())
                    damageHandler.OnDestruction(damageInfo.sourceActor);
            }

        }
    }
}
