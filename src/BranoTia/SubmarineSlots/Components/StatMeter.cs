/*
 * Shows an integer stat as a label and an optional filled image, capped at _maxValue. SetValue
 * updates both at once. AnimateValue sets the label at once, tweens the fill over _animateTime
 * with DOTween, and returns a promise tied to that tween, or an already resolved one when there is
 * no mask. IncrementValue wraps past the maximum back to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using AOFL.Promises.V1.Core;
using AOFL.Promises.V1.Interfaces;
using BranoTia.Extensions;

namespace BranoTia.SubmarineSlots.Components
{
	public class StatMeter : MonoBehaviour
	{
		public int Value { get => _currentValue; }

		[SerializeField]
		protected Image _valueMask;

		[SerializeField]
		protected TMP_Text _countLabel;

		[SerializeField]
		protected string _format;

		[SerializeField]
		protected int _maxValue = 10;

		[SerializeField]
		protected float _animateTime = 1.0f;

		protected int _currentValue = 0;
		protected float _fullWidth;

		private void Start()
		{
			if(_valueMask != null)
			{
				var rect = _valueMask.transform as RectTransform;
				_fullWidth = rect.sizeDelta.x;
			}
		}

		[ContextMenu("CycleValue")]
		public void IncrementValue()
		{
			var val = _currentValue + 1;
			if (val > _maxValue)
				val = 0;

			AnimateValue( val );
		}

		public void SetValue( int value )
		{
			_currentValue = value;
			// Only the upper bound is capped. With max 10, a value of 14 shows "10" and a fill of
			// 1.0.
			if (_currentValue > _maxValue)
				_currentValue = _maxValue;

			if(string.IsNullOrEmpty( _format ))
			{
				_countLabel.text = _currentValue.ToString();
			}
			else
			{
				_countLabel.text = _currentValue.ToString( _format );
			}

			if (_valueMask != null)
			{
				var percent = (float)_currentValue / _maxValue;
				_valueMask.fillAmount = percent;
			}
		}

		public IPromise AnimateValue( int value )
		{
			_currentValue = value;
			if (_currentValue > _maxValue)
				_currentValue = _maxValue;

			// Unlike SetValue, this ignores _format.
			_countLabel.text = _currentValue.ToString();

			if (_valueMask != null)
			{
				var percent = (float)_currentValue / _maxValue;
				return _valueMask.DOFillAmount( percent, _animateTime ).ToPromise();
			}

			return Promise.Resolved();
		}
	}
}
