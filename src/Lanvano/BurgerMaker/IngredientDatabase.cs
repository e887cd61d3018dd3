using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Lanvano.BurgerMaker
{
	/// <summary>
	/// Prices and per-level ingredients, read from a JSON file under Resources. The file lists the
	/// ingredients each level adds; a level's list holds everything unlocked up to it, the new
	/// ones at the tail.
	/// </summary>
	public class IngredientDatabase : SingletonMonoBehaviour<IngredientDatabase>
	{
		public string dataFile = "BurgerMaker/IngredientData";

		Dictionary<Ingredient, int> prices;
		Ingredient[][] levels;

		public int MaxLevel { get { return levels.Length; } }

		public void LoadData()
		{
			TextAsset asset = Resources.Load<TextAsset>(dataFile);
			IngredientData data = JsonConvert.DeserializeObject<IngredientData>(asset.text);

			prices = data.prices;
			levels = new Ingredient[data.levels.Length][];

			List<Ingredient> unlocked = new List<Ingredient>();
			for (int i = 0; i < data.levels.Length; i++)
			{
				unlocked.AddRange(data.levels[i]);
				levels[i] = unlocked.ToArray();
			}
		}

		public int GetPriceForIngredient(Ingredient type)
		{
			return prices[type];
		}

		/// <summary>
		/// Levels past MaxLevel keep every ingredient.
		/// </summary>
		public Ingredient[] GetIngredientsForLevel(int level)
		{
			return levels[Mathf.Clamp(level, 1, levels.Length) - 1];
		}

		class IngredientData
		{
			public Dictionary<Ingredient, int> prices = null;
			public Ingredient[][] levels = null;
		}
	}
}
