/*
 * Holds targeting settings and, each time it is enabled, caches the first Player's transform.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetingHUD : MonoBehaviour {
    public float fireDistance        = 200f;
    public float refreshRate         { get; protected set; } = 0.0001f;
    public GameObject targetReticlePrefab;
    public LayerMask layerMask;
    public Transform player          { get; protected set; }

    void OnEnable () {
        // With no Player in the scene the lookup returns null and reading transform throws.
        player = FindObjectOfType<Player>().transform;
    }
}
