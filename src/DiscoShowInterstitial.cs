using UnityEngine;

public class DiscoShowInterstitial : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Shows the main-menu interstitial as soon as this object starts.
		SingletonMonoBehaviour<ChartboostController>.Instance.ShowInterstitialNoRestrictions (AdUtils.AdLocation.MainMenu.ToString());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
