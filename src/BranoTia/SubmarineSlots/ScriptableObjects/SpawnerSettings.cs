/*
 * Asset holding a spawner's tuning values: which prefabs to use, how many to spawn, randomized
 * start and between-spawn delays, a cap on live objects, and the spawn area's size, offset,
 * forward clearance and object size. Spawner code elsewhere reads them, and they are edited in the
 * Inspector.
 */
using BranoTia.Utility;
using UnityEngine;

namespace BranoTia.SubmarineSlots.ScriptableObjects
{
    [CreateAssetMenu(fileName = "SpawnerSettings", menuName = "SubSlots/SpawnerSettings")]
  public class SpawnerSettings : ScriptableObject 
  {
    public GameObject[] Prefabs;
    
    [Tooltip("How many objects to spawn")]
    public int Count = -1;

    [Tooltip("Delay before spawning")]
    public RandomFloat StartDelay = new RandomFloat(1, 5, 0, 30);      

    [Tooltip("Delay between objects")]
    public RandomFloat SpawnDelay = new RandomFloat(1, 5, 0, 30);

    [Tooltip("The max amount allowed to exist at time")]
    public int SpawnCap = 10;

    [Tooltip("How big the spawner is")]
    public Vector3 Size = new Vector3(150, 124, 1);

    [Tooltip("xy in real world coordinates, z is distance from player")]
    public Vector3 Offset = new Vector3(220, 120, 300);

    [Tooltip("How much room you need to spawn")]
    public float ForwardClearence = 50f;

    [Tooltip("ObjectSize")]
    public float ObjectSize = 8;
  }
}
