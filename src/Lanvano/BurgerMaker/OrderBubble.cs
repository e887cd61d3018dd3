using UnityEngine;
using UnityEngine.UI;

namespace Lanvano.BurgerMaker
{
    /// <summary>
    /// The speech bubble over a diner: the icons of the ordered burger and a countdown of duration
    /// seconds. It follows parent.position + baseOffset on screen. The price is worked out when
    /// the order is set, the top bun not counted, as on the board.
    /// </summary>
    public class OrderBubble : MonoBehaviour
    {
        public Transform parent;
        public Vector3 baseOffset;
        public float duration;

        public RectTransform iconContainer;
        public Image countdown;

        Ingredient[] order = new Ingredient[0];
        int price;
        float remainingTime;
        bool counting;

        public void SetOrder(Ingredient[] ingredients)
        {
            ClearIcons();
            order = ingredients;

            IngredientDatabase database = SingletonMonoBehaviour<IngredientDatabase>.Instance;
            BurgerGlobalManager globalManager = SingletonMonoBehaviour<BurgerGlobalManager>.Instance;

            bool topBun = order.Length > 1 && BurgerUtils.IsBun(order[order.Length - 1]);
            price = 0;
            for (int i = 0; i < order.Length; i++)
            {
                bool isTopBun = topBun && i == order.Length - 1;
                if (!isTopBun)
                    price += database.GetPriceForIngredient(order[i]);

                BurgerIngredientIcon icon = globalManager.GetIcon(order[i]);
                RectTransform iconObj = Instantiate(isTopBun || BurgerUtils.IsSauce(order[i]) ? icon.iconPrefabUpper : icon.iconPrefab);
                iconObj.name = order[i].ToString();
                iconObj.SetParent(iconContainer, false);
            }
        }

        public Ingredient[] GetOrder()
        {
            return order;
        }

        public int GetPrice()
        {
            return price;
        }

        public void Enable()
        {
            gameObject.SetActive(true);
            Follow();
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }

        public void StartCountdown()
        {
            remainingTime = duration;
            counting = true;
            countdown.fillAmount = 1f;
        }

        /// <summary>
        /// Keeps the price: the happy diner is paid it after the order has been reset.
        /// </summary>
        public void ResetOrder()
        {
            ClearIcons();
            order = new Ingredient[0];
            counting = false;
        }

        void Update()
        {
            if (!counting)
                return;

            remainingTime = Mathf.Max(0f, remainingTime - Time.deltaTime);
            countdown.fillAmount = duration > 0f ? remainingTime / duration : 0f;
        }

        void LateUpdate()
        {
            Follow();
        }

        void Follow()
        {
            Vector3 screen = Camera.main.WorldToScreenPoint(parent.position + baseOffset);
            Vector3 world;
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(transform.parent as RectTransform, screen, Camera.main, out world))
                transform.position = world;
        }

        void ClearIcons()
        {
            foreach (Transform child in iconContainer)
                Destroy(child.gameObject);
        }
    }
}
