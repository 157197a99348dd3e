using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BranoTia.Utility {
	/// <summary>
	/// Two handles over one track. Value lies in _min.._max, and NormalizedValue is the same pair
	/// mapped linearly to 0..1.
	/// </summary>
	public class RangeSlider : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
	{
		[SerializeField] private RectTransform _minHandle = null;
		[SerializeField] private RectTransform _maxHandle = null;
		[SerializeField] private RectTransform _rangeArea = null;

		[SerializeField] private Vector2 _value = Vector2.zero;

		[SerializeField] private float _min = 0;
		[SerializeField] private float _max = 1;

		[SerializeField] private Slider.Direction m_Direction = Slider.Direction.LeftToRight;

		[SerializeField] private bool _wholeNumbers = false;
		[SerializeField] private bool _rangeDraggable = false;

		private RectTransform _currentHandle = null;

		private Vector2 _dragOffset = Vector2.zero;

		private RectTransform _handleArea;

		private Control _control;

		private Axis _axis { get {
			// _axis is cast to int to index Vector2 components, so Horizontal must equal 0 and
			// Vertical 1.
			return m_Direction == Slider.Direction.LeftToRight || m_Direction == Slider.Direction.RightToLeft ? Axis.Horizontal : Axis.Vertical;
		}}

		private bool reverseValue { get { return m_Direction == Slider.Direction.RightToLeft || m_Direction == Slider.Direction.TopToBottom; } }

		public float Min { get { return _min; } }
		public float Max { get { return _max; } }
		/// <summary>
		/// Rounding happens only on read. The stored _value and NormalizedValue keep their
		/// fractions.
		/// </summary>
		public Vector2 Value { get { return _wholeNumbers ? new Vector2(Mathf.Round(_value.x), Mathf.Round(_value.y)) : _value;}
			set {
				// Requires _max != _min, or this divides by zero. With 0..10, setting (2, 8) gives
				// (0.2, 0.8). Handles are not moved until UpdateVisuals runs.
				float range = _max - _min;
				// Allow out of range values for now
				NormalizedValue = new Vector2(value.x - _min, value.y - _min) / range;
				_value = value;
			}
		}
		public Vector2 NormalizedValue { get; private set; }

		protected void Awake()
		{
			// Drag positions are measured in the min handle's parent rect.
			_handleArea = _minHandle.transform.parent.GetComponent<RectTransform>();
			SetupDirection();
		}

		// Repairs direction on change in editor
		private void SetupDirection() {
			// The min handle's pivot sits on its right edge and the max handle's on its left, so
			// both sit outside the selected span and meet when the values are equal.
			_minHandle.pivot = new Vector2(1, _minHandle.pivot.y);
			_maxHandle.pivot = new Vector2(0, _minHandle.pivot.y);
			UpdateVisuals();
		}
		
		private bool MayDrag(PointerEventData eventData)
		{
			return this.gameObject.activeInHierarchy && eventData.button == PointerEventData.InputButton.Left;
		}

		public virtual void OnInitializePotentialDrag(PointerEventData eventData)
		{
			// Turns off the drag threshold so the handle follows from the first pixel of movement.
			eventData.useDragThreshold = false;
		}

		public void OnPointerDown(PointerEventData eventData)
		{

			_dragOffset = 	Vector2.zero;
			// Max is tested first, so when the handles overlap the max handle is grabbed. The
			// range area counts only if _rangeDraggable is set.
			if (RectTransformUtility.RectangleContainsScreenPoint ( _maxHandle, eventData.position, eventData.enterEventCamera))
			{
				_currentHandle = _maxHandle;
				_control = Control.Max;
			}
			else if (RectTransformUtility.RectangleContainsScreenPoint ( _minHandle, eventData.position, eventData.enterEventCamera))
			{
				_currentHandle = _minHandle;
				_control = Control.Min;
			}
			else if (_rangeDraggable && RectTransformUtility.RectangleContainsScreenPoint ( _rangeArea, eventData.position, eventData.enterEventCamera))
			{
				_currentHandle = _rangeArea;
				_control = Control.Range;
			}

			// The press point inside the grabbed rect. GetDragValue subtracts it so the handle
			// does not jump to the cursor.
			if(_currentHandle != null && RectTransformUtility.ScreenPointToLocalPointInRectangle(_currentHandle, eventData.position, eventData.pressEventCamera, out var localPoint)){
					_dragOffset = localPoint;
			}
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			_dragOffset = Vector2.zero;
			_currentHandle = null;
			_control = Control.None;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			// Only the left button drags, and only while the object is active.
			if (!MayDrag(eventData))
				return;

			UpdateDrag(eventData, eventData.pressEventCamera);
		}

		enum Control { None, Min, Max, Range};

		public void DragMin(Vector2 val) {}

		private void UpdateDrag(PointerEventData eventData, Camera cam)
		{
			if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(_handleArea, eventData.position, cam, out var localCursor))
				return;

			Vector2 val = NormalizedValue;
			// Udate depending on drag handle.
			// Range and max values are corrected to stay in bounds when far out of range.
			float drag;
			float range;
			switch (_control)
			{
				// Min must stay strictly below max, and max strictly above min; a drag that would
				// cross is ignored.
				case Control.Min: { drag = GetDragValue(localCursor); if (drag < val.y) {val.x = drag;} } break;
				case Control.Max: { drag = GetDragValue(localCursor); if (drag > val.x) {val.y = drag;} } break;
				case Control.Range: {
					// Half the span width. A move that would leave 0..1 is rejected whole, so the
					// span never shrinks against an edge.
					range = (val.y - val.x) / 2;
					drag = GetDragValue(localCursor);
					val.x = drag - range;
					val.y = drag + range;
					if (val.x < 0 || val.y > 1) {
						val = NormalizedValue; 
					}
				} break;
			}
			NormalizedValue = val;
			// With 0..10 and normalized (0.2, 0.8), the value becomes (2, 8).
			range = _max - _min;
			_value.x = _min + (range * NormalizedValue.x);
			_value.y = _min + (range * NormalizedValue.y);
			UpdateVisuals();
		}

		/* localcursor is an absolute position (in screen space)
		_handleArea.rect.position is a local position. If _handleArea is a child of canvas and in the top left corner of canvas it is 0,0.
		_dragOffset is the local position of the mouse on the local slider when you began dragging. It lets you drag values relative to the center of the cursor.
		*/
		private float GetDragValue(Vector2 localCursor) {
			localCursor -= _handleArea.rect.position;
			// With a 300 px area, a cursor 75 px in gives 0.25, or 0.75 when the direction is
			// reversed.
			float val = Mathf.Clamp01((localCursor - _dragOffset)[(int)_axis] / _handleArea.rect.size[(int)_axis]);
			if (reverseValue) return 1f - val;
			return val;
		}
		 

		/// <summary>
		/// Can also be run from the inspector's context menu.
		/// </summary>
		[ContextMenu("UpdateVisuals")]
		// Moves visuals to proper positions
		private void UpdateVisuals() {
			// Since the pivot can be anywhere due to bad practice in the unity RectTransform we have to calculate the handle area list the top left corner.
			// This means that we need to scale the range value according to the size of the _handleArea, and add it to the top left corner before assigning the new anchor position to the different handles.
			Vector2 topleft = _handleArea.anchoredPosition - _handleArea.rect.size * _handleArea.pivot;
			// Reversed directions place the values from the far end, as GetDragValue reads them.
			Vector2 normalized = reverseValue ? Vector2.one - NormalizedValue : NormalizedValue;
			switch (_axis) {
				case Axis.Horizontal: {
					Vector2 size = new Vector2(_handleArea.rect.size.x * normalized.x, _handleArea.rect.size.x * normalized.y);
					// Sets position of visual backgrounds and handles for min and max value.
					_minHandle.anchoredPosition = new Vector2(topleft.x + size.x, _minHandle.anchoredPosition.y);
					_maxHandle.anchoredPosition = new Vector2(topleft.x + size.y, _maxHandle.anchoredPosition.y);

					// Sets the range area
					_rangeArea.anchorMin = new Vector2(Mathf.Min(normalized.x, normalized.y) - ((_minHandle.rect.size.x / _handleArea.rect.size.x) / 2), _rangeArea.anchorMin.y);
					// The range area extends half a handle width past each value, so it reaches
					// under both handles.
					_rangeArea.anchorMax = new Vector2(Mathf.Max(normalized.x, normalized.y) + ((_maxHandle.rect.size.x / _handleArea.rect.size.x) / 2), _rangeArea.anchorMax.y);
					// Zero offsets make the area follow its anchors exactly.
					_rangeArea.offsetMin = new Vector2(0, _rangeArea.offsetMin.y);
					_rangeArea.offsetMax = new Vector2(0, _rangeArea.offsetMax.y);
				} break;

				case Axis.Vertical: {
					Vector2 size = new Vector2(_handleArea.rect.size.y * normalized.x, _handleArea.rect.size.y * normalized.y);
					_minHandle.anchoredPosition = new Vector2(_minHandle.anchoredPosition.x, topleft.y + size.x);
					_maxHandle.anchoredPosition = new Vector2(_maxHandle.anchoredPosition.x, topleft.y + size.y);

					_rangeArea.anchorMin = new Vector2(_rangeArea.anchorMin.x, Mathf.Min(normalized.x, normalized.y) - ((_minHandle.rect.size.y / _handleArea.rect.size.y) / 2));
					_rangeArea.anchorMax = new Vector2(_rangeArea.anchorMax.x, Mathf.Max(normalized.x, normalized.y) + ((_maxHandle.rect.size.y / _handleArea.rect.size.y) / 2));
					_rangeArea.offsetMin = new Vector2(_rangeArea.offsetMin.x, 0);
					_rangeArea.offsetMax = new Vector2(_rangeArea.offsetMax.x, 0);
				} break;
			}
		}
		
	}
}
