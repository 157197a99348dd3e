/*
 * Shows the player's credits in a Text, refreshed by a repeating invoke that runs only while
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerCurrencyDisplay : MonoBehaviour {
    [Range(0, 1)]
    public float refreshTime = 0.25f;
    public Text currencyField;

    void Awake () {
        if (!currencyField) {
            currencyField = GetComponent<Text>();
        }
    }

    void OnEnable () {
        InvokeRepeating("UpdatePlayerCurrency", 0, refreshTime);
    }

    void OnDisable () {
        CancelInvoke("UpdatePlayerCurrency");
    }

    public void UpdatePlayerCurrency() {
        // N0 groups digits with no decimals, so in an English culture 1234567 shows as 1,234,567.
        currencyField.text = LocalGame.playerManager.playerInfo.credits.ToString("N0");
    }
}
