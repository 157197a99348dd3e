/*
 * Integer held within a serialized range, read and written directly through Value or as a fraction
 * through Percent, and usable as a plain int.
 */
using System;
using UnityEngine;

namespace BranoTia.Utility {

	[Serializable]  
	public struct RangedInt {
		[SerializeField] private int _value;

		[SerializeField] private int _min;
		[SerializeField] private int _max;

		[SerializeField] public int _startValue;
			  
		[SerializeField] private int _minLimit;
		[SerializeField] private int _maxLimit;
			  
		public int Value { get { 
			return _value; 
		} set {
			// Clamped to the range: with 0..10, setting -3 stores 0.
			_value = Mathf.Clamp(value, _min, _max);
		}}
		public float Percent { get {
			// Casting before dividing keeps the fraction: 5 on 0..10 gives 0.5, not 0. Equal
			// bounds give NaN.
			return (float)(_value - _min) / (_max - _min);
		} set {
			// Rounded, not clamped: 0.26 on 0..10 gives 2.6, stored as 3; 2 would store 20.
			_value = Mathf.RoundToInt(_min + value * (_max - _min));
		}}

		public int Min { get { return _min; } }
		public int Max { get { return _max; } }
		
		public RangedInt(int min, int max) {
			_min = min;
			_max = max;
			_minLimit = min;
			_maxLimit = max;
			_startValue = min;
			if (_max < _min) {
				Debug.LogError("Max is less than min");
			}
			// Starts at min; another start value is taken as given, without clamping.
			_value = _startValue;
		}

		public RangedInt(int min, int max, int start) {
			_min = min;
			_max = max;
			_minLimit = min;
			_maxLimit = max;
			_startValue = start;
			if (_max < _min) {
				Debug.LogError("Max is less than min");
			}
			_value = _startValue;
		}

		public RangedInt (int min, int max, int minLimit, int maxLimit, int start) {
			_min = min;
			_max = max;
			_minLimit = minLimit;
			_maxLimit = maxLimit;
			_startValue = start;
			if (_max < _min) {
				Debug.LogError("Max is less than min");
			}
			_value = _startValue;
		}

		public override string ToString()
		{
			return _value.ToString();
		}

		/// <summary>
		/// Reads through Value, returning the stored value.
		/// </summary>
		public static implicit operator int (RangedInt ri) {
			return ri.Value;
		}
	}
}
