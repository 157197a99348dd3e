/*
 * Defines a loot table asset as a list of drops. Each drop pairs an item prefab with a drop chance
 * and a quantity range, and the list is hidden from the default inspector.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolvoNix.Actors
{
    [CreateAssetMenu(fileName = "Loot Table", menuName = "SolvoNix/Actors/New Loot Table", order = 130)]
    public class LootTableDefinition : ScriptableObject
    {
        [HideInInspector] public List<ItemDrop> itemDrops = new List<ItemDrop>();

        [System.Serializable]
        public struct ItemDrop
        {
            public GameObject itemPrefab;
            /// <summary>
            /// A probability in 0..1; Range only constrains the inspector slider.
            /// </summary>
            [Range(0f, 1f)] public float dropChance;
            [MinMaxIntRange(1, 99)]  public RangedInt quantity;
        }
    }
}
