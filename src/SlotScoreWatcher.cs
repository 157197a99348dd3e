/*
 * Copies the slots game's money text into this object's Text every frame while
 * LocalGame.gameManager.slotsGame exists. When it is gone, the coroutine waits tick seconds (1
 * from Start) and starts a fresh copy of itself, so copying resumes once a slots game appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class SlotScoreWatcher : MonoBehaviour
{
    private Text myText;
    private bool isLookingForSlots;
    private bool isWatchingScore;

	// Use this for initialization
	void Start ()
    {
        myText = GetComponent<Text>();
        StartCoroutine(WatchSlotsScore(1f));
	}

    IEnumerator WatchSlotsScore(float tick)
    {
        isWatchingScore = true;

        while (LocalGame.gameManager.slotsGame)
        {
            myText.text = LocalGame.gameManager.slotsGame.textMoney.text;

            yield return null;
        }

        isWatchingScore = false;       

        yield return new WaitForSeconds(tick);

        StartCoroutine(WatchSlotsScore(tick));
    }
}
