using UnityEngine;

namespace SolvoNix
{
	/// <summary>
	/// Inspector hint: the limits a RangedInt field's min and max may be dragged between.
	/// </summary>
	public class MinMaxIntRangeAttribute : PropertyAttribute
	{
		public readonly int min;
		public readonly int max;

		public MinMaxIntRangeAttribute(int min, int max)
		{
			this.min = min;
			this.max = max;
		}
	}

	/// <summary>
	/// Inspector hint: the limits a RangedFloat field's min and max may be dragged between.
	/// </summary>
	public class MinMaxFloatRangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;

		public MinMaxFloatRangeAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}
}
