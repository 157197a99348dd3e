using System;

namespace SolvoNix
{
	/// <summary>
	/// An inclusive min..max pair of ints, set in the Inspector; callers draw from it with Random.Range(min, max).
	/// </summary>
	[Serializable]
	public struct RangedInt
	{
		public int min;
		public int max;

		public RangedInt(int min, int max)
		{
			this.min = min;
			this.max = max;
		}
	}
}
