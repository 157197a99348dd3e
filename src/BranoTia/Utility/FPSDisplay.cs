/*
 * Shows a smoothed frame rate in the attached TMP label, formatted with _format.
 */
using UnityEngine;
using TMPro;

namespace BranoTia.Utility {
	[RequireComponent(typeof(TMP_Text))]
	public class FPSDisplay : MonoBehaviour
	{
		[SerializeField] protected string _format = "FPS: {0:0.}";
		
		private TMP_Text _label = null;

		private float _deltaTime = 0f;

		void Awake () {
			_label = GetComponent<TMP_Text>();
		}
		
		void Update () {
			// Moving average of unscaled frame time, so timeScale has no effect. Starting from
			// zero, a first 0.02 s frame averages 0.002 s and shows 500 FPS before settling near
			// 50.
			_deltaTime += (Time.unscaledDeltaTime - _deltaTime) * 0.1f;
			float fps = 1.0f / _deltaTime;
			_label.text = string.Format(_format, fps);
		}
	}
}
