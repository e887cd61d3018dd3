using UnityEngine;

namespace Lanvano.BurgerMaker
{
	/// <summary>
	/// An ingredient icon of the in-game panel; it is shown and draggable only once its level
	/// unlocks it.
	/// </summary>
	public class IngredientObject : MonoBehaviour
	{
		public Ingredient type;

		public void UpdateState(int level)
		{
			Ingredient[] unlocked = SingletonMonoBehaviour<IngredientDatabase>.Instance.GetIngredientsForLevel(level);
			ActiveDeactive(System.Array.IndexOf(unlocked, type) >= 0);
		}

		public void ActiveDeactive(bool active)
		{
			DragMorphObject drag = GetComponent<DragMorphObject>();
			if (active)
				drag.EnableDrag();
			else
				drag.DisableDrag();

			gameObject.SetActive(active);
		}
	}
}
