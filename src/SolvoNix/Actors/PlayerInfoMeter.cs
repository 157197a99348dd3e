/*
 * Displays one player statistic from LocalGame.playerManager as text, easing the shown number
 * toward the real value each frame. Update looks up the main camera again when it is missing and
 * turns the meter toward the camera in world-space mode. It then calls UpdateMeters, which reads
 * the chosen stat, moves the displayed value and writes it to the selected text field type. In
 * world-space mode, the first frame also starts a one-time fade of the parent CanvasGroup, which
 * disables the Canvas when it ends.
 */
using System;
using SolvoNix;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SolvoNix.Actors
{
    public class PlayerInfoMeter : MonoBehaviour
    {
        public enum PlayerInfoStats
        {
			ActionEarnings,
			Credits,
			CurrentRound,
			EnemyKills,
			PlayerAttacks,
			Score,
			SlotEarnings
        }

        public enum TextFieldType
        {
            None,
            TextMeshPro,
            UnityText
        }

        #region Variables

        /// <summary>
        /// How quickly to change the values for better user feedback as they happen.
        /// 
        /// Use the equation: (Max Value Range) / (amount of time you want it to take going from current to the max value).
        /// 
        /// </summary>
        [HideInInspector] [Range(-1, 10000)] public float valueAnimationSpeed = 2500f;
		[HideInInspector] public float fadeInTime = 0.25f;
		[HideInInspector] public AnimationCurve fadeInCurve = new AnimationCurve();
		[HideInInspector] public float fadeOutTime = 2f;
		[HideInInspector] public AnimationCurve fadeOutCurve = new AnimationCurve();

        [HideInInspector] public TextFieldType textFieldType = TextFieldType.None;
		[HideInInspector] public TextMeshProUGUI textMeshProField = null;
		[HideInInspector] public Text unityTextField = null;

		[HideInInspector] public PlayerInfoStats sourceStat = PlayerInfoStats.ActionEarnings;

        [HideInInspector] public bool useWorldSpace = false;

		private Canvas canvas;
		private CanvasGroup canvasGroup;

        /// <summary>
        /// new hides the camera member inherited from Component.
        /// </summary>
        private new Camera camera;

		/// <summary>
		/// The number on screen, which lags behind the real stat while it animates.
		/// </summary>
		private float currentValue;
		private bool fadeStarted;

        #endregion

        #region Unity Callbacks

        private void Awake()
		{
			canvas = GetComponentInParent<Canvas>();
			canvasGroup = GetComponentInParent<CanvasGroup>();

			if (canvasGroup)
			{
				// Starts the group at the fade-in curve's first value so it does not flash at full
				// alpha before any fade runs.
				canvasGroup.alpha = fadeInCurve.Evaluate(0);
			}
		}

		private void Start()
		{
			camera = Camera.main;
		}

		private void Update()
		{
            // Camera.main can be missing at Start or change later, so it is looked up again while
            // unset.
            if(!camera)
            {
                camera = Camera.main;
            }

			if (useWorldSpace && camera)
			{
				ShowWorldSpaceMeter();
			}

			UpdateMeters();
		}

		#endregion
		//---------- Unity Callbacks End -------------

		//---------- Public Methods Start ------------

		private void ShowWorldSpaceMeter()
		{
			// Points the meter's forward direction from the camera toward the meter, every frame.
			transform.rotation = Quaternion.LookRotation(transform.position - camera.transform.position);

			if (useWorldSpace && !fadeStarted)
			{
				// Runs every frame while in world space, so the fade starts on the first frame
				// only.
				fadeStarted = true;
				StartCoroutine(CanvasGroupFadeIn(false, fadeOutTime));
			}
		}

		/// <summary>
		/// Moves the CanvasGroup alpha along fadeOutCurve over fadeTime, then disables the Canvas.
		/// With skipFadin it sets alpha to 1 and leaves the Canvas on. A fadeTime of zero or less
		/// skips the loop, so the Canvas is disabled at once. canvas is used without a check, so
		/// the meter needs a Canvas on itself or a parent.
		/// </summary>
		private System.Collections.IEnumerator CanvasGroupFadeIn(bool skipFadin = false, float fadeTime = 0.25f)
		{
			canvas.enabled = true;

			float time = 0;
			while (time < fadeTime)
			{
				if (skipFadin)
				{
					if (canvasGroup)
						canvasGroup.alpha = 1.0f;
					break;
				}
				else if (canvasGroup)
				{
					canvasGroup.alpha = fadeOutCurve.Evaluate(time / fadeTime);
				}

				yield return null;

				time += Time.deltaTime;
			}

			if (!skipFadin)
			{
				canvas.enabled = false;
			}
		}

		//---------- Public Methods End --------------

		//---------- Protected Methods Start ---------

		private void UpdateMeters()
		{
            // Without a player manager, the text keeps its last value.
            if(!LocalGame.playerManager)
            {
                return;
            }

			float value = 0f;

			switch (sourceStat)
			{
				case PlayerInfoStats.ActionEarnings:
					value = LocalGame.playerManager.playerInfo.actionEarnings;
					break;
				case PlayerInfoStats.Credits:
					value = LocalGame.playerManager.playerInfo.credits;
					break;
				case PlayerInfoStats.CurrentRound:
					value = LocalGame.playerManager.playerInfo.currentRound;
					break;
				case PlayerInfoStats.EnemyKills:
					value = LocalGame.playerManager.playerInfo.enemyKills;
					break;
				case PlayerInfoStats.PlayerAttacks:
					value = LocalGame.playerManager.playerInfo.playerAttacks;
					break;
				case PlayerInfoStats.Score:
					value = LocalGame.playerManager.playerInfo.score;
					break;
				case PlayerInfoStats.SlotEarnings:
					value = LocalGame.playerManager.playerInfo.slotEarnings;
					break;
			}

            // A negative speed shows the value at once. Otherwise the displayed value moves at
            // most speed × deltaTime per frame: at 2500 and 60 fps that is about 41.7 per frame,
            // so going from 0 to 10000 takes 4 s.
            currentValue = valueAnimationSpeed < 0f ? value : Mathf.MoveTowards(currentValue, value, Time.deltaTime * valueAnimationSpeed);

			string combined;
			// N0 rounds to a whole number and adds group separators, following the current
			// culture.
			combined = string.Format("{0}", currentValue.ToString("N0"));

			// With None, neither field is written; the selected field must be assigned.
			if (textFieldType == TextFieldType.TextMeshPro)
            {
                textMeshProField.text = combined;
            }
			else if (textFieldType == TextFieldType.UnityText)
            {
                unityTextField.text = combined;
            }
		}

		//---------- Protected Methods End -----------
	}
}
