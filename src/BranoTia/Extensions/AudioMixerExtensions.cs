/*
 * Converts a 0–1 volume percent into a logarithmic mixer parameter value.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace BranoTia.Extensions {
	public static class AudioMixerExtensions
	{
		public static void SetVolumePercent(this AudioMixer mixer, string key, float percent)
		{
			var p = Mathf.Clamp(percent, 0.001f, 1f);
			// Natural log: p=1 gives 20, the clamped floor 0.001 gives about -118.
			p = (20 + Mathf.Log(p) * 20);
			mixer.SetFloat(key, p);
		}
	}
}
