/*
 * Keeps a legacy Text showing a slider's value, writing the starting value in Awake. An empty
 * _format prints the raw float; otherwise the value is passed as {0} to string.Format.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BranoTia.SubmarineSlots.Components
{
    [RequireComponent (typeof (Text))]
    public class ShowSliderValue : MonoBehaviour
    {
        [SerializeField]
        private Slider _slider;

        [SerializeField]
        private string _format;

        private Text _text;

        private void Awake()
        {
        _text = GetComponent<Text>();
        _slider.onValueChanged.AddListener( OnSliderValue );
        OnSliderValue( _slider.value );
        }

        private void OnSliderValue( float value )
        {
        if( string.IsNullOrEmpty( _format ) )
            _text.text = value.ToString();
        else
            _text.text = string.Format( _format, value );
        }
    }
}
