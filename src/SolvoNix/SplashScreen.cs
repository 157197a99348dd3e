using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SolvoNix
{
	/// <summary>
	/// Fades every Graphic in fadeObjects along a gradient, then runs callbacks. startupCalls run
	/// on every enable, not just the first.
	/// </summary>
	public class SplashScreen : MonoBehaviour
	{
		[Header("General Settings")]
		public List<Graphic> fadeObjects = new List<Graphic>();
		public List<CallbackTrigger> startupCalls = new List<CallbackTrigger>();

		[Header("Fader Settings")]
		[Space(5)]
		[Range(0, 15)]
		public float startDelay = 1f;
		[Range(0, 5)]
		public float fadeInTime = 0.5f;
		public List<CallbackTrigger> fadeInCompleteCalls = new List<CallbackTrigger>();

		[Space(5)]
		[Range(-1, 5)]
		public float DisplayTime = 3f;

		[Space(5)]
		[Range(0, 5)]
		public float fadeOutTime = 0.5f;
		public List<CallbackTrigger> fadeOutCompleteCalls = new List<CallbackTrigger>();

		public Gradient fadeInGradient;
		public Gradient fadeOutGradient;

		public void OnEnable()
		{
			CallbackTrigger.ProcessCallbacks(startupCalls);
		}

		/// <summary>
		/// Plays the whole splash: fades in after startDelay, holds for DisplayTime, then fades out;
		/// a DisplayTime below 0 keeps it shown.
		/// </summary>
		public void Begin()
		{
			FadeInDelay(startDelay);
			if (DisplayTime >= 0)
				FadeOutDelay(startDelay + fadeInTime + DisplayTime);
		}

		public void FadeIn()
		{
			StartCoroutine(FadeObjects(fadeInTime, fadeInGradient, fadeInCompleteCalls));
		}

		public void FadeInDelay(float delay)
		{
			StartCoroutine(FadeObjects(fadeInTime, fadeInGradient, fadeInCompleteCalls, delay));
		}

		public void FadeOut()
		{
			StartCoroutine(FadeObjects(fadeOutTime, fadeOutGradient, fadeOutCompleteCalls));
		}

		public void FadeOutDelay(float delay)
		{
			StartCoroutine(FadeObjects(fadeOutTime, fadeOutGradient, fadeOutCompleteCalls, delay));
		}

		IEnumerator FadeObjects(float fadeTime, Gradient gradient, List<CallbackTrigger> callBacks, float delay = 0)
		{
			if(delay > 0)
			{
				// Uses scaled time, so a timeScale of 0 pauses both the delay and the fade.
				yield return new WaitForSeconds(delay);
			}

			// t counts down the remaining seconds while the gradient is sampled at the elapsed
			// fraction, 1 - t / fadeTime, from 0 towards 1.
			float t = fadeTime;

			// Quick cache for while loop
			Graphic[] objects = fadeObjects.ToArray();
			while(t > 0)
			{
				for(int i = 0; i < objects.Length; i++)
				{
					objects[i].color = gradient.Evaluate(1 - t / fadeTime);
				}

				t -= Time.deltaTime;
				yield return null;
			}

			// With a fadeTime of 0 the loop is skipped, so colours stay as they are and the
			// callbacks fire immediately.
			CallbackTrigger.ProcessCallbacks(callBacks);
		}

		public void SelfDestruct() => Destroy(gameObject);
	}
}
