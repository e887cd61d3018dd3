using System.Collections.Generic;

namespace Lanvano.BurgerMaker
{
	public static class BurgerUtils
	{
		public const string bmPlayTimeKey     = "bm_PlayTime";
		public const string bmSessionCountKey = "bm_SessionCount";

		public static bool IsBun(Ingredient type)
		{
			return type == Ingredient.WhiteBun || type == Ingredient.SesameBun || type == Ingredient.WholeBun;
		}

		public static bool IsSauce(Ingredient type)
		{
			return type == Ingredient.Ketchup || type == Ingredient.Mayonnaise || type == Ingredient.Mustard;
		}

		/// <summary>
		/// Two burgers match when they hold the same ingredients the same number of times, in any
		/// order.
		/// </summary>
		public static bool CompareOrders(Ingredient[] order, Ingredient[] burger)
		{
			if (order == null || burger == null || order.Length != burger.Length)
				return false;

			List<Ingredient> left = new List<Ingredient>(burger);
			for (int i = 0; i < order.Length; i++)
			{
				if (!left.Remove(order[i]))
					return false;
			}
			return true;
		}
	}
}
