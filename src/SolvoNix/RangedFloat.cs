using System;

namespace SolvoNix
{
	/// <summary>
	/// A min..max pair of floats, set in the Inspector; callers draw from it with Random.Range(min, max).
	/// </summary>
	[Serializable]
	public struct RangedFloat
	{
		public float min;
		public float max;

		public RangedFloat(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}
}
