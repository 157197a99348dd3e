/*
 * Exposes two public methods with empty bodies, so calling either does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardAdButton : MonoBehaviour {
    public void ShowRewardAdScreen() {
    }

    public void OfferRewardAds() {
    }
}
