/*
 * Component with empty Start and Update methods; it adds no behaviour.
 */
using UnityEngine;

public class RewardsConnectingPanel : MonoBehaviour
{
	private void Start()
	{
		
	}

	private void Update()
	{
		
	}
}
