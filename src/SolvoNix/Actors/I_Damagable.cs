namespace SolvoNix.Actors
{
    /// <summary>
    /// Told of every typed hit on its actor, after mitigation and before health is reduced; it may
    /// change damageInfo.damage.
    /// </summary>
    public interface I_Damagable
    {
        void OnAttackReceived(DamageInfo damageInfo);
    }
}
