/*
 * Shows one reward asset's image, title and price on a shop button. On click, it fills the shared
 * details panel and marks that reward as selected. Because of ExecuteInEditMode, OnEnable also
 * fills the labels in the editor.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[ExecuteInEditMode]
[RequireComponent(typeof(Button))]
public class VGReward : MonoBehaviour
{
	[SerializeField]
	private VGRewardObject rewardObject;

	[SerializeField]
	private Image image;
	[SerializeField]
	private TextMeshProUGUI titleText;
	[SerializeField]
	private TextMeshProUGUI priceText;

	private Button button;
	private VGRewardsUIController rewardsUIController;

	

	private void Start()
	{
		button = GetComponent<Button>();
		button.onClick.AddListener(OnButtonClick);

		rewardsUIController = FindObjectOfType<VGRewardsUIController>();
	}

	private void OnEnable()
	{
		// If any reference is missing, filling is skipped entirely, so enabling a partly set-up
		// object changes nothing.
		if (!rewardObject || !image || !titleText || !priceText)
		{
			return;
		}

		titleText.text = rewardObject.rewardTitle;
		// The "N0" format adds group separators and no decimals; 12500 shows as §12,500 in an
		// English culture.
		priceText.text = string.Format("§{0}", rewardObject.rewardPrice.ToString("N0"));
		image.sprite = rewardObject.rewardImages[0];
	}

	private void OnButtonClick()
	{
		rewardsUIController.rewardDetails.rewardImage.sprite = rewardObject.rewardImages[0];
		rewardsUIController.rewardDetails.rewardTitle.text = rewardObject.rewardTitle;
		rewardsUIController.rewardDetails.rewardPrice.text = string.Format("§{0}", rewardObject.rewardPrice.ToString("N0"));
		rewardsUIController.rewardDetails.rewardDetails.text = rewardObject.rewardDescription;

		// The purchase button and RewardPurchaseMonitor read the price from the selection stored
		// here.
		VGRewardsManager.instance.SetSelectedReward(rewardObject);
		rewardsUIController.detailsPanel.SetActive(true);
	}
}
