using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Main menu controller: settings toggles, promo codes, exit confirmation with ads, and the level
/// list. Other scripts reach it through the static instance.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public static MenuManager instance;



	public List<Button> listOfLevels;
	public Text spinRemainingText;

	public Image playerXPFillImage;
	public Text playerXPValueText;
	public Text playerLevelValueText;

	public Text creditsText;
	public Text offerTimerText;
	public Text dailyBonusTimerText;
	public Text wheelCounterText;

	[Space (20)]
	public GameObject SettingsPanel;
	public GameObject ExitPanel;
    public GameObject spinWheelPanel;

	public Image layer2Image;
	public Transform particle;

	public RectTransform soundToggle, musicToggle, pushToggle;
	public Button soundButton, musicButton, pushButton;
	public List<PanelPositions> panelScales = new List<PanelPositions>();

	public InputField _promoInputValue;
	public Text _promoPanelWarningText;
	public List<PromoData> _promoData = new List<PromoData>();
	public GameObject promoWinParticle,promoBox;
	bool wantsToExit;


    void Awake()
    {
        // Set before anything else so scripts started later can call MenuManager.instance; a
        // second MenuManager would overwrite it.
        instance = this;
        CheckSoundAndMusic();
        CheckPushNotificationStatus();
        UpdatePromoCodes();
        // Runs in Awake so panels are scaled before the first frame is drawn.
        AdjustPanelSizes();
    }//void Awake()...

    void Start()
    {
    	UpdateUI();

    	// Only continues a game timer already started by AdsManager; StartTimerForSlotGame starts
    	// it when a slot scene is opened.
    	if (AdsManager.instance.isGameTimerStarted)
    	{
    		AdsManager.instance.CheckForGameTimer();
    	}//if (AdsManager.instance.isGameTimerStarted)...

    	LoadingScript.instance.LoadingPanel.SetActive(false);

    }//void Start()...

    /// <summary>
    /// Returns 0 for aspect 1.7 and above (16:9 is about 1.78), 1 for 1.5 to 1.7, and 2 for
    /// anything narrower.
    /// </summary>
    int GetAspectRatio()
	{
		// 16:9		>=1.7
		// 4:3		>=1.5
		// else		Aniversary phone's ratio

		if (Camera.main.aspect >= 1.7f)
		{
			return 0;
		}//if (Camera.main.aspect >= 1.7f)...
		else if (Camera.main.aspect >= 1.5f)
		{
			return 1;
		}//else if (main.aspect >= 1.5f)...
		else
		{
			return 2;
		}//else...

	}//int GetAspectRatio()...

	public void AdjustPanelSizes()
	{
		// Only category 0 (16:9) uses the 16:9 scales; narrower screens, 4:3 among them, get the
		// 4:3 scales.
		if(GetAspectRatio() != 0)
		{
			for (int i = 0; i < panelScales.Count; i++) 
			{
				panelScales [i].panelTransform.localScale = panelScales [i].ratio4_3;
			}//for (int i = 0; i < panelScales.Count; i++) ...
		}//if(GetAspectRatio() != 0)...
		else
		{
			for (int i = 0; i < panelScales.Count; i++) 
			{
				panelScales [i].panelTransform.localScale = panelScales [i].ratio16_9;
			}//for (int i = 0; i < panelScales.Count; i++) 
		}//else...

	}//public void AdjustPanelSizes...


	public void RateUsButtonPress()
	{
		RateAndReviewPanel.instance.RateButtonPressed ();
	}//public void RateUsButtonPress()...
    public void CheckUnlockedLevels()
	{
		// Preferences.unlockedTheme is used as a count, so it must not exceed listOfLevels.Count
		// or the index goes out of range. Levels past that count are left as they are, never
		// locked again here.
		for (int i = 0; i < Preferences.unlockedTheme; i++) 
		{
			listOfLevels[i].GetComponent<Button> ().interactable = true;

			// to switch off the lock image
			if (listOfLevels[i].transform.childCount>0)
			{
				// Child 0 of each level button is taken to be its lock image.
				listOfLevels [i].transform.GetChild (0).gameObject.SetActive (false);
			}//if (listOfLevels[i].transform.childCount>0)...
		}//for (int i = 0; i < Preferences.unlockedTheme; i++) ...
	}//public void CheckUnlockedLevels()...

	public void UpdateUI()
	{
		UpdateWheelCounter ();
		UpdateDailyBonusTimer ();
		UpdateOfferTimer ();
		UpdateCredits ();
	    CheckUnlockedLevels();
	}//public void UpdateUI()...

	void UpdateWheelCounter()
	{
		if (Preferences.spinWheel > 0 )
		{
			spinRemainingText.text = "x" + Preferences.spinWheel.ToString ();
		}//if ( Preferences.spinWheel > 0 )...
		else
		{
			spinRemainingText.text = string.Empty;
		}//else...
	}//void UpdateWheelCounter()...

	void UpdateDailyBonusTimer()
	{
	}//void UpdateDailyBonusTimer()...

	void UpdateOfferTimer()
	{
	}//void UpdateOfferTimer()...

	public void UpdateCredits()
	{
        // Binds the credits label to the gold value, then saves the settings on every UI refresh.
        BE.BESetting.Gold.AddUIText(creditsText);
		BE.BESetting.Save ();
	}//public void UpdateCredits()...

	float GetFillAmmountValue(int MaxValue,int currentValue)
	{
		if (MaxValue > 0)
		{
			// A float division, so a MaxValue of 25 gives a tempRatio of 2.5.
			float tempRatio = MaxValue/10f;

			return (currentValue*MaxValue)/(10 * MaxValue * tempRatio);
		}//if (MaxValue > 0)...
		else
		{
			return 0;
		}//else...

	}//float GetFillAmmountValue(int MaxValue,int currentValue)...

	void Update()
	{
	  // Checking for back button on mobile
		if (Input.GetKeyDown (KeyCode.Escape) && !ExitPanel.activeInHierarchy) 
		{
			// Back is ignored while the spin wheel, mystery box or special offer screen is
			// showing, so those screens are not covered by the exit panel.
			if (spinWheelPanel.activeInHierarchy || MystryBoxScript.instance.mysterBoxPanel.activeInHierarchy || SpecialOfferScript.instance.SpecialOfferScreen.activeInHierarchy)
			{
				return;
			}//if (spinWheelPanel.activeInHierarchy || MystryBoxScript.instance.mysterBoxPanel.activeInHierarchy || SpecialOfferScript.instance.SpecialOfferScreen.activeInHierarchy)...

			OpenExitPanel ();
		}//if (Input.GetKeyDown (KeyCode.Escape))...
	}//void Update()...

	public void PlayThisSound(string tempSoundName)
	{
		SoundManager.instance.PlayThisSound (tempSoundName);
	}//public void PlayThisSound(tempSoundName)...

	//-----------------------------------  Panel Settings -----------------------------------------------

	public void OpenExitPanel()
	{
		// The square banner is loaded before the panel opens and the bottom banner is hidden, so
		// the two banners never show at once.
		AdsManager.instance.LoadSquareBanner ();

		AdsManager.instance.HideBottomBanner ();

		ExitPanel.SetActive (true);
	}//public void OpenExitPanel()...

	public void ExitPanelNoButtonPress()
	{
		SoundManager.instance.PlayThisSound ("ButtonClick");
		
		ExitPanel.SetActive(false);

		AdsManager.instance.HideSquareBanner ();

		// Runs after the square banner is hidden and before the bottom banner is shown again; that
		// order restores the normal banner state.
		AdsManager.instance.CheckForExitBannerLoadedCallback ();

		AdsManager.instance.ShowBottomBanner ();
	}//public void NoButtonPress()...
	public void OpenThisScene(string sceneName)
	{
		SoundManager.instance.PlayThisSound ("ButtonClick");

		// The ad timer starts before the scene loads, so it is already counting when the slot game
		// begins.
		AdsManager.instance.StartTimerForSlotGame ();
		
		Application.LoadLevel (sceneName);
	}//public void OpenThisScene(string sceneName)...

	//------------------------------- Functions called when called by OnEvent trigger of scroll rect ----------------------

	public void OnScrollingMenuItems(Vector2 contentPos)
	{
		// The background layer moves 450 units per unit of scroll position. The negative sign
		// moves it against the scroll direction, giving a parallax effect.
		layer2Image.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (
			-(contentPos.x * 450),  
			layer2Image.GetComponent<RectTransform> ().anchoredPosition.y		// yValue is same
			);

		// The particle moves 10 world units per unit of scroll, with y fixed at 0 and z fixed at
		// 90.
		particle.position = new Vector3 (
			-(contentPos.x * 10),  
			0,			// yValue is same
			90		// zValue is same
		);
	}//public void OnScrollingMenuItems(Vector2 contentPos)...
    
	//---------------------------------------- Push Notification Setting Manager Code ------------------------------
	void CheckPushNotificationStatus()
	{
		// A status of 0 means off, so the toggle is shown on the left; any other value shows it on
		// the right.
		if ( Preferences.pushStatus == 0 )
		{
			StartCoroutine (moveToggleThisSide(false,pushToggle,pushButton));
		}//if ( Preferences.pushStatus == 0 )...
		else
		{
			StartCoroutine (moveToggleThisSide(true,pushToggle,pushButton));
		}//else...
	}//void CheckPushNotificationStatus()...

	public void PushOnOffButton()
	{
		SoundManager.instance.PlayThisSound ("ButtonClick");

		if ( Preferences.pushStatus == 0 )
		{
			// The button stays disabled until moveToggleThisSide re-enables it, so a double tap
			// cannot start two slide coroutines at once.
			pushButton.interactable = false;
			StartCoroutine (moveToggleThisSide(true,pushToggle,pushButton));
			Preferences.pushStatus = 1;
		}//if ( Preferences.pushStatus == 0 )...
		else
		{
		    pushButton.interactable = false;
			StartCoroutine (moveToggleThisSide(false,pushToggle,pushButton));
			Preferences.pushStatus = 0;
		}//else...
	}//public void PushOnOffButton()...

	//------------------------------------- Sound and Music Setting Manager  Code ----------------------------------
	void CheckSoundAndMusic()
	{
		if ( Preferences.soundStatus == 0 )
		{
			StartCoroutine (moveToggleThisSide(false,soundToggle,soundButton));
		}//if ( Preferences.soundStatus == 0 )...
		else 
		{
			StartCoroutine (moveToggleThisSide(true,soundToggle,soundButton));
		}//else...

		if ( Preferences.musicStatus == 0 )
		{
			StartCoroutine (moveToggleThisSide(false,musicToggle,musicButton));
		}//if ( Preferences.musicStatus == 0 )...
		else
		{
			StartCoroutine (moveToggleThisSide(true,musicToggle,musicButton));
		}//else...
	}//void CheckSoundAndMusic()...

	public void SoundOnOffButton()
	{
		SoundManager.instance.PlayThisSound ("ButtonClick");

		if ( Preferences.soundStatus == 0 )
		{
			soundButton.interactable = false;
			StartCoroutine (moveToggleThisSide(true,soundToggle,soundButton));
			Preferences.soundStatus = 1;
			Debug.LogError(" 0 hai sound"+Preferences.soundStatus);
		}//if ( Preferences.soundStatus == 0 )...
		else
		{
			soundButton.interactable = false;
			StartCoroutine (moveToggleThisSide(false,soundToggle,soundButton));
			Preferences.soundStatus = 0;
			Debug.LogError(" 1 hai sound");
		}//else...
	}//public void SoundOnOffButton()...

	public void MusicOnOffButton()
	{
		SoundManager.instance.PlayThisSound ("ButtonClick");

		if ( Preferences.musicStatus == 0 )
		{
			musicButton.interactable = false;
			StartCoroutine (moveToggleThisSide(true,musicToggle,musicButton));
			Preferences.musicStatus = 1;
		}//if ( Preferences.musicStatus == 0 )...
		else
		{
			musicButton.interactable = false;
			StartCoroutine (moveToggleThisSide(false,musicToggle,musicButton));
			Preferences.musicStatus = 0;
		}//else...

	}//public void MusicOnOffButton()...

	/// <summary>
	/// Slides the toggle knob to 36.8 (on) or -37.5 (off) over about 0.3 seconds, then re-enables
	/// the button. MoveTowards allows 30 units per frame, so the roughly 74-unit move takes about
	/// three frames, and the rest of the time the knob just waits there.
	/// </summary>
	IEnumerator moveToggleThisSide(bool toRightSide,RectTransform tempRect,Button tempButton)
	{
		float timer = 0;
		float targetPos = 0;

		if ( toRightSide )
		{
			targetPos = 36.8f;
		}//if ( toRightSide )...
		else
		{
			targetPos = -37.5f;
		}//else...

		while (timer < 0.3f) 
		{
			timer += Time.deltaTime;

			tempRect.anchoredPosition = Vector2.MoveTowards (tempRect.anchoredPosition, new Vector2 (targetPos, tempRect.anchoredPosition.y), 30);

			yield return null;
		}//while (timer < 0.3f)...

		tempButton.interactable = true;
		// Puts the knob exactly on the target in case the frames ran out before it got there.
		tempRect.anchoredPosition = new Vector2 (targetPos, tempRect.anchoredPosition.y);
		yield return null;
	}//IEnumerator moveToggleThisSide(bool toRightSide,RectTransform tempRect,Button tempButton)...

	//---------------------------------------------------------------------------------
	// Promo Code Box Controller code

	void UpdatePromoCodes()
	{
		//set the default to 0 as for fresh start , after some time
        if (Preferences.firstTimePromo == 0)
        {
            // On the first run every promo code's PlayerPrefs key is reset to 0 (unused). After
            // that, each code's key holds 1 once it has been redeemed.
            Preferences.firstTimePromo = 1;

            for (int i = 0; i < _promoData.Count; i++)
            {
                PlayerPrefs.SetInt(_promoData[i].promoCode, 0);
                _promoData[i].isUsed = false;
            }//for (int i = 0; i < _promoData.Count; i++)...
        }//if (Preferences.firstTimePromo == 0)...
		else
		{
            // check which promo code are already used
			for (int i = 0; i < _promoData.Count; i++)
			{
				// The promo code string itself is the PlayerPrefs key. GetInt returns 0 when the
				// key is missing, so a code added later counts as unused.
				int isUsedCode = PlayerPrefs.GetInt (_promoData[i].promoCode);

				if (isUsedCode == 1)
				{
					_promoData [i].isUsed = true;
				}//if (isUsedCode == 1)...
			}//for (int i = 0; i < _promoData.Count; i++)...
		}//else...
	}//private void UpdatePromoCodes()...
    public void PromoSubmitButtonPress()
    {
        SoundManager.instance.PlayThisSound ("ButtonClick");

        // The text must match a code exactly, including case and spaces.
        if (!_promoInputValue.text.Equals(string.Empty))
        {       
        	for (int i = 0; i < _promoData.Count; i++)
            {
                if (_promoInputValue.text.Equals(_promoData[i].promoCode) && !_promoData[i].isUsed)
                {
                	SoundManager.instance.PlayThisSound ("CreditsUpdate");

                    // Credits are added before the code is marked used, and the saved flag is set
                    // at once, so a restart cannot reuse the code.
                    Preferences.Credits+= _promoData[i].promoValue;

                    BE.BESetting.Gold.ChangeTo(Preferences.Credits);

                    UpdateUI();

                    _promoData[i].isUsed = true;

                    PlayerPrefs.SetInt(_promoData[i].promoCode, 1);

                    _promoPanelWarningText.text = Helper.FormatCurrency(_promoData[i].promoValue) + " Coins Added!";

                    StartCoroutine(Helper.InvokeInSeconds(2,
                    () => {
                        _promoPanelWarningText.text = string.Empty;
                    }));


                    promoWinParticle.SetActive(true);
                    StartCoroutine(Helper.InvokeInSeconds(4,
                   () => {
                       promoWinParticle.SetActive(false);
                   }));


                    // The box closes after 3 seconds, but the particle stays on until 4 seconds.
                    Invoke("ClosePromoBox", 3);


                    return;
                }//if (_promoInputValue.text.Equals(_promoData[i].promoCode) && )..
                else
                {
                    // "Invalid Entry" is shown only when the last entry is reached with no match.
                    // A used code is reported the same way as an unknown one, and an empty
                    // _promoData list gives no message at all.
                    if (i == _promoData.Count-1)
                    {
                        _promoPanelWarningText.text = "Invalid Entry";
                        StartCoroutine(Helper.InvokeInSeconds(2,
                          () =>
                          {
                              _promoPanelWarningText.text = string.Empty;
                          }));
                        ClearInputField();
                        
                    }//if (i == _promoData.Count-1)...
                }//else...
            }//for (int i = 0; i < _promoData.Count; i++) ...
        }//if(!_promoInputValue.text.Equals(string.Empty))...
        else //if promo code is not typed
        {
            _promoPanelWarningText.text = "Invalid Entry";
            StartCoroutine(Helper.InvokeInSeconds(2,
            () => {
                _promoPanelWarningText.text = string.Empty;
            }));
            ClearInputField();
        }//else...

    }//public void PromoSubmitButtonPress()...

    public void ClosePromoBox()
	{
		SoundManager.instance.PlayThisSound ("ButtonClick");
		// Sets the warning to "Invalid Entry" even after a successful redeem, so that text is what
		// appears the next time the box opens.
		_promoPanelWarningText.text = "Invalid Entry";
		ClearInputField ();
		promoBox.SetActive (false);
	}//public void ClosePromoBox()...

    private void ClearInputField()
    {
        _promoInputValue.text = string.Empty;
        // Puts the focus back in the field so the player can type again straight away.
        _promoInputValue.ActivateInputField();
    }//private void ClearInputField()...


    

	// used to open settings panel
	public void OnMenuButtonClick()
	{
		SoundManager.instance.PlayThisSound ("ButtonClick");
		SettingsPanel.SetActive (true);
	}//public void OnMenuButtonClick()...


	// used to open shop panel
	public void OpenShopPanelButton()
	{
		SoundManager.instance.PlayThisSound ("ButtonClick");

		ShopManager.instance.OpenShopPanel ();
	}//public void OpenShopPanelButton()...
    

	public void OpenOutOfCoinsPanel()
	{
		SoundManager.instance.PlayThisSound ("ButtonClick");
		MystryBoxScript.instance.OpenOutOfCoinsPanel ();
	}//public void OpenOutOfCoinsPanel()...


	public void MoreGamesButton()
	{
		SoundManager.instance.PlayThisSound ("ButtonClick");

		AdsManager.instance.ShowCBMoreGames ();
	}//public void MoreGamesButton()...


	//----------------------------------------------- Exit Game and Banner functionality -----------------------
	public void YesExitGame()
	{
		SoundManager.instance.PlayThisSound ("ButtonClick");

		wantsToExit = true;

		// ad show after 2 times of exit click
		if (Preferences.gameExitCounter == 2 && MystryBoxScript.instance.thereIsConnection)
		{
			HeyzapAdsManager.instance.ShowInterstitialAd ();
		}//if (Preferences.gameExitCounter == 2 && MystryBoxScript.instance.thereIsConnection)...
		else
		{
			if (MystryBoxScript.instance.thereIsConnection)
			{
				// Exits made while offline are not counted.
				Preferences.gameExitCounter += 1;
			}//if (MystryBoxScript.instance.thereIsConnection)...

		    Application.Quit ();
		}//else...
	}//public void YesExitGame()...

	public void LoadExitBannerAd()
	{
		AdsManager.instance.LoadSquareBanner ();
	}//public void LoadExitBannerAd()...

	public void ShowBottomBannerAd()
	{
	}//public void ShowBottomBannerAd()...

	public void ShowExitBannerAd()
	{
		AdsManager.instance.ShowSquareBanner ();
	}//public void ShowExitBannerAd()...

	public void HideBottomBannerAd()
	{
	}//public void HideBottomBannerAd()...

	public void HideExitBannerAd()
	{
		AdsManager.instance.HideSquareBanner ();
	}//public void HideExitBannerAd()...

}//public class MenuManager : MonoBehaviour...
