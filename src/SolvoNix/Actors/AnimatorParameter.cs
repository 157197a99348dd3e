namespace SolvoNix.Actors
{
    /// <summary>
    /// One animator parameter to set, with the value to set it to. Certain entries always fire; the
    /// others form a pool from which LucidAnimator picks one.
    /// </summary>
    [System.Serializable]
    public class AnimatorParameter
    {
        public enum ParameterTypes { State, Trigger, Bool, Float, FloatRange, Int, IntRange }
        public enum TriggerOdds { Certain, Random }

        public string parameterName;
        public ParameterTypes parameterType = ParameterTypes.Trigger;
        public TriggerOdds triggerOdds = TriggerOdds.Certain;
        public bool boolValue;
        public float floatValue;
        public RangedFloat floatRange;
        public int intValue;
        public RangedInt intRange;
    }
}
