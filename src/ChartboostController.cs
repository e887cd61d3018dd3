// Stand-in for the ad service wrapper: it logs each interstitial request and shows no ad.
using UnityEngine;

public class AdUtils
{
    public enum AdLocation
    {
        MainMenu,
        GameOver
    }
}

public class ChartboostController : SingletonMonoBehaviour<ChartboostController>
{
    /// <summary>
    /// True while an ad covers the game; no ad is ever shown here.
    /// </summary>
    public bool adActive;

    public void ShowInterstitial(AdUtils.AdLocation location)
    {
        ShowInterstitialNoRestrictions(location.ToString());
    }

    public void ShowInterstitialNoRestrictions(string location)
    {
        Debug.Log("Ad stand-in: interstitial requested at " + location);
    }
}
