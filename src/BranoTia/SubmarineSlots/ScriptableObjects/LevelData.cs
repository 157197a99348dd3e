/*
 * Asset describing one level: its name and icon, ambient sounds and music, skybox, player
 * spotlight and height, spawner settings, store unlock cost, light and fog values, and terrain
 * prefabs. Code elsewhere reads these fields.
 */
using UnityEngine;

namespace BranoTia.SubmarineSlots.ScriptableObjects
{
    [CreateAssetMenu(fileName = "LevelData", menuName = "SubSlots/LevelData")]
    public class LevelData : ScriptableObject
    {
        public string Name;
        public Sprite Icon;

        [Header("Audio")]
        public AudioClip[] AmbientSounds;
        [Space(5)]
        public AudioClip MusicTrack;

        [Header("Skybox")]
        public Material Skybox;

        public bool PlayerSpotlight;

        [Tooltip("Whether to turn on the player spotlight or not")]
        public float PlayerHeight = 68f;
        /// <summary>
        /// Refers to a separate SpawnerSettings asset, so several levels can share one spawner
        /// configuration.
        /// </summary>
        public SpawnerSettings SpawnerSettings;

        // Purchasing 
        [Header("Store")] 
        public int UnlockCost = 100;

        [Header("Light Settings")]

        public Color LightColor = Color.white;
        public float LightIntensity = 1.1f;
        public float LightMultiplier = 1.23f;

        public Color FogColor = Color.white;
        public float FogDensity = 0.007f;

        public GameObject[] TerrainPrefabs;
    }
}
