/*
 * Shows floating damage numbers and limits how many appear each second. Damage builds up in a
 * running total while a cooldown coroutine holds canSpawn false. The next hit after the cooldown
 * shows the whole total and resets it. Each new text sits on the opposite side of the offset from
 * the one before.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SolvoNix.Actors
{
    public class IFlyText : MonoBehaviour, I_Damagable
    {
        [Range(1f, 15f)]
        public int maxPerSecond = 8;
        public FlyText flyTextPrefab;

        public Vector3 offset;
        public Vector3 randomOffset;
        public bool spawnAsChild = false;
        public Color color = Color.red;

        /// <summary>
        /// Flips after every spawn, so texts alternate between +randomOffset and -randomOffset.
        /// </summary>
        bool shiftOffset;
        /// <summary>
        /// Damage not yet shown. It is shown only when a later hit arrives after the cooldown has
        /// ended.
        /// </summary>
        float totalDamage;
        private bool canSpawn = true;

        public void OnAttackReceived(DamageInfo damageInfo)
        {
            string text = string.Empty;

            // do nothing if no damage
            if (damageInfo.type == DamageInfo.DamageType.None)
                return;

            // add to total damage
            totalDamage += damageInfo.damage;

            // convert the damage to a string with the number separated
            text = "-" + totalDamage.ToString("N0");

            // if may be able to spawn fly text
            if (canSpawn)
            {
                canSpawn = false;
                // Clear the total before spawning so damage from the cooldown window starts a
                // fresh sum.
                totalDamage = 0;
                SpawnFlyText(text, damageInfo.isCritical);
                StartCoroutine(Cooldown());
            }
        }

        IEnumerator Cooldown()
        {
            // With maxPerSecond 8 the wait is 0.125 s. The Range attribute keeps the inspector
            // value at least 1, which prevents dividing by zero.
            yield return new WaitForSeconds(1.0f / maxPerSecond);

            canSpawn = true;
        }

        public void SpawnFlyText(string text, bool emphasize = false)
        {
            // make the offset either plus or minus the max offset value
            Vector3 randomizedOffset;
            // The offset is never random. With randomOffset (0.5,0,0), texts land at +0.5 and -0.5
            // in turn.
            randomizedOffset.x = !shiftOffset ? randomOffset.x : -randomOffset.x;
            randomizedOffset.y = !shiftOffset ? randomOffset.y : -randomOffset.y;
            randomizedOffset.z = !shiftOffset ? randomOffset.z : -randomOffset.z;

            FlyText flyText = Instantiate(flyTextPrefab, transform.position + (offset + randomizedOffset), Quaternion.identity, spawnAsChild ? transform : null);

            shiftOffset = !shiftOffset;

            if (emphasize)
            {
                // The prefab's Animator is switched on only for emphasized hits.
                flyText.GetComponent<Animator>().enabled = true;
            }

            flyText.SetColor(color);

            flyText.SetText(text, emphasize);
        }
    }
}
