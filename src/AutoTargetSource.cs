/*
 * An empty marker: AutoTarget.Awake takes its transform from the children as volumeSource.
 */
using UnityEngine;

public class AutoTargetSource : MonoBehaviour
{
	
}
