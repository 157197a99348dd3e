/*
 * On start, activates the monitor that this object's Camera renders to.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CasinoGameDisplay : MonoBehaviour
{

	void Start () {
		Display.displays[GetComponent<Camera>().targetDisplay].Activate();
	}

}
