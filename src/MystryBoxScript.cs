/*
 * Runs a mystery-box reward screen whose single instance survives scene loads and whose
 * `thereIsConnection` flag, set by a request in Awake, gates opening the panel and the boxes.
 * Pressing a box records its index and asks `HeyzapAdsManager` for a rewarded ad tagged
 * "MystryBox". When the ad-finished event returns that tag, the saved box count
 * `Preferences.lastMysteryBoxOpened` rises by one and `collectingReward` pays that box's price
 * through `Preferences.Credits`, `BE.BESetting.Gold` and `MenuManager.UpdateUI`.
 * `CheckMysteryBoxData` then redraws the boxes and progress bar, and when the count reaches 3 it
 * pays a random bonus and resets the count to 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using SimpleJSON;

public class MystryBoxScript : MonoBehaviour 
{
	public static MystryBoxScript instance;
	public GameObject mysterBoxPanel,OutOfCoinsPanel;
	public Transform boxParent,openButtonParent;

	public Sprite normalSprite,openedSprite;
	public GameObject wonPanel;
	public Text wonAmountText;

	public GameObject mysteryAnimationObject,mysteryBoxImage;

	public Image progressBar;
	public Text progressText;

	/// <summary>
	/// Indexed by box number and paid as that box's reward; a box index outside 0 to 2 throws when
	/// the ad is requested or the reward is paid.
	/// </summary>
	int[] priceList = new int[3]{100,300,777}; 
	/// <summary>
	/// One of these four amounts is drawn at random as the bonus for reaching three opened boxes.
	/// </summary>
	int[] mysteryPrices = new int[4]{1000,2500,3000,4000};

	/// <summary>
	/// Set before the ad is shown and read in `OpenBoxCallBack`, because the ad event passes only
	/// the reward name, not the box.
	/// </summary>
	int selectedBoxNum;
	bool isPayingMysteryBonus;
	public Color normalColor,openedColor;


	string url = "http://www.google.com";
	public bool thereIsConnection;

	void CheckConnection()
	{
		StartCoroutine (checkingConnection ());
	}//void CheckConnection()...

	/// <summary>
	/// The flag is cleared first, so while the request is pending every feature gated on it acts as
	/// offline; it turns true only when `JSON.Parse` gives a non-null result for the response text.
	/// </summary>
	IEnumerator checkingConnection ()
	{
		thereIsConnection = false;

		yield return null;

		WWW www = new WWW (url);
		yield return www;

		var response = JSON.Parse (www.text);

		if (response == null)
			thereIsConnection = false;
		else
			thereIsConnection = true;
	}//IEnumerator checkingConnection ()...

	/// <summary>
	/// The first instance is kept across scenes and subscribes to the ad event; any later copy is
	/// destroyed without subscribing, so its `OnDisable` removal matches no handler and leaves the
	/// first instance's subscription in place.
	/// </summary>
	void Awake()
	{
		if (instance == null) 
		{
			instance = this;
			DontDestroyOnLoad (gameObject);

			SetupUI ();

			HeyzapAdsManager.OnRewardedAdFinished += OpenBoxCallBack;

			CheckConnection ();

		}//if (instance == null) ...
		else
		{
			Destroy (gameObject);
		}//else...
	}//void Awake()...

	void OnDisable()
	{
		HeyzapAdsManager.OnRewardedAdFinished -= OpenBoxCallBack;
	}//void OnDisable()...

	List<GameObject> boxesList = new List<GameObject> ();
	List<GameObject> openButtonList = new List<GameObject> ();

	/// <summary>
	/// The two lists are index-matched: box i pairs with open button i, so `openButtonParent` needs
	/// at least as many children as `boxParent`.
	/// </summary>
	void SetupUI()
	{
		boxesList.Clear ();
		openButtonList.Clear ();

		for (int i = 0; i < boxParent.childCount; i++) 
		{
			// reserve the game object
			boxesList.Add (boxParent.GetChild (i).gameObject);

			// reserve the button open game object
			openButtonList.Add (openButtonParent.GetChild (i).gameObject);
		}//for (int i = 0; i < boxParent.childCount; i++)...
	}//void SetupUI()...

	void ChangeButtonStatus(bool status)
	{
		foreach (GameObject GO in openButtonList) 
		{
			GO.GetComponent<Button> ().interactable = status;
		}//foreach (GameObject GO in openButtonList)...
	}//void ChangeButtonStatus()...

	public void PlayThisSound(string soundName)
	{
		SoundManager.instance.PlayThisSound (soundName);
	}//void PlayThisSound(...

	/// <summary>
	/// Re-enables the open buttons and redraws box state each time the panel opens, so buttons left
	/// disabled by an earlier ad request become usable again.
	/// </summary>
	public void OpenMysteryBoxPanel()
	{
        if ( thereIsConnection )
		{
			ChangeButtonStatus(true);

			transform.GetChild (0).gameObject.SetActive (true);

			mysterBoxPanel.SetActive (true);
			OutOfCoinsPanel.SetActive (false);

			CheckMysteryBoxData ();
		}//if ( thereIsConnection )...
		else
		{
			LoadingScript.instance.OpenNoInternetScreen ();

			mysterBoxPanel.SetActive (false);
			OutOfCoinsPanel.SetActive (false);
			transform.GetChild (0).gameObject.SetActive (false);	//needed to close the black panel
		}//else...
	}//void OpenMysteryBoxPanel()...

	public void OpenOutOfCoinsPanel()
	{
		transform.GetChild (0).gameObject.SetActive (true);

		OutOfCoinsPanel.SetActive (true);
		mysterBoxPanel.SetActive (false);
	}//public void OpenOutOfCoinsPanel()...

	public void OpenShopPanel()
	{
		ShopManager.instance.OpenShopPanel ();

		CloseButtonPress ();
	}//public void OpenShopPanel()...

	public void CloseButtonPress()
	{
		SoundManager.instance.PlayThisSound ("ButtonClick");

        mysteryAnimationObject.SetActive (false);

		mysterBoxPanel.SetActive (false);
		OutOfCoinsPanel.SetActive (false);
		transform.GetChild (0).gameObject.SetActive (false);
	}//void CloseButtonPress...()




	/// <summary>
	/// The buttons are disabled while the ad loads and turned back on after 2 seconds whatever the
	/// ad does, so a failed ad cannot leave them locked.
	/// </summary>
	public void OpenBoxButtonPress(int boxNum)
	{
		SoundManager.instance.PlayThisSound ("ButtonClick");
		selectedBoxNum = boxNum;

		if ( thereIsConnection )
		{
			ChangeButtonStatus (false);

			LoadingScript.instance.OpenLoadingScreen();

			StartCoroutine (
				Helper.InvokeInSeconds (2,
					() => 
					{
						ChangeButtonStatus (true);
					})
			);

			HeyzapAdsManager.instance.ShowRewardedAd (priceList[boxNum], "MystryBox");
		}//if ( thereIsConnection )...
		else
		{
			LoadingScript.instance.OpenNoInternetScreen ();
		}//else...

	}//public void OpenBoxButtonPress(int boxNum)...

	/// <summary>
	/// Every rewarded ad completion arrives here, so only the "MystryBox" tag is handled. The count
	/// is raised before the reward coroutine runs, so its closing `CheckMysteryBoxData` already
	/// sees the new count.
	/// </summary>
	void OpenBoxCallBack(string rewardName)
	{
		if (rewardName.Equals ("MystryBox")) 
		{
			ChangeButtonStatus (true);

			Preferences.lastMysteryBoxOpened = Preferences.lastMysteryBoxOpened + 1;

			CollectReward(selectedBoxNum);
           
            // Close the loadingPanel as it error controller
            LoadingScript.instance.LoadingPanel.SetActive(false);
        }//if (rewardName.Equals ("MystryBox"))...
    }//void OpenBoxCallBack(string rewardName)...

	void CollectReward(int itemNum)
	{
		StartCoroutine (collectingReward (itemNum));
	}//void CollectReward(..)...

	/// <summary>
	/// Timeline: the open button hides at once, the price is paid and shown 1.2 s later, and the
	/// won panel closes and the boxes are redrawn 4.2 s after that, about 5.4 s in all.
	/// </summary>
	IEnumerator collectingReward(int itemNum)
	{
		openButtonList [itemNum].gameObject.SetActive (false);

		yield return new WaitForSeconds (1.2f);

		Preferences.Credits += priceList [itemNum];
		SoundManager.instance.PlayThisSound ("CreditsUpdate");

		wonPanel.SetActive(true);
		wonAmountText.text = "$" + priceList[itemNum].ToString();

		BE.BESetting.Gold.ChangeTo(Preferences.Credits);
		MenuManager.instance.UpdateUI ();

		boxesList [itemNum].transform.GetChild (0).gameObject.SetActive (false);
		boxesList [itemNum].transform.GetChild (1).gameObject.SetActive (true);

		boxesList [itemNum].GetComponent<Image> ().sprite = openedSprite;

		yield return new WaitForSeconds (4.2f);

		wonPanel.SetActive (false);
		wonAmountText.text = priceList [itemNum].ToString ();

		CheckMysteryBoxData ();
	}//IEnumerator collectingReward(int itemNum)...

	void OpenMysteryBoxReward()
	{
		// A bonus already on its way is not started again before it resets the count.
		if (!isPayingMysteryBonus)
			StartCoroutine (OpeningMysteryBoxReward ());
	}//void OpenMysteryBoxReward()...

	/// <summary>
	/// The flag is raised at the start and cleared only after the count is reset to 0, so a second
	/// `CheckMysteryBoxData` at count 3 during the 2.3 s before payout starts no second bonus.
	/// </summary>
	IEnumerator OpeningMysteryBoxReward()
	{
		isPayingMysteryBonus = true;
		mysteryAnimationObject.SetActive (true);
		mysteryBoxImage.SetActive (false);	//used to stop the animation clip playing in del of the image

		mysteryAnimationObject.transform.GetChild (0).gameObject.SetActive (true);
		mysteryAnimationObject.transform.GetChild (1).gameObject.SetActive (false);

		yield return new WaitForSeconds (1.5f);

		mysteryAnimationObject.transform.GetChild (0).gameObject.SetActive (true);
		mysteryAnimationObject.transform.GetChild (1).gameObject.SetActive (false);

		yield return new WaitForSeconds (0.5f);

		// `Random.Range` with integers excludes its upper bound, so the index is 0 to 3 and each
		// of the four prizes can be drawn.
		int mysteryPrize = mysteryPrices [UnityEngine.Random.Range (0, mysteryPrices.Length)];

		mysteryAnimationObject.transform.GetChild (1).GetChild (0).GetChild (1).GetComponent<Text>().text = mysteryPrize.ToString();
		mysteryAnimationObject.transform.GetChild (1).gameObject.SetActive (true);
		mysteryAnimationObject.transform.GetChild (0).gameObject.SetActive (false);

		mysteryAnimationObject.transform.GetChild (1).GetComponent<Image> ().sprite = normalSprite;

		wonPanel.SetActive(true);
		wonAmountText.text = "$" + mysteryPrize.ToString();

		SoundManager.instance.PlayThisSound ("CreditsUpdate");

		yield return new WaitForSeconds (0.3f);

		mysteryAnimationObject.transform.GetChild (1).GetComponent<Image> ().sprite = openedSprite;
		mysteryAnimationObject.transform.GetChild (1).GetChild (0).GetChild (1).GetComponent<Text>().text = mysteryPrize.ToString();

		Preferences.Credits += mysteryPrize;

		BE.BESetting.Gold.ChangeTo (Preferences.Credits);
		MenuManager.instance.UpdateUI ();

		Preferences.lastMysteryBoxOpened = 0;
		isPayingMysteryBonus = false;

		yield return new WaitForSeconds (4.2f);

		wonPanel.SetActive(false);
		wonAmountText.text = "$" + mysteryPrize.ToString();
	}//IEnumerator OpeningMysteryBoxReward()...

	public void CloseMysterBoxPanel()
	{
		SoundManager.instance.PlayThisSound ("ButtonClick");
		mysterBoxPanel.SetActive (false);

		mysteryAnimationObject.SetActive (false);
		mysteryBoxImage.SetActive (true);
	}//public void CloseMysterBoxPanel()...

	void UpdateProgressBar()
	{
		StartCoroutine (UpdateProgressBar (Helper.GetFillAmmountValue (3f , Preferences.lastMysteryBoxOpened)));	
	}//void UpdateProgressBar()...

	/// <summary>
	/// The fill rises by half of the frame time each frame, so going from 0 to 0.5 takes about one
	/// second. When the target is below the current fill, as after the count resets to 0, the loop
	/// is skipped and the bar jumps straight to the target.
	/// </summary>
	IEnumerator UpdateProgressBar(float targetFillAmount)
	{
		float currentFillAmount  = progressBar.fillAmount;

		float tempTimer = 0;

		while (currentFillAmount < targetFillAmount)
		{
			tempTimer = Time.deltaTime/2;

			currentFillAmount += tempTimer;

			progressBar.fillAmount = currentFillAmount;

			yield return null;
		}//while (currentFillAmount < targetFillAmount)...

		progressBar.fillAmount = targetFillAmount;

		// Shows the saved count over three, for example "2/3", once the bar has reached its
		// target.
		progressText.text = Preferences.lastMysteryBoxOpened.ToString () + "/3";

		yield return null;
	}//IEnumerator UpdateProgressBar(float targetFillAmount)...


	/// <summary>
	/// Forces sequential opening. With a count of 1 and three boxes, box 0 shows as taken, box 1
	/// gets the normal colour and its open button, and box 2 stays "remaining" in `openedColor`
	/// with no button. Boxes are found by the child names "taken" and "remaining", so those
	/// children must exist under every box.
	/// </summary>
	void CheckMysteryBoxData()
	{
		mysteryBoxImage.GetComponent<Animation> ().Play ();

		UpdateProgressBar ();

		// At 3, the bonus is started, once until it resets the count, and every box is shown as
		// taken.
		if( Preferences.lastMysteryBoxOpened == 3)
		{
			OpenMysteryBoxReward ();

			for (int i = 0; i < boxesList.Count; i++) 
			{
				boxesList[i].transform.FindChild("taken").gameObject.SetActive(true);
				boxesList[i].transform.FindChild("remaining").gameObject.SetActive(false);
				boxesList[i].GetComponent<Image>().color = openedColor;

				openButtonList[i].SetActive(false);

				boxesList[i].GetComponent<Image> ().sprite = openedSprite;
			}//for (int i = 0; i < boxesList.Count; i++) ...
		}//if( Preferences.lastMysteryBoxOpened == 3)...
		else
		{
			for (int i = 0; i < boxesList.Count; i++) 
			{
				if(i < Preferences.lastMysteryBoxOpened)
				{
					boxesList[i].transform.FindChild("taken").gameObject.SetActive(true);
					boxesList[i].transform.FindChild("remaining").gameObject.SetActive(false);
					boxesList[i].GetComponent<Image>().color = openedColor;

					openButtonList[i].SetActive(false);

					boxesList[i].GetComponent<Image> ().sprite = openedSprite;
				}//if(i < Preferences.lastMysteryBoxOpened)...
				else if (i == Preferences.lastMysteryBoxOpened)
				{
					boxesList[i].transform.FindChild("remaining").gameObject.SetActive(true);
					boxesList[i].transform.FindChild("taken").gameObject.SetActive(false);
					boxesList[i].GetComponent<Image>().color = normalColor;

					openButtonList[i].SetActive(true);

					boxesList[i].GetComponent<Image> ().sprite = normalSprite;
				}//else if (i == Preferences.lastMysteryBoxOpened)...
				else if (i > Preferences.lastMysteryBoxOpened)
				{
					boxesList[i].transform.FindChild("remaining").gameObject.SetActive(true);
					boxesList[i].transform.FindChild("taken").gameObject.SetActive(false);
					boxesList[i].GetComponent<Image>().color = openedColor;

					openButtonList[i].SetActive(false);

					boxesList[i].GetComponent<Image> ().sprite = normalSprite;
				}//else if (i > Preferences.lastMysteryBoxOpened)...
			}//for (int i = 0; i < boxesList.Count; i++) ...
		}//else...

	}//void CheckMysteryBoxData()...

}//public class MystryBoxScript : MonoBehaviour...
