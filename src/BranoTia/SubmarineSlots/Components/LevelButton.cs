/*
 * Shows one level in a level-select list as a clickable button, either locked with a progress
 * meter toward the level's unlock cost or active. Awake forwards the Unity Button's click to
 * OnClick with this button as the argument, and sets the visuals to a blank locked state. Setup
 * must run after Level is assigned, because it reads UnlockCost, Icon and Name from it.
 * UpdateLocked then moves between the two states with 0.5 animations. Unlocked holds the result of
 * whichever of the two ran last.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using BranoTia.SubmarineSlots.ScriptableObjects;
using BranoTia.Extensions;

namespace BranoTia.SubmarineSlots.Components
{
	[RequireComponent( typeof( Button ) )]
	public class LevelButton : MonoBehaviour
	{
		public LevelButtonEvent OnClick { 
			get => _onClick; 
			set => _onClick = value;
		}

		public LevelData Level { get; set; }
		public int Index { get; set; }
		public string Score { get => _scoreLabel.text; set => _scoreLabel.text = value; }
		public bool Unlocked { get; private set; }
		public bool Selected { 
			get => _selected;
			set {
				_selected = value;
				if(value) {
					_selectedGroup.Show( 0.15f );
				} else {
					_selectedGroup.Hide( 0.15f );
				}
			}
		}

		[SerializeField]
		protected TMP_Text _title;

		[SerializeField]
		protected TMP_Text _loadingLabel;

		[SerializeField]
		protected TMP_Text _scoreLabel;

		[SerializeField]
		protected CanvasGroup _activeGroup;

		[SerializeField]
		protected CanvasGroup _lockedGroup;

		[SerializeField]
		protected CanvasGroup _selectedGroup;

		[SerializeField]
		protected Image _unlockMeter;

		[SerializeField]
		protected Image _icon;
		
		private LevelButtonEvent _onClick;
		
		protected Button _button;
		private bool _selected;

		private void Awake()
		{
			_button = GetComponent<Button>();

			// Passing this lets one handler serve many buttons; the null check ignores clicks made
			// before a handler is assigned.
			_button.onClick.AddListener( () => {
				_onClick?.Invoke( this );
			} );

			_unlockMeter.fillAmount = 0;
			_title.text = "";
			_loadingLabel.text = "";
			_selectedGroup.HideInstant();
			_lockedGroup.ShowInstant();
		}

		public void Setup( int current )
		{
			// The level stays locked only while current is below the cost, so reaching it exactly
			// unlocks. For example, current 30 with cost 120 gives a fill of 0.25 and the label
			// "30 / 120".
			var isLocked = current < Level.UnlockCost;
			if(isLocked)
			{
				_lockedGroup.ShowInstant();
				_activeGroup.HideInstant();
				// The float cast matters: integer division would give 0 for every locked value.
				_unlockMeter.fillAmount = (float)current / Level.UnlockCost;
				_loadingLabel.text = $"{current} / {Level.UnlockCost}";
			} else {
				_lockedGroup.HideInstant();
				_activeGroup.ShowInstant();
			}
			
			_icon.sprite = Level.Icon;
			_title.text = Level.Name;

			Unlocked = !isLocked;
		}

		/// <summary>
		/// Leaves icon and title as they are, so Setup must have run first.
		/// </summary>
		public void UpdateLocked( int current )
		{
			var isLocked = current < Level.UnlockCost;
			if(isLocked)
			{
				_unlockMeter.DOFillAmount( (float)current / Level.UnlockCost, 0.5f );
				_loadingLabel.text = $"{current} / {Level.UnlockCost}";
				_lockedGroup.Show( 0.5f );
				_activeGroup.Hide( 0.5f );
			} else {
				_lockedGroup.Hide( 0.5f );
				_activeGroup.Show( 0.5f );
			}

			Unlocked = !isLocked;
		}
	}
}
