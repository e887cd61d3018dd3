namespace Lanvano.BurgerMaker
{
	/// <summary>
	/// A range of whole numbers, both ends included.
	/// </summary>
	public class Range
	{
		public readonly int min;
		public readonly int max;

		public Range(int min, int max)
		{
			this.min = min;
			this.max = max;
		}

		public bool FallsWithin(int value)
		{
			return value >= min && value <= max;
		}

		public override string ToString()
		{
			return min + "-" + max;
		}
	}
}
