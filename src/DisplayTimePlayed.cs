/*
 * Takes a TextMeshProUGUI for a played-time readout, using the one on this object when none is
 * assigned, and starts the MonitorScoreValue coroutine in Start.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

public class DisplayTimePlayed : MonoBehaviour
{
    public TextMeshProUGUI timePlayedValue;
    
    [Range(0.1f, 1f)]
    public float updateSpeed = .2f;

    private void Awake()
    {
        if (!timePlayedValue)
        {
            timePlayedValue = GetComponent<TextMeshProUGUI>();
        }
    }

    private void Start()
    {
        StartCoroutine(MonitorScoreValue());
    }

    IEnumerator MonitorScoreValue()
    {
        yield break;
    }
}
