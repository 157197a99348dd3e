/*
 * Holds a single flag that picks destroying over deactivating; the class has no methods.
 */
using UnityEngine;

public class StandaloneOnly : MonoBehaviour {
    public bool destroyInsteadOfDeactivate;
}
