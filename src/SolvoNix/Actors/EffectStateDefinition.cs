/*
 * Declares an empty asset type for effect states, which can be created from the SolvoNix asset
 * menu.
 */
using UnityEngine;

namespace SolvoNix.Actors
{
    [CreateAssetMenu(menuName = "SolvoNix/Actors/New Effect State (Buff-Debuff)", order = 110)]
    public class EffectStateDefinition : ScriptableObject
    {

    }
}
