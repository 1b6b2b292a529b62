/*
 * Keeps one ad manager across scenes that starts the Heyzap SDK and prefetches a rewarded ad, plus
 * an interstitial unless ads were removed. The rewarded coroutines poll up to 6 seconds for an ad,
 * then show it. They report completion through the static OnRewardedAdFinished event with a reward
 * name, and close LoadingScript's loading panel on every outcome. The interstitial path ends the
 * application once that ad closes or cannot be shown.
 */
using UnityEngine;
using System.Collections;
using BE;
using Heyzap;


public class HeyzapAdsManager : MonoBehaviour {

	public static HeyzapAdsManager instance;

	/// <summary>
	/// Subscribers receive only the reward name and apply the reward themselves; ShowingAdFor3Wheel
	/// always passes "Wheel".
	/// </summary>
	public delegate void RewardedAdFinished(string rewardName);
	public static event RewardedAdFinished OnRewardedAdFinished;
	int adRequestCounter = 0;


	void Awake(){

		// Later copies destroy themselves, so the SDK is started and ads are fetched once.
		if(instance == null){

			instance = this;

			DontDestroyOnLoad(this.gameObject);

			HeyzapAds.Start ("YOUR_HEYZAP_PUBLISHER_ID", 0);
			HZIncentivizedAd.Fetch ();

			if (Preferences.removeAds == 0) 
				HZInterstitialAd.Fetch ();

		}

		else
			Destroy(this.gameObject);


	}// Awake...

	public void ShowRewardedAd(long rewardpoints , string rewardName){

		StartCoroutine (ShowingRewardedAd (rewardpoints, rewardName));

	}//ShowRewardedAd...

	IEnumerator ShowingRewardedAd(long rewardpoints , string rewardName){

		float adWaitTime = 6f;

		// Polls once per frame until an ad is ready or 6 seconds of frame time are spent.
		while(!HZIncentivizedAd.IsAvailable() && adWaitTime > 0)
		{
			adWaitTime -= Time.deltaTime;
			yield return null;
		}


		// Every callback state closes the loading panel through one of the two branches below.
		// Completion also raises the event, but only when there is a subscriber.
		HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag) {
			if (adState.Equals ("incentivized_result_complete")) {

				if (OnRewardedAdFinished != null) {
					LoadingScript.instance.LoadingPanel.SetActive (false);
					OnRewardedAdFinished (rewardName);
				}
				adRequestCounter = 0;
			}


			if (adState.Equals ("incentivized_result_incomplete")) {

				if (LoadingScript.instance.LoadingPanel.activeInHierarchy)
					LoadingScript.instance.LoadingPanel.SetActive (false);


			} else {

				if (LoadingScript.instance.LoadingPanel.activeInHierarchy)
					LoadingScript.instance.LoadingPanel.SetActive (false);
			}

		};


		// With no ad after the wait, the panel closes and no event is raised.
		if (!HZIncentivizedAd.IsAvailable ()) {

			if (LoadingScript.instance.LoadingPanel.activeInHierarchy)
				LoadingScript.instance.LoadingPanel.SetActive (false);
			yield return null;
		} else {
			
			HZIncentivizedAd.SetDisplayListener (listener);

			HZIncentivizedAd.Show ();
			yield return null;
		}

		yield return null;
	}



	public void ShowAdFor3WheelSpin(){

		StartCoroutine (ShowingAdFor3Wheel ());

	}//ShowAdFor3WheelSpin...

	IEnumerator ShowingAdFor3Wheel(){

		float adWaitTime = 6f;

		while(!HZIncentivizedAd.IsAvailable() && adWaitTime > 0)
		{
			adWaitTime -= Time.deltaTime;
			yield return null;
		}

		// Same flow as ShowingRewardedAd, except completion closes the panel even when nobody has
		// subscribed.
		HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag){
			if (adState.Equals("incentivized_result_complete"))
			{
				if (OnRewardedAdFinished != null)
				{
					OnRewardedAdFinished ("Wheel");
				}

				if (LoadingScript.instance.LoadingPanel.activeInHierarchy)
					LoadingScript.instance.LoadingPanel.SetActive (false);
			}


			if (adState.Equals("incentivized_result_incomplete"))
			{

				if (LoadingScript.instance.LoadingPanel.activeInHierarchy)
					LoadingScript.instance.LoadingPanel.SetActive (false);
			}
			else 
			{

				if (LoadingScript.instance.LoadingPanel.activeInHierarchy)
					LoadingScript.instance.LoadingPanel.SetActive (false);
			}

		};




		if(!HZIncentivizedAd.IsAvailable() ){

			if (LoadingScript.instance.LoadingPanel.activeInHierarchy)
				LoadingScript.instance.LoadingPanel.SetActive (false);
			yield return null;
		}
		else
		{
			HZIncentivizedAd.SetDisplayListener(listener);

			HZIncentivizedAd.Show();
			yield return null;
		}

		yield return null;
	}

	/// <summary>
	/// Adds rewardPoints to the saved credits and pushes the new total to BESetting.Gold and the
	/// menu.
	/// </summary>
	void ShowReward(long rewardPoints){

		Preferences.Credits += rewardPoints;
		BESetting.Gold.ChangeTo (Preferences.Credits);
		MenuManager.instance.UpdateUI ();

	}//ShowReward...


	public void ShowInterstitialAd(){

		// Nothing runs once ads are removed.
		if (Preferences.removeAds == 0)
			StartCoroutine (ShowingInterstitialAd ());

	}

	IEnumerator ShowingInterstitialAd(){
		
		// Waits up to 2 seconds; if no ad is ready by then, the application quits at once.
		float adWaitTime = 2f;

		while(!HZInterstitialAd.IsAvailable() && adWaitTime > 0)
		{
			adWaitTime -= Time.deltaTime;
			yield return null;
		}


		if(  HZInterstitialAd.IsAvailable() ){
			HZInterstitialAd.Show();

		}

		else{
			
			Application.Quit();
			yield return null;	
		}



		// Closing the ad resets gameExitCounter and then quits; a show or fetch failure also
		// quits. This listener is set after Show was called.
		HZInterstitialAd.AdDisplayListener listener =  delegate(string adState, string adTag) {
			if (adState.Equals("show"))
			{
				//ad showed
			}

			if (adState.Equals("hide"))
			{
				Preferences.gameExitCounter = 0;

				Application.Quit ();
				//ad closed
			}

			if (adState.Equals("failed"))
			{
				Application.Quit();
			}

			if (adState.Equals("available"))
			{
				//ad finished loading

			}
			if (adState.Equals("fetch_failed"))
			{


				Application.Quit();

			}

		};



		HZInterstitialAd.SetDisplayListener(listener);
		yield return null;

	}



}
