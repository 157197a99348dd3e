/*
 * Float held within a serialized range, read and written either directly through Value or as a
 * fraction of the range through Percent, and usable as a plain float.
 */
using System;
using UnityEngine;

namespace BranoTia.Utility {

	[Serializable]  
	public struct RangedFloat {
		[SerializeField] private float _value;

		[SerializeField] private float _min;
		[SerializeField] private float _max;

		[SerializeField] public float _startValue;
			  
		[SerializeField] private float _minLimit;
		[SerializeField] private float _maxLimit;
			  
		public float Value { get { 
			return _value; 
		} set {
			// Clamped to the range: with 0..10, setting 12 stores 10.
			_value = Mathf.Clamp(value, _min, _max);
		}}

		public float Min { get { return _min; } }
		public float Max { get { return _max; } }

		public float Percent { get {
			// With 0..10 and a value of 2.5 this gives 0.25; equal _min and _max make the division
			// yield NaN or infinity.
			return (_value - _min) / (_max - _min);
		} set {
			// Not clamped: 1.5 on 0..10 stores 15, which Value keeps until it is set again.
			_value = _min + (value * (_max - _min));
		}}
		
		public RangedFloat(float min, float max) {
			_min = min;
			_max = max;
			_minLimit = min;
			_maxLimit = max;
			_startValue = min;
			if (_max < _min) {
				Debug.LogError("Max is less than min");
			}
			// The start value is stored unclamped, so a start outside min..max stays until Value
			// is set.
			_value = _startValue;
		}

		public RangedFloat(float min, float max, float start) {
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

		public RangedFloat (float min, float max, float minLimit, float maxLimit, float start) {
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
		/// Reads through Value, so the result is whatever is stored, clamped or not.
		/// </summary>
		public static implicit operator float (RangedFloat rf) {
			return rf.Value;
		}
		
	}
}
