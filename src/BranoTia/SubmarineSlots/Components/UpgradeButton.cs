/*
 * A button for buying a stat upgrade whose price grows with the stat's level. SetCost works out
 * the price, writes the label, and switches between the active and inactive groups. Clicks go to
 * OnClick with this button, so the receiver can call GetCost.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using BranoTia.Extensions;

namespace BranoTia.SubmarineSlots.Components
{
	[RequireComponent( typeof( Button ) )]
	public class UpgradeButton : MonoBehaviour
	{
		public int GetCost()
		{
			return _cost;
		}

		public void SetCost(int statValue)
		{
			// For example, stat 3 with a base cost of 10000 gives "30,000 Credits". The "N0"
			// format adds group separators for the current culture.
			_cost = statValue * baseCost;
			CreditsLabel = $"{_cost.ToString("N0")} Credits";
			// The button stays active only below ten times the base cost, so stat 9 is the last
			// priced level and 10 shows inactive.
			Active = _cost < baseCost * 10;
		}

		[SerializeField]
		protected TMP_Text creditsLabel;

		[SerializeField]
		protected int baseCost = 10000;

		[SerializeField]
		protected CanvasGroup _inactiveGroup;

		[SerializeField]
		protected CanvasGroup _activeGroup;

		public int _cost { get; protected set; } = 1000;

		public string CreditsLabel { get => creditsLabel.text; set => creditsLabel.text = value; }
		protected Button _button;
		public UpgradeButtonEvent OnClick { get => _onClick; set => _onClick = value; }

		private UpgradeButtonEvent _onClick;
		protected bool _active = true;

		public bool Active {
			get => _active;
			set {
				_active = value;
				if (_active)
				{
					_activeGroup.ShowInstant();
					_inactiveGroup.HideInstant();
				} else {
					_activeGroup.HideInstant();
					_inactiveGroup.ShowInstant();
				}
			}
		}

		private void Awake()
		{
			_button = GetComponent<Button>();

			_button.onClick.AddListener( () => {
				_onClick?.Invoke( this );
			} );
		}
	}
}
