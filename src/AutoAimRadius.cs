/*
 * Holds auto-aim settings, with thresholdAngle limited to 0 to 180 in the inspector, and calls
 * GetNearestTarget every frame.
 */
using UnityEngine;
using SolvoNix.Actors;

public class AutoAimRadius : MonoBehaviour
{
    public bool useAutoAim = true;

    [Range(0, 180)]
    public int thresholdAngle = 10;

    public Transform nearestTarget;

	// Update is called once per frame
	void Update ()
    {
        GetNearestTarget();	
	}

    public void GetNearestTarget()
    {

    }
}
