/*
 * After startDelay scaled seconds, repeatedly tints the TextMeshProUGUI on this object by sampling
 * colorCycle from 0 to 1 over cycleTime seconds.
 */
using System.Collections;
using UnityEngine;

using TMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
public class FadeCycleTMPro : MonoBehaviour
{
	public float startDelay = 0f;
	public float cycleTime = 1f;
	public Gradient colorCycle;
	public TextMeshProUGUI textMeshPro;

	void Awake ()
	{
		// This always overwrites textMeshPro with the component on this object, so any inspector
		// value is replaced.
		textMeshPro = GetComponent<TextMeshProUGUI>();
	}

    void Start()
    {
        StartCoroutine(ProcessCycle(startDelay));
    }
	
    IEnumerator ProcessCycle(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);

        float time = 0f;

        // time goes back to 0 once it reaches cycleTime, so the loop keeps going. It only ends if
        // a single frame's delta carries time from below cycleTime to twice cycleTime or more.
        while (time < cycleTime * 2)
        {
            textMeshPro.color = colorCycle.Evaluate(time/cycleTime);

            if (time >= cycleTime)
            {
                time = 0f;
            }

            yield return null;
            time += Time.deltaTime;
        }
    }
}
