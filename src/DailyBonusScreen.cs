/*
 * Runs a six-day login bonus by comparing saved dates with the current time on each scene start.
 * It either opens the bonus panel and advances the saved day counter, or counts down to the next
 * bonus. CheckDailyBonusTrigger picks the day and highlights its tile through
 * SelectDailyBonusNumber. CollectDailyBonus then pays the reward at index lastDailyBonusNumber -
 * 1, so the counter must already be advanced when the button is pressed. After payment, ResetTimer
 * starts a countdown that Update runs down, and the trigger is checked again when it reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Heyzap;
using BE;
using UnityEngine.UI;

public class DailyBonusScreen : MonoBehaviour {

	public static  DailyBonusScreen instance;

	public GameObject itemsParent;
	List<GameObject> selectedImages;
	/// <summary>
	/// Credits paid per day tile, indexed 0 to 5 by lastDailyBonusNumber - 1; the spin-wheel
	/// rewards below are a parallel array with the same indexing.
	/// </summary>
	int[] dailyBonusRewards = new int[]{ 1999,2999,3999,4999,5999,7777 };
    int[] dailyBonusSpinWheelReward = new int[]{ 2,3,1,1,3,3 };

	List<Text> allBonusValuesTexts;
	public GameObject DailyBonusPanel , congratulationsScreen;
	public Text wonBonusAmountText , bonusTimer ;
	/// <summary>
	/// Seconds left until the next bonus, set by ResetTimer from the last bonus date plus 24 hours.
	/// </summary>
	double remainingTime;
	/// <summary>
	/// Set by ResetTimer; it drives the countdown in Update and stops CollectDailyBonus from paying
	/// again while a countdown is under way.
	/// </summary>
	bool isTimerRunning;
	public Text collectDailyBonusLabel;
	System.TimeSpan remainingTimeSpan;

	public Color normalColor , disabledColor;

	public GameObject waitingScreen;

	// Use this for initialization

	void Awake(){

		instance = this;

	}

	void Start () {

		SetupUI ();
			
		// Six bonuses have been claimed, so the menu's timer display is hidden and no trigger
		// check runs.
		if(Preferences.lastDailyBonusNumber >= 6){

			MenuManager.instance.dailyBonusTimerText.transform.parent.gameObject.SetActive(false);
		}else
		   CheckDailyBonusTrigger ();


	}

	void Update () {

		if(isTimerRunning){

			if(remainingTime > 0)
			{
				// Counts down by frame time; the trigger is re-checked once, on the frame where
				// the value crosses zero.
				remainingTime -= Time.deltaTime;
				remainingTimeSpan = System.TimeSpan.FromSeconds (remainingTime);

				ShowTimerInWords (remainingTimeSpan);
				if (remainingTime <= 0)
				{
					isTimerRunning = false;
					CheckDailyBonusTrigger ();
				}

			}
		}

	}

	void ShowTimerInWords(System.TimeSpan tt){


		// Builds hh:mm:ss with each part zero-padded, e.g. 3725 seconds gives "01:02:05 ";
		// TimeSpan.Hours leaves out whole days.
		bonusTimer.text = string.Format ("{0}{1}{2} ", (tt.Hours < 1 ? "00:" : (tt.Hours.ToString("00") + ":" )),
			(tt.Minutes < 1 ? "00:" : tt.Minutes.ToString("00") + ":" ),
			(tt.Seconds < 1 ? "00" : (tt.Seconds.ToString("00") + "")) );


		// The collect label mirrors the timer only while the bonus panel is visible.
		if(DailyBonusPanel.activeInHierarchy)
			collectDailyBonusLabel.text = "Next bonus in " + bonusTimer.text;
	}//ShowTimerInWords...

	void SetupUI(){

		selectedImages = new List<GameObject> ();

		allBonusValuesTexts = new List<Text> ();
		//UI Setup

		for (int a = 0; a < itemsParent.transform.childCount; a++) {

			// Each child of itemsParent is one day tile, so list index equals day index; the
			// tile's second child holds both the image and the value text.
			selectedImages.Add (itemsParent.transform.GetChild (a).gameObject);
			allBonusValuesTexts.Add (itemsParent.transform.GetChild(a).GetChild(1).FindChild("DailyBonusValue").GetComponent<Text>());
		}



	}


	/// <summary>
	/// bonusNum is a zero-based tile index. Example: 2 greys out tiles 0 and 1, highlights tile 2
	/// with "$3999", and leaves tiles 3 to 5 in the normal color.
	/// </summary>
	void SelectDailyBonusNumber(int bonusNum){
		
        // The bottom banner hidden here is shown again when CollectDailyBonus closes the panel.
        AdsManager.instance.HideBottomBanner();

		for(int a = 0 ; a < selectedImages.Count ; a++){

			if(bonusNum == a)
			{
                collectDailyBonusLabel.text = "Collect your bonus";
				SoundManager.instance.PlayThisSound ("DailyBonus");
				selectedImages[a].transform.GetChild (0).gameObject.SetActive (true);
				selectedImages[a].transform.GetChild (1).GetComponent<Image> ().color = normalColor;
				congratulationsScreen.SetActive (true);

				wonBonusAmountText.text = "$" + dailyBonusRewards [a];
				// The congratulations overlay clears itself after 4 seconds.
				Invoke ("ResetCongratulationsScreen", 4f);

			}else if( a < bonusNum)
			{
				selectedImages[a].transform.GetChild (0).gameObject.SetActive (false);
				selectedImages[a].transform.GetChild (1).GetComponent<Image> ().color = disabledColor;
			}else if( a > bonusNum)
			{
				selectedImages[a].transform.GetChild (0).gameObject.SetActive (false);
				selectedImages[a].transform.GetChild (1).GetComponent<Image> ().color = normalColor;
			}


		}//For..

	}//SelectBonusNumber...

	void ResetCongratulationsScreen(){

		congratulationsScreen.SetActive (false);
		wonBonusAmountText.text = string.Empty;

	}//ResetCongratulationsScreen...

	/// <summary>
	/// Draws the same tile layout as SelectDailyBonusNumber for the already claimed day,
	/// lastDailyBonusNumber - 1, but without sound or overlay.
	/// </summary>
	void ShowCollectedDailyBonus(){
		for (int a = 0; a < selectedImages.Count; a++) {

			if (Preferences.lastDailyBonusNumber - 1 == a) {
              
				selectedImages [a].transform.GetChild (0).gameObject.SetActive (true);
				selectedImages [a].transform.GetChild (1).GetComponent<Image> ().color = normalColor;
			} else if (a < Preferences.lastDailyBonusNumber - 1) {

				selectedImages [a].transform.GetChild (0).gameObject.SetActive (false);
				selectedImages [a].transform.GetChild (1).GetComponent<Image> ().color = disabledColor;
			} else if (a > Preferences.lastDailyBonusNumber - 1) {
				selectedImages [a].transform.GetChild (0).gameObject.SetActive (false);
				selectedImages [a].transform.GetChild (1).GetComponent<Image> ().color = normalColor;
			}


		}//For..
	}//ShowCollectedDailyBonus...

	public void CollectDailyBonus(){

// Pays only while no countdown runs, so once per claimed day; a later press just closes the panel.
// Needs lastDailyBonusNumber from 1 to 6. Example: after the first launch it is 1, giving 1999
// credits and 2 spins.
if(!isTimerRunning){
		SoundManager.instance.PlayThisSound ("CreditsUpdate");
		Preferences.Credits += dailyBonusRewards [Preferences.lastDailyBonusNumber - 1];
		BESetting.Gold.ChangeTo(Preferences.Credits);
        Preferences.spinWheel += dailyBonusSpinWheelReward [Preferences.lastDailyBonusNumber - 1];
		MenuManager.instance.UpdateUI ();

		ResetTimer ();
}

		SoundManager.instance.PlayThisSound ("ButtonClick");
		DailyBonusPanel.SetActive (false);

        AdsManager.instance.ShowBottomBanner();
	}

	void ResetTimer(){

		isTimerRunning = true;


		// Dates are written with DateTime.ToString and read back with Convert.ToDateTime, both in
		// the current culture. Example: last bonus at 10:00 and now 16:00 the same day leaves
		// 64800 seconds.
		System.DateTime lastDate = System.Convert.ToDateTime (Preferences.lastDailyBonusDate);

		System.DateTime addedHours = lastDate.AddHours (24);

		remainingTime = (addedHours - System.DateTime.Now).TotalSeconds;
	}

	void CheckDailyBonusTrigger(){

		// First launch: tile 0 is shown before the counter is set to 1, so the following collect
		// pays index 0.
		if (Preferences.firstTimeStarted == 0) {

			Preferences.firstTimeStarted = 1;

			Preferences.firstTimeLoginDate = System.DateTime.Now.ToString ();

			ShowDailyBonusPanel ();
			SelectDailyBonusNumber (0);

			Preferences.lastDailyBonusDate = System.DateTime.Now.ToString ();
			Preferences.lastDailyBonusNumber = 1;
			

		} else {

			System.DateTime currentDateTime = System.DateTime.Now;
			System.DateTime previousDateTime = System.Convert.ToDateTime (Preferences.firstTimeLoginDate);
			System.TimeSpan diff = currentDateTime - previousDateTime;



			// Under 24 hours since the last bonus sets check to false and shows the claimed
			// layout, which leads to ResetTimer below.
			bool check = true;
			if(!Preferences.lastDailyBonusDate.Equals(string.Empty)){
				System.DateTime lastLoginTime = System.Convert.ToDateTime (Preferences.lastDailyBonusDate);
				if ((System.DateTime.Now - lastLoginTime).TotalHours >= 24) {
					check = true;
				}else{
					ShowCollectedDailyBonus();
					check =false;
				}
			}


			if (diff.Days > 0 && check) {

					// A match needs tempCount equal to the saved counter and at least tempCount
					// whole days since first login. Example: counter 2 with first login 3 days ago
					// highlights tile 2, raises the counter to 3, stamps the date and returns.
					// Counters of 6 or more never match.
					for(int tempCount = 1 ; tempCount < 6 ; tempCount++)
					{
						Debug.LogError(" tempCount " + tempCount + " lastBonus "+ Preferences.lastDailyBonusNumber);
					if (Preferences.lastDailyBonusNumber ==tempCount && (diff.Days + 1 >= (tempCount + 1)) ) {
						ShowDailyBonusPanel ();
						SelectDailyBonusNumber (Preferences.lastDailyBonusNumber);
						Preferences.lastDailyBonusNumber++;
					Debug.LogError("Daily bonus number " + Preferences.lastDailyBonusNumber);
						Preferences.lastDailyBonusDate = System.DateTime.Now.ToString ();
						return;
					}
				}




			} else {
				// Reached on the first day after first login, or while the 24-hour wait is still
				// open.
				ResetTimer ();
			}

		}

	}//CheckForLoginTrigger...

	public void DoubleDailyBonusButton(){

	}//DoubleDailyBonusButton...

	public void ShowDailyBonusPanel(){

		DailyBonusPanel.SetActive (true);

	}//ShowDailyBonusPanel...


}
