using UnityEngine;
using UnityEngine.SceneManagement;

public class CasinoGameDisplay : MonoBehaviour
{

	void Start () {
		int casinoDisplay = GetComponent<Camera>().targetDisplay;
		// targetDisplay must be the index of a connected display, or this throws.
		Display.displays[casinoDisplay].Activate();
	}

}
