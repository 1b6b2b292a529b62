using UnityEngine;
using Heyzap;

/// <summary>
/// Persistent singleton for interstitials, banners, the more-games page and the slot game's play
/// timer, on the Heyzap SDK. Nothing here quits the game; only HeyzapAdsManager's exit ad does.
/// </summary>
public class AdsManager : MonoBehaviour {

	public static AdsManager instance;

	public string moreGamesURL;

	// An interstitial shows once this much play has passed in the slot scenes.
	public float gameTimerSeconds = 180f;
	public bool isGameTimerStarted;
	float gameTimerStartTime;

	void Awake(){

		if(instance == null){
			instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
			Destroy(this.gameObject);

	}// Awake...

	public void LoadInterstitialAd(){

		if (Preferences.removeAds == 0)
			HZInterstitialAd.Fetch ();

	}//LoadInterstitialAd...

	public void ShowInterstitialAd(){

		// The listener is cleared first, so the exit ad's listener cannot quit after this one.
		if (Preferences.removeAds == 0 && HZInterstitialAd.IsAvailable ()) {
			HZInterstitialAd.SetDisplayListener (null);
			HZInterstitialAd.Show ();
		}

	}//ShowInterstitialAd...

	public void LoadCBInterstitialAd(){

		LoadInterstitialAd ();

	}//LoadCBInterstitialAd...

	public void ShowCBIntersitialAd(){

		ShowInterstitialAd ();

	}//ShowCBIntersitialAd...

	public void ShowBottomBanner(){

		if (Preferences.removeAds == 0)
			HZBannerAd.Show ("bottom");

	}//ShowBottomBanner...

	public void HideBottomBanner(){

		HZBannerAd.Hide ("bottom");

	}//HideBottomBanner...

	/// <summary>
	/// The exit panel's banner shows as soon as it has loaded.
	/// </summary>
	public void LoadSquareBanner(){

		if (Preferences.removeAds == 0) {
			HZBannerAd.SetDisplayListener (delegate(string adState, string adTag) {
				if (adState.Equals ("loaded"))
					ShowSquareBanner ();
			});
			HZBannerAd.Fetch ("square");
		}

	}//LoadSquareBanner...

	public void ShowSquareBanner(){

		HZBannerAd.Show ("square");

	}//ShowSquareBanner...

	public void HideSquareBanner(){

		HZBannerAd.Hide ("square");

	}//HideSquareBanner...

	/// <summary>
	/// Called once the exit panel has closed: a square banner that loads after that is hidden.
	/// </summary>
	public void CheckForExitBannerLoadedCallback(){

		HZBannerAd.SetDisplayListener (delegate(string adState, string adTag) {
			if (adState.Equals ("loaded"))
				HideSquareBanner ();
		});

	}//CheckForExitBannerLoadedCallback...

	public void ShowCBMoreGames(){

		Application.OpenURL (moreGamesURL);

	}//ShowCBMoreGames...

	public void StartTimerForSlotGame(){

		isGameTimerStarted = true;
		gameTimerStartTime = Time.time;

	}//StartTimerForSlotGame...

	public void CheckForGameTimer(){

		if (isGameTimerStarted && Time.time - gameTimerStartTime >= gameTimerSeconds) {
			isGameTimerStarted = false;
			ShowInterstitialAd ();
		}

	}//CheckForGameTimer...

}//AdsManager...
