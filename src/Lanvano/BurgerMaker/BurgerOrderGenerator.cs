/*
 * Builds a random order from the ingredients unlocked at the controller's current level. It splits
 * them into buns and fillings, puts one bun at both ends, and places a random number of fillings
 * between them, with repeats allowed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lanvano.BurgerMaker
{
    /// <summary>
    /// Makes a random order from the ingredients the current level unlocks: a bun, minFillings to
    /// maxFillings other ingredients, and the same bun on top.
    /// </summary>
    public class BurgerOrderGenerator : SingletonMonoBehaviour<BurgerOrderGenerator>
    {
        public int minFillings = 1;
        public int maxFillings = 3;

        public Ingredient[] GetOrder()
        {
            int level = BurgerGameController.Instance.CurrentLevel;
            Ingredient[] unlocked = SingletonMonoBehaviour<IngredientDatabase>.Instance.GetIngredientsForLevel(level);

            List<Ingredient> buns = new List<Ingredient>();
            List<Ingredient> fillings = new List<Ingredient>();
            for (int i = 0; i < unlocked.Length; i++)
            {
                if (BurgerUtils.IsBun(unlocked[i]))
                    buns.Add(unlocked[i]);
                else
                    fillings.Add(unlocked[i]);
            }

            // Assumes the level unlocks at least one bun, so the buns list is not empty.
            Ingredient bun = buns[Random.Range(0, buns.Count)];
            List<Ingredient> order = new List<Ingredient>();
            order.Add(bun);

            // The integer Random.Range leaves out its maximum, hence the +1: with 1 and 3 the
            // count is 1, 2 or 3. With no fillings unlocked, the order is just the bun twice.
            int count = fillings.Count == 0 ? 0 : Random.Range(minFillings, maxFillings + 1);
            for (int i = 0; i < count; i++)
                order.Add(fillings[Random.Range(0, fillings.Count)]);

            order.Add(bun);
            return order.ToArray();
        }
    }
}
