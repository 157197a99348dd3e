/*
 * Asset describing one reward by title, price, description and images. VGReward and
 * VGRewardDetails display the first image, so the list needs at least one sprite.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "VGReward", menuName = "BranoTia/VG Rewards/New Reward Object", order = 2)]
public class VGRewardObject : ScriptableObject
{
	[HideInInspector]
	public string rewardTitle;
	[HideInInspector]
	public int rewardPrice;
	[HideInInspector]
	[TextArea(3, 10)]
	public string rewardDescription;

	[HideInInspector]
	public List<Sprite> rewardImages = new List<Sprite>();
}
