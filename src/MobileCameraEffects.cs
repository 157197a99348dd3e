/*
 * An empty component: its Awake has no body.
 */
using UnityEngine;

public class MobileCameraEffects : MonoBehaviour {
	void Awake () {
    }
}
