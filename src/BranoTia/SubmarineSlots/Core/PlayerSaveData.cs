namespace BranoTia.SubmarineSlots.Core
{
	/// <summary>
	/// The submarine game's progress: credits, best score and unlock per level, and the upgrade
	/// levels (1 to 10).
	/// </summary>
	public class PlayerSaveData
	{
		public int LifetimeCredits;
		public int Credits;
		public int[] LevelScore;
		public bool[] LevelUnlocked;
		public int LastLevelSelected;

		public int SubSpeed = 1;
		public int SubStrength = 1;
		public int SubTargetting = 1;
		public int TorpedoDamage = 1;
		public int TorpedoTracking = 1;
		public int TorpedoSpeed = 1;
		public int TorpedoCount = 1;
		public bool HasRechargingHealth;

		public PlayerSaveData() : this(0)
		{
		}

		public PlayerSaveData(int levelCount)
		{
			LevelScore = new int[levelCount];
			LevelUnlocked = new bool[levelCount];
			if (levelCount > 0)
				LevelUnlocked[0] = true;
		}
	}
}
