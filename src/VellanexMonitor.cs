/*
 * Shows the player's Vellanex balance as text and plays every audio clip at the camera when the
 * balance rises.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TextMeshProUGUI))]
public class VellanexMonitor : MonoBehaviour
{
    public AudioClip[] audioClips;

	protected TextMeshProUGUI valueText;

    /// <summary>
    /// Starting at -1 makes the first sync show the balance without sound.
    /// </summary>
    int currentValue = -1;

    private void Awake()
	{
		valueText = GetComponent<TextMeshProUGUI>();
	}

	private void Update()
	{
		if (LocalGame.playerManager.currentVellanex != currentValue)
		{
			IncrementVellanex();
		}
		
		valueText.text = string.Format("§{0}", currentValue.ToString("N0"));

        
	}

    void IncrementVellanex()
    {
        // Both checks use the old value before it is overwritten. A drop, or the first sync from
        // -1, stays silent, while a rise from 100 to 200 plays each clip once.
        bool valBiggerThanZero = currentValue >= 0;
        bool currentValLessThanCurrency = currentValue < LocalGame.playerManager.currentVellanex;

        Transform pos = Camera.main.transform;

        currentValue = LocalGame.playerManager.currentVellanex;

        if (valBiggerThanZero && currentValLessThanCurrency)
        {
            for (int i = 0; i < audioClips.Length; i++)
            {
                AudioSource.PlayClipAtPoint(audioClips[i], pos.position, 1.0f);
            }
        }
    }
}
