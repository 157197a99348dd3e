/*
 * Copies the player's saved stats onto a set of StatMeter displays. Start subscribes UpdateUI to
 * SubSaveDataManager's change event and then draws once, so the meters are filled before any
 * change fires. Any meter field left unassigned is skipped. Values above a meter's maximum are
 * clamped by StatMeter.SetValue.
 */
using UnityEngine;
using UnityEngine.UI;
using BranoTia.FreshUI;
using BranoTia.SubmarineSlots.Core;

namespace BranoTia.SubmarineSlots.Components
{
	[RequireComponent( typeof( CanvasGroup ) )]
	public class PlayerStatGroup : UIView
	{
		[SerializeField]
		protected StatMeter _creditsMeter;

		[SerializeField]
		protected StatMeter _torpedoesMeter;

		[SerializeField]
		protected StatMeter _strengthMeter;

		[SerializeField]
		protected StatMeter _targettingMeter;

		[SerializeField]
		protected StatMeter _speedMeter;

		[SerializeField]
		protected StatMeter _toprpedoDamageMeter;

		[SerializeField]
		protected StatMeter _toprpedoTrackingMeter;

		[SerializeField]
		protected StatMeter _toprpedoSpeedMeter;

		private void Start()
		{
			// The manager instance must exist by Start.
			SubSaveDataManager.instance.OnPlayerDataChanged += UpdateUI;
			OnShow();
		}

		private void OnShow()
		{
			UpdateUI();
		}

		private void UpdateUI()
		{
			// playerData is read fresh on each call, so every redraw uses the latest save state.
			var data = SubSaveDataManager.instance.playerData;

			if( _creditsMeter != null ) _creditsMeter.SetValue(data.Credits);
			if( _torpedoesMeter != null ) _torpedoesMeter.SetValue( data.TorpedoCount );
			if( _strengthMeter != null ) _strengthMeter.SetValue( data.SubStrength );
			if( _targettingMeter != null ) _targettingMeter.SetValue( data.SubTargetting );
			if( _speedMeter != null ) _speedMeter.SetValue( data.SubSpeed );
			if( _toprpedoDamageMeter != null ) _toprpedoDamageMeter.SetValue( data.TorpedoDamage );
			if( _toprpedoTrackingMeter != null ) _toprpedoTrackingMeter.SetValue( data.TorpedoTracking );
			if( _toprpedoSpeedMeter != null ) _toprpedoSpeedMeter.SetValue( data.TorpedoSpeed );
		}
	}
}
