namespace SolvoNix.Actors
{
    /// <summary>
    /// The actor being targeted and the transform to aim at. A value type, so default means no target.
    /// </summary>
    [System.Serializable]
    public struct TargetInfo
    {
        public LucidActor actor;
        public UnityEngine.Transform transform;
    }
}
