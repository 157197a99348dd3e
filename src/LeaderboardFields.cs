using UnityEngine;

/// <summary>
/// The leaderboard screen's parts: the container that holds one row per entry.
/// </summary>
[System.Serializable]
public class LeaderboardFields
{
	public GameObject leaderboardEntryContainer;
}
