/*
 * Pairs a faction asset with a standing value that the inspector limits to -100..100.
 */
using UnityEngine;

namespace SolvoNix.Actors
{
    [System.Serializable]
    public class ActorFaction
    {
        public FactionDefinition faction;
        [Range(-100, 100)] public int value;
    }
}
