/*
 * Scatters a random selection of prefabs around this point each time the component is enabled, or
 * whenever SpawnObjects is called. Every list entry gets its own independent roll, so one call can
 * spawn none, some or all of them. Each spawn is placed at a random horizontal offset, reset to
 * zero rotation and, if it has a Rigidbody, pushed outward from the spawner. With
 * disableAfterSpawn the component turns itself off, so enabling it again spawns again.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdvancedSpawner : MonoBehaviour
{
    [System.Serializable]
    public class SpawnableObject{
        public GameObject objectToSpawn;
        public float spawnChance;
        public bool distanceBased;
        public float distanceMultiplier = 0.1f;
    }

    [Header("Gizmo Settings")]
    public Color gizmoColor = Color.magenta;
    [Range(0.1f, 10f)]
    public float gizmoScale = 1f;

    [Header("Spawnable Objects")]
    [HideInInspector]
    public List<SpawnableObject> spawnableObjects;

    [Header("Spawner Settings")]
    public float popForce = 10f;
    public float popRadius = 1f;
    public float verticalOffset = 1f;
    public bool spawnOnEnable = true;
    public bool disableAfterSpawn = true;


    void OnDrawGizmos()
    {
        Gizmos.color = gizmoColor;
        Gizmos.DrawSphere(transform.position, gizmoScale);
    }

    void OnEnable()
    {
        if(spawnOnEnable)
            SpawnObjects();
    }

    public void SpawnObjects(){

        // Handy if you want your spawner to not actually do anything when left empty.
        if(spawnableObjects.Count < 1)
            return;

        for(int i = 0; i < spawnableObjects.Count; i++){

            SpawnableObject spawnableItem = spawnableObjects[i];
            float spawnChanceValue = 0f;


            if(spawnableItem.distanceBased)
            {
                if(spawnChanceValue < spawnableItem.spawnChance)
                    spawnChanceValue = 0f;
                else
                    spawnChanceValue = spawnableItem.spawnChance;
            }else
                spawnChanceValue = spawnableItem.spawnChance;

            // Random.Range on floats includes both ends, so a chance of 1 always spawns and 0.25
            // spawns on about a quarter of rolls.
            if(Random.Range(0f, 1f) <= spawnChanceValue)
            {
                GameObject spawnableObject = Instantiate(spawnableItem.objectToSpawn,
                transform.position, transform.rotation, null);
                spawnableObject.transform.position = transform.position + new Vector3(Random.Range(-popRadius, popRadius), verticalOffset,
                    Random.Range(-popRadius, popRadius));
                spawnableObject.transform.eulerAngles = Vector3.zero;
                Rigidbody parentRigidbody = spawnableObject.GetComponent<Rigidbody>();
                // With the defaults the explosion radius is 1 + 1 + 1 = 3, which covers the
                // farthest offset of about 1.73 units, so the push reaches any position these
                // defaults can produce.
                if(parentRigidbody)
                    parentRigidbody.AddExplosionForce(popForce, transform.position, popRadius + verticalOffset + 1f);
            }
        }

        if(disableAfterSpawn)
            enabled = false;

    }
}
