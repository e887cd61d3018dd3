/*
 * Drag source for buns. When the plate already holds a burger in progress, the upper-half prefabs
 * replace the usual ones while the base drag starts, and the fields are swapped back right
 * afterwards.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lanvano.BurgerMaker
{
	public class BurgerBunDragMorphObject : DragMorphObject
	{
		public GameObject prefabUpperHalf3D;
		public RectTransform prefabUpperHalf2D;

		bool isReversed = false;

		public override void OnBeginDrag (PointerEventData eventData)
		{
			bool isNewBurger = BurgerGameController.Instance.burgerPlate.IsNewBurger();

			if(!isNewBurger)
			{
				SwapPrefabs();
			}

			base.OnBeginDrag (eventData);

			if(isReversed)
			{
				SwapPrefabs();
			}
		}

		void SwapPrefabs()
		{
			GameObject temp = prefab3D;
			prefab3D = prefabUpperHalf3D;
			prefabUpperHalf3D = temp;

			RectTransform temp2D = prefab2D;
			prefab2D = prefabUpperHalf2D;
			prefabUpperHalf2D = temp2D;

			isReversed = !isReversed;
		}
	}
}
