/*
 * Each frame, mirrors the game manager's current round into a TextMeshPro text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RoundWatcher : MonoBehaviour {
    private TextMeshProUGUI roundValue;

    void Start () {
        roundValue = GetComponent<TextMeshProUGUI>();
    }

    void Update () {
        var stringValue = LocalGame.gameManager.currentRound.ToString("###,###,###,###,##0");
        // The text is written only when it changes; the format groups digits, so 1234 shows
        // "1,234" and 0 shows "0".
        if (roundValue.text != stringValue) {
            roundValue.text = stringValue;
        }
    }
}
