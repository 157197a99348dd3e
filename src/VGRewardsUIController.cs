/*
 * Owns the rewards screen panels and buttons. Cancel clears the selection, and purchase deducts
 * the selected reward's price and saves. The opt-in toggle is copied from the player's setting
 * every frame. isChangingOptIn pauses that copying while a toggle change is passed to
 * VGRewardsManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class VGRewardsUIController : MonoBehaviour
{
	[SerializeField]
	private GameObject _rewardsTitle;
	[SerializeField]
	private GameObject _vellanex;

	[SerializeField]
	private GameObject _rewardsPanel;
	[SerializeField]
	private GameObject _detailsPanel;

	[SerializeField]
	private VGRewardDetails _rewardDetails;

	public Button cancelButton;
	public Button purchaseButton;

	public Toggle rewardsOptInToggle;
	bool isChangingOptIn;

	public GameObject rewardsTitle { get { return _rewardsTitle; } }
	public GameObject vellanex { get { return _vellanex; } }
	public GameObject detailsPanel { get { return _detailsPanel; } }
	public VGRewardDetails rewardDetails { get { return _rewardDetails; } }

	private void Awake()
	{
		cancelButton.onClick.AddListener(OnCancelButtonClick);
		purchaseButton.onClick.AddListener(OnPurchaseButtonClick);
	}

	private void Update()
	{
		// The toggle is synced only once the player has a character.
		if (!isChangingOptIn && LocalGame.playerManager.actor.character)
		{
			rewardsOptInToggle.isOn = LocalGame.playerManager.vgrewardsOptIn;
		}
	}

	private void OnCancelButtonClick()
	{
		_detailsPanel.SetActive(false);
		VGRewardsManager.instance.SetSelectedReward(null);
	}

	private void OnPurchaseButtonClick()
	{
		// A short balance returns without any change; a balance equal to the price is enough.
		if (LocalGame.playerManager.currentVellanex < VGRewardsManager.instance.selectedRewardObject.rewardPrice)
		{
			return;
		}

		// The panel closes but the selection stays set, so ShowRewardsScreen(true) reopens details
		// for the same reward.
		HideDetailsScreen();

		LocalGame.playerManager.DeductVellanex(VGRewardsManager.instance.selectedRewardObject.rewardPrice);
		VGRewardsManager.instance.SavePlayerRewardsRecord();
	}

	public void ShowRewardsScreen(bool value)
	{
		// Unity objects convert to bool, so details open only when showing and a reward is
		// selected.
		_detailsPanel.SetActive(value && VGRewardsManager.instance.selectedRewardObject);
		_rewardsPanel.SetActive(value);
		_rewardsTitle.SetActive(value);
		_vellanex.SetActive(value);
	}

	public void HideDetailsScreen()
	{
		_detailsPanel.SetActive(false);
	}

	public void OnRewardsOptInToggleChange(Toggle toggle)
	{
		// The flag is raised only for the length of this synchronous call into the manager.
		isChangingOptIn = true;
		VGRewardsManager.instance.ToggleVGRewardsOptIn(toggle.isOn);
		isChangingOptIn = false;
	}
}
