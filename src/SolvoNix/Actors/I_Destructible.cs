namespace SolvoNix.Actors
{
    /// <summary>
    /// Told once when its actor is destroyed, with the actor that destroyed it (which can be null).
    /// </summary>
    public interface I_Destructible
    {
        void OnDestruction(LucidActor destroyer);
    }
}
