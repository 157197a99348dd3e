/*
 * Single rewards manager that handles opt-in, awards Vellanex when a new game starts, and keeps
 * the reward the player selected. Each award adds currency, starts a cooldown, shows a delayed fly
 * notice and saves player data. A timed Invoke later clears the cooldown so the next award can go
 * through.
 */
using System.Collections;
using UnityEngine;

public class VGRewardsManager : MonoBehaviour
{
	[HideInInspector]
	public GameObject rewardsFlyNoticePrefab;
	[HideInInspector]
	[Range(0, 5)]
	public float rewardsFlyNoticeDelay;

	[HideInInspector]
	public int rewardpointsPerGame = 100;
	[HideInInspector]
	[Tooltip("The minimum play time between Vellanex gains, in seconds.")]
	[Range(0, 30)]
	public int rewardpointsGainCooldown = 10;
	[SerializeField]
	[HideInInspector]
	[Header("New Account Bonuses")]
	private int rewardpointsStarterBonus = 100;

	public static VGRewardsManager instance { get; protected set; }

	public VGRewardObject selectedRewardObject { get; protected set; }
	public float rewardpointsGainCooldownTime { get; protected set; }

	bool isManagerLoggedIn;

	public static class Events
	{
		public static EventPointsChange OnPointsGain = new EventPointsChange();


		public class EventPointsChange : UnityEngine.Events.UnityEvent<int> { };
	}

	private void Awake()
	{
		// The first instance wins; later copies destroy their GameObject and never register the
		// new-game listener.
		if (!instance)
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
			return;
		}

		GameEvents.eventStartNewGame.AddListener(OnEventNewGameStarted);
	}

	public void ToggleVGRewardsOptIn(bool toggleValue)
	{
		LocalGame.playerManager.vgrewardsOptIn = toggleValue;

		if (toggleValue == true)
		{
			// A negative balance is treated as no record yet, so opting in registers the player
			// and grants the starter bonus.
			if (LocalGame.playerManager.currentVellanex < 0)
			{
				RegisterNewPlayer();
			}
		}
	}

	public void RegisterNewPlayer()
	{
		RegisterNewPlayer(Combu.CombuManager.localUser.userName, LocalGame.userManager.passWord, Combu.CombuManager.localUser.email);
	}

	/// <summary>
	/// The account is the rewards record: registering gives it the starter bonus.
	/// </summary>
	public void RegisterNewPlayer(string username, string password, string email)
	{
		LocalGame.playerManager.SetCurrentVellanex(rewardpointsStarterBonus);
		SavePlayerRewardsRecord();
	}

		

	public void SetSelectedReward(VGRewardObject rewardObject)
	{
		selectedRewardObject = rewardObject;
	}

	public void SavePlayerRewardsRecord()
	{
		LocalGame.playerManager.playerInfo.SavePlayerData();
	}

	void OnEventNewGameStarted()
	{
		AwardVellanex();
	}

	public void AwardVellanex(int value = -1)
	{
		// Awards during the cooldown are dropped, not queued, so a game started within
		// rewardpointsGainCooldown seconds of the last award gives nothing.
		if (!LocalGame.playerManager.vgrewardsOptIn || rewardpointsGainCooldownTime > 0)
		{
			return;
		}

		// The default of -1 selects rewardpointsPerGame; any value of 0 or more is awarded as
		// given.
		if (value < 0)
		{
			LocalGame.playerManager.AddVellanex(rewardpointsPerGame);
		}
		else
		{
			LocalGame.playerManager.AddVellanex(value);
		}

		// This value holds the full cooldown until the Invoke below fires; it does not count down.
		// With 10, awards resume 10 seconds later.
		rewardpointsGainCooldownTime = rewardpointsGainCooldown;

		StartCoroutine(SpawnRewardsFlyNotice(rewardsFlyNoticeDelay));

		SavePlayerRewardsRecord();

		Invoke("ResetRewardCooldownTimer", rewardpointsGainCooldown);
	}

	public void SpendVellanex(int value)
	{
		LocalGame.playerManager.DeductVellanex(value);
	}

	IEnumerator SpawnRewardsFlyNotice(float delay = 0f)
	{
		// WaitForSeconds uses scaled time, so a time scale of zero holds the notice back.
		yield return new WaitForSeconds(delay);
		Instantiate(rewardsFlyNoticePrefab, null);
	}

	void ResetRewardCooldownTimer()
	{
		rewardpointsGainCooldownTime = 0f;
	}
}
