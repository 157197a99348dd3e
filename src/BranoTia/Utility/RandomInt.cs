/*
 * Random integer source over a serialized range: Pick draws and stores a new value, and converting
 * to int returns the last one picked.
 */
using System;
using UnityEngine;

namespace BranoTia.Utility {
	[Serializable]  
	public struct RandomInt {
		private int _value;

		[SerializeField] public int _min;
		[SerializeField] public int _max;
			  
		[SerializeField] public int _minLimit;
		[SerializeField] public int _maxLimit;
		
		public RandomInt(int min, int max) {
			_min = min;
			_max = max;
			_minLimit = min;
			_maxLimit = max;
			if (_max < _min) {
				Debug.LogError("Max is less than min");
			}
			// int.MaxValue until Pick runs; a default or deserialized instance holds 0 instead.
			_value = int.MaxValue;
		}

		public RandomInt (int min, int max, int low, int high) {
			_min = min;
			_max = max;
			_minLimit = low;
			_maxLimit = high;
			if (_max < _min) {
				Debug.LogError("Max is less than min");
			}
			_value = int.MaxValue;
		}
		
		public int Pick() {
			// Integer Random.Range excludes _max: (1, 6) yields 1 to 5, and equal bounds always
			// return _min. Pick on a struct copy leaves the original unchanged.
			_value = UnityEngine.Random.Range(_min, _max);
			return _value;
		}

		public override string ToString()
		{
			return _value.ToString();
		}

		public static implicit operator int (RandomInt ri) {
			return ri._value;
		}
		
	}
}
