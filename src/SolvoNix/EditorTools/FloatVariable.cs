/*
 * Wraps a single float in an asset so that scene objects can share one value by referencing the
 * same asset.
 */
using UnityEngine;

namespace SolvoNix.EditorTools
{
    [CreateAssetMenu(menuName = "SolvoNix/Extended Properties/New FloatVariable")]
    public class FloatVariable : ScriptableObject
    {
        public float Value;
    }
}
