/*
 * Plays background music chosen by game state and keeps one live instance through a static
 * singleton. zoneState selects the playlist that PlayRandomAudioClip draws from, and each
 * ChangeBGMStateTo method sets it and starts a new pick at once. Start ties level start, respawn,
 * level end and player death events to playback. Update and the Pause, Unpause and Stop controls
 * decide when the next track begins.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SolvoNix.Audio
{
	public class BGMClipPlayer : AudioClipPlayer
	{
		// Singleton
		public static BGMClipPlayer instance;

		public enum ZoneStates {
			Adventure,
			Bonus,
			BossFight,
			Combat,
			Danger,
			Dialog,
			GameOver,
			MiniBossFight,
			GamePaused,
			Rush,
			Safe
		}

		/// <summary>
		/// Starts as Safe, so the first track played in Start comes from safezoneBGMClips unless
		/// the state was changed earlier.
		/// </summary>
		[HideInInspector] public ZoneStates zoneState = ZoneStates.Safe;
		[HideInInspector] public bool playBGM = true;
		[HideInInspector] [Tooltip("When enabled, a new track is played when the current track ends.")] public bool repeatAll = true;
		[HideInInspector] [Tooltip("Enable to randomize track selection.")] public bool randomPlay = true;
		/// <summary>
		/// Set only by Pause and Unpause. A paused source reports isPlaying as false, so without
		/// this flag Update would replace the paused track.
		/// </summary>
		bool isPaused;

		// Playlists
		[HideInInspector] public List<AudioClip> safezoneBGMClips = new List<AudioClip>();
		[HideInInspector] public List<AudioClip> bonuszoneBGMClips = new List<AudioClip>();
		[HideInInspector] public List<AudioClip> bossFightBGMClips = new List<AudioClip>();
		[HideInInspector] public List<AudioClip> combatBGMClips = new List<AudioClip>();
		[HideInInspector] public List<AudioClip> dangerBGMClips = new List<AudioClip>();
		[HideInInspector] public List<AudioClip> dialogBGMClips = new List<AudioClip>();
		[HideInInspector] public List<AudioClip> gameOverBGMClips = new List<AudioClip>();
		[HideInInspector] public List<AudioClip> gamePausedBGMClips = new List<AudioClip>();
		[HideInInspector] public List<AudioClip> minibossFightBGMClips = new List<AudioClip>();
		[HideInInspector] public List<AudioClip> rushzoneBGMClips = new List<AudioClip>();

		protected override void Awake()
		{
			base.Awake();

			// Singleton pattern.
			if (!instance) {
				instance = this;
			} else {
				Destroy(gameObject);
			}
		}

		void Start() {
			// Level start and local respawn both go to OnEventStartNewLevel, so each one picks a
			// fresh track for the current zoneState.
			GameEvents.eventStartNewLevel.AddListener(OnEventStartNewLevel);
			GameEvents.eventLocalPlayerRespawn.AddListener(OnEventStartNewLevel);
			GameEvents.eventReachLevelEndGoal.AddListener(StopAudioPlayback);
			GameEvents.eventPlayerKilled.AddListener(StopAudioPlayback);
			if (playBGM) { PlayRandomAudioClip(); }
		}

		protected override void Update()
		{
			base.Update();

			// Starts a new track only when all these conditions hold, so clearing repeatAll or
			// playBGM leaves the player silent once a track ends, and a paused track waits.
			if (repeatAll && !audioSource.isPlaying && playBGM && !isPaused) {
				PlayRandomAudioClip();
			}
		}

		public void EnableRepeat(bool value) {
			repeatAll = value;
		}
		public void EnableRandom(bool value) {
			randomPlay = value;
		}
		public void PlayRandom() {
			PlayRandomAudioClip();
		}
		public void Pause() {
			isPaused = true;
			audioSource.Pause();
		}
		public void Unpause() {
			isPaused = false;
			audioSource.Play();
		}
		/// <summary>
		/// Only stops the source and leaves the flags as they are, so with repeatAll and playBGM
		/// set and no pause, Update starts another track on a following frame.
		/// </summary>
		public void Stop() {
			audioSource.Stop();
		}

        public override void PlayRandomAudioClip() {
			// Does nothing while playBGM is false, and this includes calls from the state changers
			// and the event handlers.
			if (!playBGM) { return; }
			List<AudioClip> clips = new List<AudioClip>();
            // Adventure reuses the inherited audioClips list instead of a list of its own. A value
            // outside the enum leaves clips as the empty list.
            switch(zoneState) {
				case ZoneStates.Safe: { clips = safezoneBGMClips; break; }
				case ZoneStates.Adventure: { clips = audioClips; break; }
				case ZoneStates.Bonus: { clips = bonuszoneBGMClips; break; }
				case ZoneStates.BossFight: { clips = bossFightBGMClips; break; }
				case ZoneStates.Combat: { clips = combatBGMClips; break; }
				case ZoneStates.Danger: { clips = dangerBGMClips; break; }
				case ZoneStates.Dialog: { clips = dialogBGMClips; break; }
				case ZoneStates.GameOver: { clips = gameOverBGMClips; break; }
				case ZoneStates.GamePaused: { clips = gamePausedBGMClips; break; }
				case ZoneStates.MiniBossFight: { clips = minibossFightBGMClips; break; }
				case ZoneStates.Rush: { clips = rushzoneBGMClips; break; }
			}
			// The coroutine receives the playlist itself, not a copy.
			StartCoroutine(PlayRandomAudioClipFromList(clips));
        }

		/// <summary>
		/// Ignores the level number, and the same handler also serves respawn events.
		/// </summary>
		void OnEventStartNewLevel(int nextLevelNumber) {
	        PlayRandomAudioClip();
		}

		/// <summary>
		/// Each state changer assigns the state before playing, so the new pick comes from that
		/// state's list.
		/// </summary>
		public void ChangeBGMStateToAdventure() {
			zoneState = BGMClipPlayer.ZoneStates.Adventure;
			PlayRandomAudioClip();
		}
		public void ChangeBGMStateToBonus() {
			zoneState = BGMClipPlayer.ZoneStates.Bonus;
			PlayRandomAudioClip();
		}
		public void ChangeBGMStateToBossFight() {
			zoneState = BGMClipPlayer.ZoneStates.BossFight;
			PlayRandomAudioClip();
		}
		public void ChangeBGMStateToDanger() {
			zoneState = BGMClipPlayer.ZoneStates.Danger;
			PlayRandomAudioClip();
		}
		public void ChangeBGMStateToDialog() {
			zoneState = BGMClipPlayer.ZoneStates.Dialog;
			PlayRandomAudioClip();
		}
		public void ChangeBGMStateToGameOver() {
			zoneState = BGMClipPlayer.ZoneStates.GameOver;
			PlayRandomAudioClip();
		}
		public void ChangeBGMStateToGamePaused() {
			zoneState = BGMClipPlayer.ZoneStates.GamePaused;
			PlayRandomAudioClip();
		}
		public void ChangeBGMStateToMiniBossFight() {
			zoneState = BGMClipPlayer.ZoneStates.MiniBossFight;
			PlayRandomAudioClip();
		}
		public void ChangeBGMStateToRush() {
			zoneState = BGMClipPlayer.ZoneStates.Rush;
			PlayRandomAudioClip();
		}
		public void ChangeBGMStateToSafe() {
			zoneState = BGMClipPlayer.ZoneStates.Safe;
			PlayRandomAudioClip();
		}
	}
}
