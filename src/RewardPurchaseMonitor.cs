/*
 * Each frame, makes its Button interactable only while the player's Vellanex covers the selected
 * reward's price.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class RewardPurchaseMonitor : MonoBehaviour
{
	public Button button { get; protected set; }
	

	private void Awake()
	{
		button = GetComponent<Button>();
	}

	private void Update()
	{
		// A balance equal to the price counts as affordable.
		button.interactable = VGRewardsManager.instance.selectedRewardObject.rewardPrice <= LocalGame.playerManager.currentVellanex;
	}
}
