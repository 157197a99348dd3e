/*
 * Moves a player transform sideways between fixed x lane positions. A coroutine eases it toward
 * the selected lane and snaps it once it is close enough.
 */
using UnityEngine;
using ControlFreak2;
using System.Collections;
using System.Collections.Generic;

public class LaneSnap : MonoBehaviour
{
	public List<float> laneValues = new List<float>();

	public Transform playerTransform;

	[Range(1, 10)]
	public float laneChangeSpeed = 1;
	[Range(0, 1)]
	public float snapDistance = 0.01f;

	public int currentLane { get; protected set; }

	

	void Start ()
	{
		
		// These four lanes are appended after any Inspector entries. Lane 1 is the second entry,
		// which is x -1.95 when the list starts empty.
		laneValues.Add(-5.25f);
		laneValues.Add(-1.95f);
		laneValues.Add(1.95f);
		laneValues.Add(5.25f);

		currentLane = 1;	
	}

	public void CurrentLaneIncrease()
	{
		if(currentLane < laneValues.Count - 1)
		{
			currentLane++;
		}

		// Runs even at an edge lane; a press stops the move of the one before.
		StopAllCoroutines();
		StartCoroutine(ChangeLanes(currentLane));
	}

	public void CurrentLaneDecrease()
	{
		if(currentLane > 0)
		{
			currentLane--;
		}

		StopAllCoroutines();
		StartCoroutine(ChangeLanes(currentLane));
	}

	IEnumerator ChangeLanes(int targetLane)
	{
		float tVal = laneValues[targetLane];
		var pos = playerTransform.position;

		// The loop ends on exact equality, which the snap below reaches by setting x to the target
		// once within snapDistance.
		while(pos.x != tVal)
		{
			float xVal;
			if(Mathf.Abs(pos.x - tVal) <= snapDistance)
			{
				xVal = tVal;
			}
			else
			{
				// Each frame covers a fraction of the gap; laneChangeSpeed 5 at 60 fps moves about
				// 8% of it.
				xVal = Mathf.Lerp(pos.x, tVal, Time.deltaTime * laneChangeSpeed);
			}
			
			playerTransform.position = new Vector3(xVal, pos.y, pos.z);
			yield return null;
			pos = playerTransform.position;
		}	
	}
}
