/*
 * Gathers a UI Button, its CanvasGroup and an optional assigned TMP label behind one component, so
 * callers can reach click events, fading and text through one reference.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace BranoTia.Utility {
	[RequireComponent(typeof(CanvasGroup))]
	[RequireComponent(typeof(Button))]
	public class ButtonGroup : MonoBehaviour
	{
		[SerializeField] private TMP_Text _text;
		private Button _button;
		private CanvasGroup _canvasGroup;
		public Button Button { get { return _button; } }
		/// <summary>
		/// Setting onClick replaces the Button's whole event object, dropping listeners already on
		/// it.
		/// </summary>
		public Button.ButtonClickedEvent onClick { get { return _button.onClick; } set { _button.onClick = value; } }
		public CanvasGroup Group { get { return _canvasGroup; } }
		public TMP_Text Text { get { return _text; } }

		/// <summary>
		/// Button, onClick and Group are null until Awake runs; RequireComponent makes sure both
		/// components exist to be found.
		/// </summary>
		private void Awake()
		{
			_canvasGroup = GetComponent<CanvasGroup>();
			_button = GetComponent<Button>();
		}
		
	}
}
