using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Lanvano.BurgerMaker
{
	/// <summary>
	/// The plate the burger is piled on: a bun first, then fillings, and the matching bun closes
	/// it. A finished burger is dragged from the plate and handed to the game controller where it
	/// is dropped.
	/// </summary>
	public class BurgerPlate : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public RectTransform stack;
		public float         layerHeight = 12f;
		public int           maxIngredients = 7;
		public Image         separateBun;

		List<Ingredient> ingredients = new List<Ingredient>();
		Vector3 stackPosition;
		bool    draggingBurger;

		void Awake()
		{
			stackPosition = stack.localPosition;
		}

		public Ingredient[] BurgerIngredients()
		{
			return ingredients.ToArray();
		}

		public bool IsNewBurger()
		{
			return ingredients.Count == 0;
		}

		public bool IsBurgerFinished()
		{
			return ingredients.Count > 1 && BurgerUtils.IsBun(ingredients[ingredients.Count - 1]);
		}

		public Ingredient BunType()
		{
			return ingredients[0];
		}

		/// <summary>
		/// Refuses a first piece that is no bun, any piece on a finished burger, a bun of another
		/// kind than the bottom one, and a filling that leaves no room for the top bun.
		/// </summary>
		public bool AddIngredient(IngredientObject ingredientObject)
		{
			Ingredient type = ingredientObject.type;

			if (IsBurgerFinished())
				return false;
			if (IsNewBurger() && !BurgerUtils.IsBun(type))
				return false;
			if (!IsNewBurger() && BurgerUtils.IsBun(type) && type != BunType())
				return false;
			if (!BurgerUtils.IsBun(type) && ingredients.Count >= maxIngredients - 1)
				return false;

			ingredients.Add(type);
			AddPiece(type);
			SingletonMonoBehaviour<BurgerAudioManager>.Instance.PlayIngredient(type);
			return true;
		}

		public void ClearBurger()
		{
			ingredients.Clear();
			foreach (Transform piece in stack)
				Destroy(piece.gameObject);

			HideSeparateBun();
		}

		public void ResetPlate()
		{
			ClearBurger();
			draggingBurger = false;
			stack.localPosition = stackPosition;
		}

		/// <summary>
		/// The top bun waits beside the plate while the burger is open.
		/// </summary>
		public void ShowSeparateBun()
		{
			bool open = !IsNewBurger() && !IsBurgerFinished();
			if (open)
				separateBun.sprite = SingletonMonoBehaviour<BurgerGlobalManager>.Instance.GetIcon(BunType()).iconPrefabUpper.GetComponent<Image>().sprite;

			separateBun.gameObject.SetActive(open);
		}

		public void HideSeparateBun()
		{
			separateBun.gameObject.SetActive(false);
		}

		public bool IsPointerWithinPlate(Vector2 screenPosition)
		{
			return RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, screenPosition, Camera.main);
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			draggingBurger = IsBurgerFinished();
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (!draggingBurger)
				return;

			Vector3 world;
			if (RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, eventData.position, eventData.pressEventCamera, out world))
				stack.position = world;
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (!draggingBurger)
				return;

			draggingBurger = false;
			stack.localPosition = stackPosition;
			BurgerGameController.Instance.DroppedBurger();
		}

		void AddPiece(Ingredient type)
		{
			BurgerIngredientIcon icon = SingletonMonoBehaviour<BurgerGlobalManager>.Instance.GetIcon(type);
			bool upper = BurgerUtils.IsSauce(type) || (BurgerUtils.IsBun(type) && ingredients.Count > 1);

			RectTransform piece = Instantiate(upper ? icon.iconPrefabUpper : icon.iconPrefab);
			piece.name = type.ToString();
			piece.SetParent(stack, false);
			piece.localPosition = Vector3.up * layerHeight * (ingredients.Count - 1);
		}
	}
}
