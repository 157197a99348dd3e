/*
 * Holds the details panel's image and text fields. When eventRewardObjectSet is invoked with a
 * reward, it refills them and opens the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class VGRewardDetails : MonoBehaviour
{
	public Image rewardImage;
	public TextMeshProUGUI rewardTitle;
	public TextMeshProUGUI rewardPrice;
	public TextMeshProUGUI rewardDetails;

	private VGRewardsUIController rewardsUIController;

	public EventRewardObjectSet eventRewardObjectSet = new EventRewardObjectSet();

	private void Start()
	{
		rewardsUIController = FindObjectOfType<VGRewardsUIController>();

		// The listener is added in Start, so invocations before then reach no handler.
		eventRewardObjectSet.AddListener(OnRewardObjectSet);
	}

	private void OnRewardObjectSet(VGRewardObject rewardObject)
	{
		// Unlike VGReward's click handler, this path leaves the description text as it was.
		rewardImage.sprite = rewardObject.rewardImages[0];
		rewardTitle.text = rewardObject.rewardTitle;
		rewardPrice.text = string.Format("§{0}", rewardObject.rewardPrice.ToString("N0"));

		rewardsUIController.detailsPanel.SetActive(true);
	}

	[HideInInspector]
	public class EventRewardObjectSet : UnityEvent<VGRewardObject> { }
}
