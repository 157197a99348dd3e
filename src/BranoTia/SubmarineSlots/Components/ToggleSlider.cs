/*
 * Pairs a slider with an on/off button pair. Pressing the visible off button turns the control on,
 * and the reverse. Slider changes raise OnSlider and toggles raise OnToggle; both also raise
 * OnToggledValueChanged. That event reports 0 while off and the slider value while on.
 */
using UnityEngine;
using UnityEngine.UI;
using BranoTia.Extensions;
using BranoTia.Utility;

namespace BranoTia.SubmarineSlots.Components
{
	public class ToggleSlider : MonoBehaviour
	{
		public float ToggledValue {
			get {
				if( !IsOn ) return 0;
				return _value;
			}
		}
		public float value { 
			get => _value; 
			set {
				// Only the slider is written here. Its onValueChanged listener then updates _value
				// and raises the events.
				_slider.value = value;
			}
		}

		public bool IsOn { 
			get => _isOn;
			set {
				SetToggle( value );
			}
		}
		public Slider.SliderEvent OnSlider {
			get; set;
		} = new Slider.SliderEvent();

		public Toggle.ToggleEvent OnToggle {
			get; set;
		} = new Toggle.ToggleEvent();

		public Slider.SliderEvent OnToggledValueChanged {
			get; set;
		} = new Slider.SliderEvent();

		[SerializeField]
		private Slider _slider;

		[SerializeField]
		private ButtonGroup _onButton;

		[SerializeField]
		private ButtonGroup _offButton;

		private float _value;

		/// <summary>
		/// Starts on, but the buttons' groups are not set until the first SetToggle.
		/// </summary>
		private bool _isOn = true;

		protected void Awake()
		{
			_value = _slider.value;
			_slider.onValueChanged.AddListener( ( value ) => {
				SetValue( value );
			} );

			_offButton.onClick.AddListener( () => {
				SetToggle( true );
			} );

			_onButton.onClick.AddListener( () => {
				SetToggle( false );
			} );
		}

		private void SetToggle( bool isOn )
		{
			if( isOn )
			{
				_offButton.Group.Hide( 0.15f );
				_onButton.Group.Show( 0.15f );
			} else
			{
				_offButton.Group.Show( 0.15f );
				_onButton.Group.Hide( 0.15f );
			}

			_isOn = isOn;

			OnToggle?.Invoke( isOn );
			OnToggledValueChanged?.Invoke( ToggledValue );
		}

		private void SetValue( float value )
		{
			_value = value;
			OnSlider?.Invoke( _value );
			// Raised even while off, where it reports 0.
			OnToggledValueChanged?.Invoke( ToggledValue );
		}
	}
}
