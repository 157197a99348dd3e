/*
 * Subscribes to the sibling RandomSpawner's item-spawned event and posts an on-screen announcement
 * for every spawn. It also plays the optional AudioSource each time.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SolvoNix
{
    [RequireComponent(typeof(RandomSpawner))]
    public class SpawnAnouncer : MonoBehaviour
    {
        [TextArea(3, 5)]
        public string anounceText;

        public AudioSource audioSource { get; protected set; }

        public RandomSpawner randomSpawner { get; protected set; }

        private void Awake ()
        {
            audioSource = GetComponent<AudioSource > ();
            randomSpawner = GetComponent<RandomSpawner> ();
            randomSpawner.onItemSpawned.AddListener (OnSpawn);
        }

        public void OnSpawn (GameObject spawn)
        {
            // The spawner passes the prefab, not the instance, so {0} in anounceText becomes the
            // prefab's name.
            NotificationEvents.eventSpawnOSM.Invoke (string.Format(anounceText, spawn.name), Color.red);

            // announce event
            if (audioSource)
            {
                audioSource.Play ();
            }
        }
    }
}
