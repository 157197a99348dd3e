using UnityEngine;

namespace SolvoNix.Actors
{
    /// <summary>
    /// Called by the character's TakeDamage before it subtracts the hit, so destruction handlers
    /// run in the same call once this hit leaves health below 1.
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
            if(actor.character.health - Mathf.Abs(damageInfo.damage) < 1)
            {
                // Every I_Destructible on this object is told, each getting the damage source's
                // actor.
                foreach (I_Destructible damageHandler in GetComponents<I_Destructible>())
                    damageHandler.OnDestruction(damageInfo.sourceActor);
            }

        }
    }
}
