/*
 * BurgerUtils treats the first three values as buns and the last three as sauces.
 */
namespace Lanvano.BurgerMaker
{
	public enum Ingredient
	{
		WhiteBun,
		SesameBun,
		WholeBun,
		Patty,
		Cheese,
		Lettuce,
		Tomato,
		Onion,
		Pickles,
		Bacon,
		Egg,
		Ketchup,
		Mayonnaise,
		Mustard
	}
}
