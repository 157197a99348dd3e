/*
 * Keeps at most one spawned object alive at this point. Start schedules the first spawn after a
 * random delay; Update then watches for the instance to be destroyed and, if respawnable,
 * schedules another. The spawning flag stops Update from queuing a second spawn while one is
 * pending; without respawn it stays true after the first loss, so nothing further spawns.
 */
using UnityEngine;
using SolvoNix;

public class GenericSpawner : MonoBehaviour
{
    [Header("Gizmo Settings")]
    public Color gizmoColor = Color.magenta;
    [Range(0.1f, 10f)]
    public float gizmoScale = 1f;

    [Space(3)]
    [Header("Spawner Settings")]
    public string spawnName = "Tiger I";

    [MinMaxFloatRangeAttribute(0, 120)]
    public RangedFloat spawnDelay = new RangedFloat(0,1);
    public float maxRespawnDelay = 5f;
    public bool respawnable = false;
    public bool spawnAsChild = true;
    [Tooltip("Disabling this will cause the spawned object to immediately be affected by physics forces.")]
    public bool spawnIsKinematic = true;

    public GameObject[] spawnables;
    private GameObject spawnedObjectInstance;
    private bool spawning = false;

    void OnDrawGizmos()
    {
        Gizmos.color = gizmoColor;
        Gizmos.DrawSphere(transform.position, gizmoScale);
    }

    void Start(){
        if(spawnables.Length <= 0)
            return;

        spawning = true;
        InvokeRespawn();
    }

    void Update(){
        if(spawnedObjectInstance == null && !spawning){
            spawning = true;
            if(respawnable){
                InvokeRespawn();
            }
        }
    }

    void InvokeRespawn()
    {
        // Invoke looks the method up by name, so renaming NewSpawn stops spawning.
        Invoke("NewSpawn", Random.Range(spawnDelay.min, spawnDelay.max));
    }


    void NewSpawn(){
        if(spawnables.Length < 1)
            return;

        // Integer Random.Range excludes the maximum, so any index from 0 to Length - 1 can be
        // picked.
        int index = Random.Range(0, spawnables.Length);
        spawnedObjectInstance = Instantiate(spawnables[index], transform.position, transform.rotation,
        spawnAsChild ? transform : null);
        spawnedObjectInstance.name = spawnName;
        spawnedObjectInstance.GetComponent<Rigidbody>().isKinematic = spawnIsKinematic;

        // Strips the prefab's LifeTime component from the instance, since LifeTime schedules its
        // own object's destruction.
        Destroy(spawnedObjectInstance.GetComponent<LifeTime>());

        spawning = false;
    }
}
