/*
 * Plain record for one hit: its type, amount, source actor, target handler and critical flag.
 * SetDamageInfo copies the fields into an existing instance, so a projectile can pass its hit to a
 * damage dealer without the two sharing one object.
 */
namespace SolvoNix.Actors
{
    public class DamageInfo
    {
        public enum DamageType { None, KillZone, Crushing, Piercing, Slashing, Bleed, Fire, Ice, Acid, Falling }
        public DamageType type;
        public float damage;
        public LucidActor sourceActor;
        public LucidDamageHandler targetHandler;

        public bool isCritical;

        public DamageInfo()
        {
            type = DamageType.None;
            damage = 0;
            sourceActor = null;
            targetHandler = null;
            isCritical = false;
        }
        public DamageInfo(float damage, LucidActor sourceActor, LucidDamageHandler targetHandler, DamageType type = DamageType.None, bool isCritical = false)
        {
            this.type = type;
            this.damage = damage;
            this.sourceActor = sourceActor;
            this.targetHandler = targetHandler;
            this.isCritical = isCritical;
        }
        /// <summary>
        /// Copies the actor and handler references, so both records then point at the same actors;
        /// target must not be null.
        /// </summary>
        public static void SetDamageInfo(DamageInfo source, DamageInfo target)
        {
            target.type = source.type;
            target.damage = source.damage;
            target.sourceActor = source.sourceActor;
            target.targetHandler = source.targetHandler;
            target.isCritical = source.isCritical;
        }
    }

}
