/*
 * Declares an empty faction asset type; LucidFactions tells factions apart by the asset's name or
 * by its reference.
 */
using UnityEngine;

namespace SolvoNix.Actors
{
    [CreateAssetMenu(menuName = "SolvoNix/Actors/New Faction", order = 120)]
    public class FactionDefinition : ScriptableObject
    {
        
    }
}
