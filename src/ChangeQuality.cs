/*
 * Steps the quality level up or down by one, also applying expensive changes such as
 * anti-aliasing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeQuality : MonoBehaviour
{
    public void QualityUP()
    {
        QualitySettings.IncreaseLevel(true);
    }

    public void QualityDown()
    {
        QualitySettings.DecreaseLevel(true);
    }
}
