/*
 * Tracks a pool of units shown by child Toggles. Awake counts them as the hard ceiling. MaxUnits
 * shows only the first MaxUnits indicators and refills the count. Deplete and Restore step the
 * count by one, returning false at either bound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace BranoTia.SubmarineSlots.Components
{
	public class UnitCounter : MonoBehaviour
	{
		public int MaxUnits { 
			get => _maxUnits;
			set {
				_maxUnits = value;
				SetMax();
			}
		}

		public int CurrentUnits { get => _currentUnits; }
		public int Depleted { get => MaxUnits - CurrentUnits; }
		public bool AnyAvailable { get => CurrentUnits != 0; }

		protected List<Toggle> _indicatorList;

		private int _absoluteUnits = 20;
		private int _maxUnits = 20;
		private int _currentUnits = 20;

		private void Awake()
		{
			_indicatorList = new List<Toggle>( GetComponentsInChildren<Toggle>() );
			_absoluteUnits = _indicatorList.Count;
			SetMax();
		}

		private void SetMax()
		{
			// The cap is the child count: with 8 toggles, MaxUnits = 20 becomes 8.
			if(_maxUnits > _absoluteUnits)
			{
				_maxUnits = _absoluteUnits;
			}
			_currentUnits = _maxUnits;

			for(int i = 0; i < _absoluteUnits; i++)
			{
				_indicatorList[i].gameObject.SetActive( i < _maxUnits );
			}
		}

		[ContextMenu("Test Max")]
		public void TestMax()
		{
			MaxUnits = 5;
		}

		[ContextMenu("Deplete")]
		public bool Deplete()
		{
			if(_currentUnits > 0)
			{
				_currentUnits--;
				// Indicators clear from the start as units are spent. With max 5, going from 5 to
				// 4 clears index 0, and the next call clears index 1.
				_indicatorList[ MaxUnits - _currentUnits - 1 ].isOn = false;
				return true;
			}

			return false;
		}

		[ContextMenu("Restore")]
		public bool Restore()
		{
			if(_currentUnits < MaxUnits)
			{
				// Re-checks the most recently cleared indicator before counting up. With 3 of 5,
				// this sets index 1.
				_indicatorList[ MaxUnits - _currentUnits - 1 ].isOn = true;
				_currentUnits++;
				return true;
			}
			return false;
		}

	}
}
