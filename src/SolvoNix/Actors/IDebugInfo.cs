/*
 * A damage receiver that accepts every attack and ignores it.
 */
using UnityEngine;

namespace SolvoNix.Actors
{
    public class IDebugInfo : MonoBehaviour, I_Damagable
    {
        public void OnAttackReceived(DamageInfo attack)
        {

        }
    }
}
