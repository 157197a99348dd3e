/*
 * An empty component whose only member is a parameterless constructor.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatMeterHealth : MonoBehaviour {
    public StatMeterHealth() { }
}
