using CSFramework;
using UnityEngine;

namespace BranoTia
{
	/// <summary>
	/// Base of the game's GameManager: follows the game state and runs the slot machine's spins,
	/// which GameEvents.eventSpinSlotReel queues one at a time.
	/// </summary>
	public class GameManager : MonoBehaviour
	{
		public GameState currentGameState { get; protected set; } = GameState.PAUSED;

		public GameObject casinoGame { get; set; }

		public SlotGame slotsGame => casinoGame ? casinoGame.GetComponentInChildren<SlotGame>(true) : null;

		/// <summary>
		/// The rounds completed on the level's slot; once the level and its slot are gone, those of
		/// the last run.
		/// </summary>
		public int currentRound => slotsGame ? slotsGame.slot.gameInfo.roundsCompleted : _lastRunRounds;

		private int _lastRunRounds;

		protected int _queuedSpins;

		protected virtual void Awake()
		{
			GameEvents.eventChangeGameState.AddListener(OnChangeGameState);
			GameEvents.eventSpinSlotReel.AddListener(OnSpinSlotReel);
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDestroy()
		{
			GameEvents.eventChangeGameState.RemoveListener(OnChangeGameState);
			GameEvents.eventSpinSlotReel.RemoveListener(OnSpinSlotReel);
		}

		/// <summary>
		/// Resets the per-level state before a level is set up.
		/// </summary>
		public void Initialize()
		{
			currentGameState = GameState.RUNNING;
			_queuedSpins = 0;
		}

		/// <summary>
		/// Spins the slot once per queued spin, one every PlayerManager.slotReelQueueTick seconds,
		/// with the bet the player cached, on the player's credits: the spin is paid from them and
		/// what it earns is paid into them.
		/// </summary>
		public void ProcessSlotsQueue()
		{
			StopCoroutine("RunSlotsQueue");
			StartCoroutine("RunSlotsQueue");
		}

		private System.Collections.IEnumerator RunSlotsQueue()
		{
			while (true)
			{
				float tick = LocalGame.playerManager ? LocalGame.playerManager.slotReelQueueTick : 0.5f;
				yield return new WaitForSeconds(tick);

				if (_queuedSpins > 0 && currentGameState == GameState.RUNNING && slotsGame)
				{
					_queuedSpins--;
					CustomSlot slot = slotsGame.slot;
					PlayerInfo info = LocalGame.playerManager ? LocalGame.playerManager.playerInfo : null;
					if (LocalGame.playerManager)
						LocalGame.playerManager.ApplySlotsBet(slot, slot.betList);
					if (info)
						slot.gameInfo.balance = info.credits;
					slot.Spin();
					if (info)
					{
						int won = slot.gameInfo.balance - info.credits;
						info.SetCredits(slot.gameInfo.balance);
						if (won > 0)
							GameEvents.eventIncreaseSlotEarnings.Invoke(won);
					}
					slotsGame.RefreshRoundInfo();
				}
			}
		}

		/// <summary>
		/// Whenever the slot is up, its money is the player's credits, and its rounds are kept.
		/// </summary>
		private void LateUpdate()
		{
			if (slotsGame)
				_lastRunRounds = slotsGame.slot.gameInfo.roundsCompleted;
			PlayerInfo info = LocalGame.playerManager ? LocalGame.playerManager.playerInfo : null;
			if (info && slotsGame && slotsGame.slot.gameInfo.balance != info.credits)
			{
				slotsGame.slot.gameInfo.balance = info.credits;
				slotsGame.RefreshRoundInfo();
			}
		}

		private void OnChangeGameState(GameState state)
		{
			currentGameState = state;
		}

		private void OnSpinSlotReel()
		{
			_queuedSpins++;
		}
	}
}
