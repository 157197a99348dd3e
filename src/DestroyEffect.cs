using UnityEngine;
using ControlFreak2;

public class DestroyEffect : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
	{

	    // Pressing Z, X or C removes this whole object.
	    if (CF2Input.GetKeyDown(KeyCode.Z)
	        || CF2Input.GetKeyDown(KeyCode.X)
	        || CF2Input.GetKeyDown(KeyCode.C))

            Destroy(transform.gameObject);
	}
}
