using System;
using Combu;
using BranoTia.SubmarineSlots.Core;
using SolvoNix.Actors;
using UnityEngine;

namespace BranoTia
{
	/// <summary>
	/// The signed-in player's casino wallet, stats and preferences, kept in the account's custom
	/// data. It sits beside PlayerManager and registers itself there.
	/// </summary>
	public class PlayerInfo : MonoBehaviour
	{
		private const string CharacterKey = "subs_character";
		private const string InventoryKey = "serializedInventory";

		public int guestCredits = 100;

		public int credits { get; private set; }
		public int score;
		public int actionEarnings;
		public int slotEarnings;
		public int enemyKills;
		public int playerAttacks;
		public string screenName;
		public bool enableMusic = true;
		public bool enableActionSound = true;
		public float viewDistance { get => Camera.main.farClipPlane; set => Camera.main.farClipPlane = value; }
		public bool hasOptedToReview;
		public bool hasOptedOutOfFeedback;
		public string dateOfLastFeedBackOption = string.Empty;
		public string playerInventoryString = string.Empty;

		public int currentRound => LocalGame.gameManager ? LocalGame.gameManager.currentRound : 0;

		private void Start()
		{
			LocalGame.playerManager.SetPlayerInfo(this);
			credits = LocalGame.playerManager.startingMoney;

			GameEvents.eventPlayerScoreIncrease.AddListener(OnScoreIncrease);
			GameEvents.eventIncreaseActionEarnings.AddListener(OnActionEarnings);
			GameEvents.eventIncreaseSlotEarnings.AddListener(OnSlotEarnings);
			GameEvents.eventIncreaseEnemyKills.AddListener(OnEnemyKilled);
			GameEvents.eventPlayerAttack.AddListener(OnPlayerAttack);
			ActorEvents.eventRegisterPlayer.AddListener(OnRegisterPlayer);
			GameEvents.eventSavePlayerData.AddListener(OnSavePlayerData);
		}

		private void OnDestroy()
		{
			GameEvents.eventPlayerScoreIncrease.RemoveListener(OnScoreIncrease);
			GameEvents.eventIncreaseActionEarnings.RemoveListener(OnActionEarnings);
			GameEvents.eventIncreaseSlotEarnings.RemoveListener(OnSlotEarnings);
			GameEvents.eventIncreaseEnemyKills.RemoveListener(OnEnemyKilled);
			GameEvents.eventPlayerAttack.RemoveListener(OnPlayerAttack);
			ActorEvents.eventRegisterPlayer.RemoveListener(OnRegisterPlayer);
			GameEvents.eventSavePlayerData.RemoveListener(OnSavePlayerData);
		}

		private void OnScoreIncrease(int value) => score += value;
		private void OnActionEarnings(int value) => actionEarnings += value;
		private void OnSlotEarnings(int value) => slotEarnings += value;
		private void OnEnemyKilled() => enemyKills++;
		private void OnPlayerAttack() => playerAttacks++;

		public void SetCredits(int value) => credits = value;
		public void AddCredits(int value) => credits += value;
		public void SubtractCredits(int value) => credits -= value;

		/// <summary>
		/// Reads the signed-in account's saved values; a value the account lacks takes a new player's
		/// default, but the sound and view settings, which stay as they are.
		/// </summary>
		public void LoadPlayerData()
		{
			User user = CombuManager.localUser;
			if (user == null)
				return;

			credits = Read(user, "credits", LocalGame.playerManager.startingMoney);
			score = Read(user, "score", 0);
			screenName = Read(user, "screenName", user.userName);
			enableMusic = Read(user, "enableMusic", enableMusic);
			enableActionSound = Read(user, "enableActionSound", enableActionSound);
			viewDistance = Read(user, "viewDistance", viewDistance);
			hasOptedToReview = Read(user, "hasOptedToReview", false);
			hasOptedOutOfFeedback = Read(user, "hasOptedOutOfFeedback", false);
			dateOfLastFeedBackOption = Read(user, "dateOfLastFeedBackOption", string.Empty);
			playerInventoryString = Read(user, "playerInventoryString", string.Empty);
			LocalGame.playerManager.vgrewardsOptIn = Read(user, "vgrewardsOptIn", false);
			int vellanex = Read(user, "vellanex", -1);
			LocalGame.playerManager.SetCurrentVellanex(vellanex);
			// An account without a rewards record reads -1, as PlayerManager.Awake marks it.
			if (vellanex < 0)
				LocalGame.playerManager.DeductVellanex();
			if (LocalGame.playerManager.actor)
				OnRegisterPlayer(LocalGame.playerManager.actor);
			SubSaveDataManager.instance?.LoadPlayerData();
		}

