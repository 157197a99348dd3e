/*
 * Random value source over a serialized range: Pick draws a new value within _min and _max and
 * stores it, and converting to float returns that stored value without drawing again.
 */
using System;
using UnityEngine;

namespace BranoTia.Utility {
	[Serializable]  
	public struct RandomFloat {
		private float _value;

		[SerializeField] public float _min;
		[SerializeField] public float _max;
			  
		[SerializeField] public float _minLimit;
		[SerializeField] public float _maxLimit;
		
		public RandomFloat(float min, float max) {
			_min = min;
			_max = max;
			_minLimit = min;
			_maxLimit = max;
			// A reversed range is only logged; values are kept as given.
			if (_max < _min) {
				Debug.LogError("Max is less than min");
			}
			// Negative infinity until Pick runs; a default or deserialized instance holds 0
			// instead.
			_value = Mathf.Infinity * -1;
		}

		public RandomFloat (float min, float max, float low, float high) {
			_min = min;
			_max = max;
			_minLimit = low;
			_maxLimit = high;
			if (_max < _min) {
				Debug.LogError("Max is less than min");
			}
			_value = Mathf.Infinity * -1;
		}
		
		public float Pick() {
			// Float Random.Range includes both ends. As a struct, calling Pick on a copy leaves
			// the original's stored value unchanged.
			_value = UnityEngine.Random.Range(_min, _max);
			return _value;
		}

		public override string ToString()
		{
			return _value.ToString();
		}

		public static implicit operator float (RandomFloat rf) {
			return rf._value;
		}
		
	}
}
