using UnityEngine;

namespace Lanvano.BurgerMaker
{
    /// <summary>
    /// Gives a diner new looks: one of its look variants, picked at random, is shown.
    /// </summary>
    public class DefaultInitializerEx : MonoBehaviour
    {
        public GameObject[] looks;

        public void SetDefaults()
        {
            if (looks.Length == 0)
                return;

            int chosen = Random.Range(0, looks.Length);
            for (int i = 0; i < looks.Length; i++)
                looks[i].SetActive(i == chosen);
        }
    }
}