		public void SavePlayerData()
		{
			User user = CombuManager.localUser;
			user.customData["credits"] = credits;
			user.customData["score"] = score;
			user.customData["screenName"] = screenName;
			user.customData["enableMusic"] = enableMusic;
			user.customData["enableActionSound"] = enableActionSound;
			user.customData["viewDistance"] = viewDistance;
			user.customData["playerInventoryString"] = playerInventoryString;
			user.customData["vellanex"] = LocalGame.playerManager.currentVellanex;
			user.customData["vgrewardsOptIn"] = LocalGame.playerManager.vgrewardsOptIn;
			if (LocalGame.playerManager.actor)
			{
				// The saved items are loaded only where a store names them, so only then is what
				// is held written back.
				if (LocalGame.playerStore)
					SerializedAndSaveData(LocalGame.playerManager.actor.character, false);
				user.customData[InventoryKey] = LocalGame.playerManager.actor.character.serializedInventory;
			}
			WriteRatingSettings(user);
			Post(user);
		}

		public void SavePlayerCredits()
		{
			User user = CombuManager.localUser;
			user.customData["credits"] = credits;
			Post(user);
		}

		public void UpdatePlayerRatingSettings()
		{
			User user = CombuManager.localUser;
			WriteRatingSettings(user);
			Post(user);
		}

		/// <summary>
		/// Keeps the submarine game's save (PlayerSaveData as JSON) in the account.
		/// </summary>
		public void SaveSerialzedData(string data)
		{
			User user = CombuManager.localUser;
			user.customData[CharacterKey] = data;
			Post(user);
		}

		/// <summary>
		/// Stores the player's inventory on the character and, when asked, saves it with the player
		/// data in the account.
		/// </summary>
		public void SerializedAndSaveData(ActorCharacterData character, bool save)
		{
			character.serializedInventory = LocalGame.playerManager.inventory.SerializeInventory();
			if (save)
				SavePlayerData();
		}

		private void OnSavePlayerData()
		{
			if (CombuManager.localUser.authenticated)
				SavePlayerData();
		}

		/// <summary>
		/// Gives the new player character the inventory saved in the account, loads the player's
		/// inventory (where the scene has one, and a store that names its items) from it and tells
		/// the store.
		/// </summary>
		private void OnRegisterPlayer(LucidActor actor)
		{
			if (!LocalGame.playerManager.inventory)
				return;

			actor.character.serializedInventory = Read(CombuManager.localUser, InventoryKey, string.Empty);
			if (LocalGame.playerStore)
				LocalGame.playerManager.inventory.LoadPlayerInventory();
			GameEvents.eventPlayerCharacterDataLoaded.Invoke(actor.character);
		}

		public void ToggleMusic(bool on)
		{
			enableMusic = on;
			SubSaveDataManager.instance.SettingsData.musicOn = on;
			SubSaveDataManager.instance.SaveSettings();
		}

		public void ToggleActionSound(bool on)
		{
			enableActionSound = on;
			SubSaveDataManager.instance.SettingsData.soundFXOn = on;
			SubSaveDataManager.instance.SaveSettings();
		}

		private void WriteRatingSettings(User user)
		{
			user.customData["hasOptedToReview"] = hasOptedToReview;
			user.customData["hasOptedOutOfFeedback"] = hasOptedOutOfFeedback;
			user.customData["dateOfLastFeedBackOption"] = dateOfLastFeedBackOption;
		}

		private static void Post(User user)
		{
			user.Update((success, error) =>
			{
				if (!success)
					Debug.LogError("Saving player data failed: " + error);
			});
		}

		private static T Read<T>(User user, string key, T fallback)
		{
			object value = user.customData[key];
			return value == null ? fallback : (T)Convert.ChangeType(value, typeof(T));
		}
	}
}
