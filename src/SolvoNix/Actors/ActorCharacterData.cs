/*
 * Holds one character's stats as a ScriptableObject asset, so every object that references the
 * same asset reads and changes the same values at runtime. Health, energy and mana change through
 * the Apply methods, which clamp each one between zero and its cap. TakeDamage sends incoming
 * damage through the linked actor's mitigation and its attackable listeners before subtracting it
 * from health. LucidDamageHandler calls TakeDamage and then reads health to decide whether the
 * actor died.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SolvoNix.Actors
{
    [CreateAssetMenu(fileName = "New Character", menuName = "SolvoNix/Actors/New Lucid Character", order = 0)]
    [System.Serializable]
    public class ActorCharacterData : ScriptableObject
    {
        //---------- Data Start ----------------------

        #region Variables

        protected bool saveLocalDataOnClose;

        /// <summary>
        /// This is only used for UI/UX reference. It is usually just a lightly packed image.
        /// </summary>
        public Sprite avatarImage;

        #endregion

        #region Character Stats

        #region Stats

        /// <summary>
        /// LevelUp uses level as an index into levelUps: at level 0 it reads levelUps[0], then
        /// level becomes 1.
        /// </summary>
        public int level = 0, maxLevel = 0;

        /// <summary>
        /// The accumulated score of this character.
        /// </summary>
        public int score = 0;

        public int experience = -1;

        public int extraLives = 2;

        /// <summary>
        /// These are the current pools and their caps. The Apply methods keep each current value
        /// within 0..max, and ResetCharacterStats refills each pool to its cap.
        /// </summary>
        public float health = 0f,
            maxHealth = 0f;
        public float energy = 0f,
            maxEnergy = 0f;
        public float mana = 0f,
            maxMana = 0f;

        /// <summary>
        /// the "base" or starting point damage amount to use for all non-modified non-weapon attacks.
        /// </summary>
        public float baseDamage = 0f;

        public float armor = 0, maxArmor = 0;

        /// <summary>
        /// Range only shapes the inspector slider, and code can still store values outside 0..1.
        /// IsDamageCritical compares a random value in 0..1 against this, so 0.2 crits on about one
        /// roll in five.
        /// </summary>
        [Range(0, 1)] public float criticalChance = 0f;
        /// <summary>
        /// CalculateCriticalDamage multiplies damage by this directly: 10 damage with a multiplier
        /// of 1.5 gives 15.
        /// </summary>
        public float criticalMultiplier = 0f;

        [Range(0, 1)] public float defense = 0f;
        /// <summary>
        /// CalculateMitigatedDamage divides damage by 1 + resistance. At 0.25, 10 damage becomes 8,
        /// and at the slider's top value of 1 the damage is halved.
        /// </summary>
        [Range(0, 1)] public float resistance = 0f;

        public float maxEncumbrance = 0f;
        public float encumbrance = 0f;

        /// <summary>
        /// Amount of premium currency the character currently has in their account.
        /// </summary>
        public int premiumCurrency = 0;

        #endregion

        public string serializedInventory = string.Empty;

        #region Character Level Ups

        /// <summary>
        /// LevelUp reads the entry at the current level, so the array needs more entries than the
        /// highest level LevelUp runs from.
        /// </summary>
        public CharLevelUps[] levelUps;

        /// <summary>
        /// The Serializable attribute makes Unity store this inline inside the character asset.
        /// LevelUp adds maxHealth, maxEnergy and maxMana to the caps, but assigns baseDamage,
        /// baseDefense, baseResistance and maxEncumbrance outright, replacing the old values.
        /// </summary>
        [System.Serializable]
        public class CharLevelUps
        {
            public ActorAbility[] newAbilities;

            public int maxHealth = -1;
            public int maxEnergy = -1;
            public int maxMana = -1;
            public int maxWealth = -1;

            public int baseDamage = -1;

            /// <summary>
            /// Mitigates the total amount of physical damage
            /// </summary>
            public float baseDefense = -1f;
            /// <summary>
            /// Mitigates the total amount of magical damage
            /// </summary>
            public float baseResistance = -1f;

            public float maxEncumbrance = -1;

            public int additionalLives = -1;
        }

        #endregion

        /// <summary>
        /// Set by the openFSM's OnStay method to distinguish whether the character has seen the How To Play dialog.
        /// </summary>
        [HideInInspector] public bool hasSeenHowToPlay = false;

        /// <summary>
        /// NonSerialized keeps the runtime actor out of the asset. TakeDamage dereferences it, so
        /// it must be set before any damage is applied.
        /// </summary>
        [System.NonSerialized]
        [HideInInspector]
        public LucidActor actor;

        /// <summary>
        /// Unity stores enum fields as integers, so inserting a member ahead of others renumbers
        /// the later ones in data that is already saved.
        /// </summary>
        public enum CharacterStats
        {
            Armor,
            CritChance,
            CritMultiplier,
            Damage,
            Defense,
            Encumbrance,
            Energy,
            Experience,
            ExtraLives,
            Health,
            Level,
            Mana,
            PremiumCurrency,
            Resistance,
            Score
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Refills health, energy and mana to their caps and restores score and lives. Level,
        /// experience, armor and the caps themselves stay as they are.
        /// </summary>
        public void ResetCharacterStats()
        {
            score = 0;
            extraLives = 2;
            health = maxHealth;
            energy = maxEnergy;
            mana = maxMana;
        }

        /// <summary>
        /// Adds to the count with no upper bound.
        /// </summary>
        public void AddExtraLives(int amount = 1)
        {
            extraLives += amount;
        }

        /// <summary>
        /// The count is not clamped, so repeated calls can take it below zero.
        /// </summary>
        public void SubtractExtraLife(int amount = 1)
        {
            extraLives -= amount;
        }

        /// <summary>
        /// Clamps the result to 0..maxHealth. With health 80 and maxHealth 100, +30 gives 100 and
        /// -90 gives 0. ApplyEnergy and ApplyMana follow the same rule.
        /// </summary>
        public void ApplyHealth(float amount)
        {
            if (health + amount > maxHealth)
            {
                health = maxHealth;
            }
            else if (health + amount < 0)
            {
                health = 0f;
            }
            else
            {
                health += amount;
            }
        }

        public void ApplyEnergy(float amount)
        {
            if ((energy + amount) > maxEnergy)
            {
                energy = maxEnergy;
            }
            else if (energy + amount < 0)
            {
                energy = 0f;
            }
            else
            {
                energy += amount;
            }
        }

        public void ApplyMana(float amount)
        {
            if ((mana + amount) > maxMana)
            {
                mana = maxMana;
            }
            else if (mana + amount < 0)
            {
                mana = 0f;
            }
            else
            {
                mana += amount;
            }
        }

        #endregion

        //---------- Public Methods Start ------------

        #region Public

        public void TakeDamage(DamageInfo damageInfo)
        {
            // Damage of type None returns before any listener is told and before health changes.
            if (damageInfo.type == DamageInfo.DamageType.None)
            {
                return;
            }
            
            if(damageInfo.type == DamageInfo.DamageType.KillZone)
            {
                // Kill-zone damage skips mitigation and adds the full health cap. Against
                // maxHealth 100, 0 damage becomes 100, which is enough to empty a full pool.
                damageInfo.damage += maxHealth;
            }
            else
            {
                damageInfo.damage = LucidDamageHandler.CalculateMitigatedDamage(actor, damageInfo.damage, damageInfo.type);
            }

            // Each attackable gets the same DamageInfo object after mitigation but before the sign
            // is dropped. Whatever damage value it leaves is what gets subtracted below.
            for (int i = 0; i < actor.attackables.Length; i++)
            {
                actor.attackables[i].OnAttackReceived(damageInfo);
            }

            // Abs turns a negative amount into damage rather than healing. Health is not clamped
            // here, so it can fall below zero, and LucidDamageHandler treats anything under 1 as
            // dead.
            damageInfo.damage = Mathf.Abs(damageInfo.damage);
            health -= damageInfo.damage;
        }

        /// <summary>
        /// Only the lower bound of zero is enforced here.
        /// </summary>
        public void TakeMana(int amount)
        {
            mana -= amount;

            if (mana < 0f)
            {
                mana = 0f;
            }
        }

        #endregion

        #region Protected

        /// <summary>
        /// Raises the caps using the entry at the current level, replaces the flat stats, then
        /// advances level. The increment comes last so the entry read matches the level being left.
        /// </summary>
        private void LevelUp()
        {
            maxHealth += levelUps[level].maxHealth;
            maxEnergy += levelUps[level].maxEnergy;
            maxMana += levelUps[level].maxMana;

            defense = levelUps[level].baseDefense;

            baseDamage = levelUps[level].baseDamage;
            resistance = levelUps[level].baseResistance;

            maxEncumbrance = levelUps[level].maxEncumbrance;

            level += 1;
        }

        #endregion

        //---------- Public Methods End --------------

        public void SaveCharacterData()
        {
            // Only records the request by setting the flag; no data is written here.
            saveLocalDataOnClose = true;
        }
    }
}
