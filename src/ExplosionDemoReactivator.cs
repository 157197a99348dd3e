/*
 * Restarts this object and all its children right away and then every TimeDelayToReactivate
 * seconds, so that effects placed under it play again.
 */
using UnityEngine;

public class ExplosionDemoReactivator : MonoBehaviour
{

    public float TimeDelayToReactivate = 3;
	// Use this for initialization
	void Start ()
	{

		InvokeRepeating("Reactivate", 0, TimeDelayToReactivate);
	}

    void Reactivate()
	{
		var tr = GetComponentsInChildren<Transform>();

	    foreach (var t in tr)
	    {
	        // Each object is switched off and then on again, which runs its disable and enable
	        // callbacks.
	        t.gameObject.SetActive(false);
			t.gameObject.SetActive(true);
        }

	}
}
