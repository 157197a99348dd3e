using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the leaderboard: the top-place marker, rank, name and score.
/// </summary>
public class LeaderboardEntry : MonoBehaviour
{
	public Image topMarker;
	public Text rankField;
	public Text nameField;
	public Text scoreField;
}
