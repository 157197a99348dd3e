using System;
using System.Linq;
using BranoTia.Core;

namespace BranoTia.SubmarineSlots.Core
{
	/// <summary>
	/// The submarine game's save data: player data in the signed-in account, settings in a file.
	/// The newest instance is the one the game uses.
	/// </summary>
	public class SubSaveDataManager : SaveDataManager
	{
		private const string PlayerDataKey = "subs_character";
		private const string SettingsKey = "subs_settings";
		private const int MaxUpgrade = 10;

		public static SubSaveDataManager instance { get; private set; }

		public event Action OnPlayerDataChanged;
		public event Action OnSettingsChanged;

		public PlayerSaveData playerData { get; private set; }
		public SettingsData SettingsData { get; private set; }

		private static int LevelCount => global::GameManager.Instance ? global::GameManager.Instance.Levels.Length : 0;

		public SubSaveDataManager()
		{
			instance = this;
			SettingsData = LoadData<SettingsData>(SettingsKey) ?? new SettingsData();
			LoadPlayerData();
		}

		private Combu.User _loadedFor;

		/// <summary>
		/// Reads the player data of the signed-in account, or starts new data; the per-level lists
		/// grow to the number of levels. While the same account stays signed in, the data in hand
		/// is kept, with the credits that kills earned since the last save.
		/// </summary>
		public void LoadPlayerData()
		{
			if (playerData != null && _loadedFor == Combu.CombuManager.localUser)
				return;
			_loadedFor = Combu.CombuManager.localUser;
			PlayerSaveData data = LoadData<PlayerSaveData>(PlayerDataKey) ?? new PlayerSaveData(LevelCount);
			if (data.LevelScore.Length < LevelCount)
			{
				int[] scores = data.LevelScore;
				bool[] unlocked = data.LevelUnlocked;
				Array.Resize(ref scores, LevelCount);
				Array.Resize(ref unlocked, LevelCount);
				unlocked[0] = true;
				data.LevelScore = scores;
				data.LevelUnlocked = unlocked;
			}
			playerData = data;
			OnPlayerDataChanged?.Invoke();
		}

		public void SavePlayerData()
		{
			SaveData(PlayerDataKey, playerData);
			OnPlayerDataChanged?.Invoke();
		}

		public void SaveSettings()
		{
			SaveData(SettingsKey, SettingsData);
			OnSettingsChanged?.Invoke();
		}

		public void ResetPlayerData()
		{
			playerData = new PlayerSaveData(LevelCount);
			SavePlayerData();
		}

		/// <summary>
		/// Unlocks every level and raises every upgrade to its top level.
		/// </summary>
		public void MaxOutPlayerData()
		{
			PlayerSaveData data = playerData;
			if (global::GameManager.Instance)
				data.LifetimeCredits = Math.Max(data.LifetimeCredits, global::GameManager.Instance.Levels.Select(l => l.UnlockCost).DefaultIfEmpty(0).Max());
			for (int i = 0; i < data.LevelUnlocked.Length; i++)
				data.LevelUnlocked[i] = true;
			data.SubSpeed = data.SubStrength = data.SubTargetting = MaxUpgrade;
			data.TorpedoDamage = data.TorpedoTracking = data.TorpedoSpeed = data.TorpedoCount = MaxUpgrade;
			data.HasRechargingHealth = true;
			SavePlayerData();
		}
	}
}
