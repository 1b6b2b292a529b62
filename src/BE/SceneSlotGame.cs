/*
 * Runs the slot machine screen. Button presses, hold-to-spin timing and per-frame auto and
 * free-spin polling become calls on Slot, and Slot's callbacks (OnReelStop, OnSpinEnd, the splash
 * events) lead to win dialogs, gold credits and saves through BESetting. Bet choices come from a
 * list of unlocked values sized by player level, and selectedBetNumber must stay at the index of
 * SlotGame.instance.TotalBet in that list. The flags isSpinning, isAutoSpinOn, isStopPressed and
 * isShowingWinning decide which branch each handler takes. A winning spin goes OnSpinEnd,
 * ShowWinningDialog, the count-up coroutine, then CloseWinningDialog three seconds later, which
 * updates the player level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using BE;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;

namespace BE
{
/// <summary>
/// Main logic for the game
/// </summary>
public class SceneSlotGame : MonoBehaviour 
{
    /// <summary>
    /// Single scene-wide reference, assigned in Awake so other scripts can reach this screen before
    /// Start runs.
    /// </summary>
    public static SceneSlotGame instance = null;

    public static int uiState;
    /// <summary>
    /// Shared win counter bound to textTotalWin; created in Start and ticked every frame in Update.
    /// </summary>
    public static BENumber Win;

    public SlotGame Slot;

    // UI Components
    public Text         textLine;
    public Text         textBet;
    public Text         textTotalBet;
    public Text         textTotalWin;
    public Text         textGold;
    public Text         textInfo;
    public GameObject   FreeSpinCounterObject;

    public List<UnityEngine.UI.Button> userButtons = new List<UnityEngine.UI.Button>();
    public GameObject AutoPlayActiveButton;
    public GameObject CollectButton;
    public GameObject paytablePanel;
    public GameObject ShopPanel;
    public GameObject FreeSpinBackground;
    public Text FreeSpinTotalText;

    public GameObject SpinButton;
    public GameObject StopButton;
    public GameObject SlotPanel;
    /// <summary>
    /// Spin button hold state: 0 idle, 1 pressed (tempTimer counts up), 2 just released; Update
    /// reads and clears it.
    /// </summary>
    int isHoldDown = 0;
    float tempTimer;
    /// <summary>
    /// Bets the player may choose, rebuilt by RefreshAllBets from the first playerlevel entries of
    /// the unlocked bet table.
    /// </summary>
    private List<long> listOfBets;
    public Button betPlusButton;
    public Button betMinusButton;
    /// <summary>
    /// Index into listOfBets of the current total bet; the plus and minus buttons step it by one.
    /// </summary>
    int selectedBetNumber;

    /// <summary>
    /// Set while a win dialog is up, so a second win cannot open another dialog and auto or free
    /// spins are retried later instead.
    /// </summary>
    bool isShowingWinning;

    [Space(20)]
    public GameObject WinningDialogBox;
    public GameObject BigWinBox;
    public GameObject SpecialWinBox;
    public GameObject MegaWinBox;
    public GameObject NormalWinBox;

    public Text BigWinLabel;
    public Text SpecialWinLabel;
    public Text MegaWinLabel;
    public Text NormalWinLabel;
    /// <summary>
    /// 1 after a special, big or mega win and 0 otherwise; CloseWinningDialog shows an interstitial
    /// ad only for 1. OnButtonSpin resets it.
    /// </summary>
    int lastWinType;
    /// <summary>
    /// True when the player stopped the reels by hand; this picks whether the reel-end sound plays
    /// per reel or once at the end.
    /// </summary>
    bool isStopPressed;

    // Page Structure
    [Space(20)]
    public List<PanelPositions> panelPositions = new List<PanelPositions>();

	public bool isSpinning;

    [Header("Auto Spins")]
    public GameObject autoSpinCounterPanel;
    public Text autoSpinCounterText;

    public GameObject AutoSpinSliderPanel;
    public Text autoSpinText;
    public Slider autoSpinSlider;
    public bool isAutoSpinOn;

    /// <summary>
    /// Auto spins still to start; 0 means no count, as with hold-to-spin.
    /// </summary>
    int autoSpinCounter;

    public GameObject UnlockNewThemePanel;
    public Image NewThemeUnlockedImage;
    public Sprite[] NewThemeUnlockedSprites;
    /// <summary>
    /// Theme number kept for the play-now button; always one above the index given to
    /// UnlockNewTheme.
    /// </summary>
    private int unlockedTheme;

    #region Init
	private void Awake()
	{
        instance = this;
	}

	private void Start()
	{
        // A musicStatus of 0 turns the camera's music source on.
        if (Preferences.musicStatus == 0)
        {
            Camera.main.GetComponent<AudioSource>().enabled = true;
        }
        BESetting.Gold.AddUIText(textGold);
        // Win counter format "#,##0" with a range of 0 to 10000000000, starting at 0; it must
        // exist before AddUIText binds the label.
        Win = new BENumber(BENumber.IncType.VALUE, "#,##0", 0.0, 10000000000.0, 0.0);
        Win.AddUIText(textTotalWin);
        autoSpinCounter = 0;

        // Slot starts from the target value of the saved gold counter, so both hold the same
        // balance.
        Slot.Gold = BESetting.Gold.Target();
        Win.ChangeTo(0);

        AdsManager.instance.LoadInterstitialAd();
        RefreshAllBets();

        // Starts the player on the highest unlocked bet; e.g. at level 3 the list has three
        // entries and index 2 is selected.
        SelectLastBet(); 
        UpdateUI();
        textInfo.text = string.Empty;
	}

    public void openPaytable()
    {
        SoundManager.instance.PlayThisSound("ButtonClick");
        paytablePanel.SetActive(true);
        SlotPanel.SetActive(false);
    }

    public void closePaytable()
    {
        SoundManager.instance.PlayThisSound("ButtonClick");
        paytablePanel.SetActive(false);
        SlotPanel.SetActive(true);
    }
    #endregion

    #region Update
	private void Update()
	{
        // Held for a full second: with enough credits this turns on open-ended auto spin (no
        // counter) and spins; otherwise it opens the out-of-coins panel. Either way the hold state
        // is cleared so it fires once.
        if (isHoldDown == 1)
        {
            tempTimer += Time.deltaTime;
            if (tempTimer >= 1.0f)
            {
                if (Slot.TotalBet <= Preferences.Credits)
                {
                    AutoPlayActiveButton.SetActive(true);
                    SpinButton.SetActive(false);
                    isAutoSpinOn = true;
                    OnButtonSpin();
                    tempTimer = 0.0f;
                    isHoldDown = 0;
                }
                else
                {
                    MystryBoxScript.instance.OpenOutOfCoinsPanel();
                    tempTimer = 0.0f;
                    isHoldDown = 0;
                }
                
            }
        }
        else if (isHoldDown == 2)
        {
            // Release zeroes tempTimer, so on the next frame this check passes and a single spin
            // starts, with the stop button shown one second later.
            if (tempTimer <= 1.0f)
            {
                if (Slot.TotalBet <= Preferences.Credits)
                {
                    OnButtonSpin();
                    StartCoroutine(EnableStopButton(true, 1.0f));
                    isHoldDown = 0;
                    tempTimer = 0.0f;
                }
                else
                {
                    MystryBoxScript.instance.OpenOutOfCoinsPanel();
                    tempTimer = 0.0f;
                    isHoldDown = 0;
                }
            }
        }
        // Escape first closes the paytable if it is open; only otherwise does it stop the spin
        // sound and leave to the main menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (paytablePanel.activeInHierarchy)
            {
                closePaytable();
            }
            else
            {
                SoundManager.instance.StopSpinningSound();
                Application.LoadLevel("MainMenu");
            }
        }
        Win.Update();

        // Auto and free spins are driven by polling: each frame a new spin starts once Slot
        // reports it can spin. Running out of credits between auto spins ends auto spin.
        if (isAutoSpinOn || Slot.gameResult.InFreeSpin())
        {
            if(Slot.TotalBet > Preferences.Credits && isAutoSpinOn && !isSpinning)
            {
                MystryBoxScript.instance.OpenOutOfCoinsPanel();
                StopSpinningButton();
            }
            else if (Slot.Spinable())
            {
                OnButtonSpin();
            }
            
        }
        // The free spin counter is shown only while InFreeSpin holds, and SetActive is called only
        // when the state changes.
        if (Slot.gameResult.InFreeSpin())
        {
            if(!FreeSpinCounterObject.activeInHierarchy)
            {
                FreeSpinCounterObject.SetActive(true);
            }
        }
        else
        {
            if (FreeSpinCounterObject.activeInHierarchy)
            {
                FreeSpinCounterObject.SetActive(false);
            }
        }
	}
    #endregion 

    #region Shop Function
    /// <summary>
    /// Adds the pack to both Slot.Gold and the saved gold counter so they stay equal, then saves
    /// and closes the shop.
    /// </summary>
    public void BuyCoinsPack(int shopValue)
    {
        SoundManager.instance.PlayThisSound("ButtonClick");
        Slot.Gold += shopValue;
        BESetting.Gold.ChangeDelta(shopValue);
        BESetting.Save();
        ShopPanel.SetActive(false);
    }

    public void MessageQuitResult(int value)
    {
        // Only a result of 0 quits; any other value leaves the game running.
        if (value == 0)
        {
            Application.Quit();
        }
    }

    public void OnButtonShop()
    {
        OpenShopPanel();
    }

    public void OnButtonOption()
    {
        UISGOption.Show();
    }

    public void OnButtonPayTable()
    {
        openPaytable();
    }

    public void MaxButtonClick()
    {
        SoundManager.instance.PlayThisSound("ButtonClick");
        // Maximum means every line and the last entry of Slot's bet table.
        Slot.LineSet(Slot.Lines.Count);
        Slot.BetSet(Slot.BetTable.Count - 1);
        Debug.LogError("total bet hai " + Slot.BetTable.Count);
        UpdateUI();
    }

    public void OnButtonMaxLine()
    {
        SoundManager.instance.PlayThisSound("ButtonClick");
        Slot.LineSet(Slot.Lines.Count);
        UpdateUI();
    }

    public void OnButtonLines()  
    {
        SoundManager.instance.PlayThisSound("ButtonClick");
        Slot.LineSet(Slot.Line + 1);
        UpdateUI();
    }

    public void LinesPlusButton()
    {
        SoundManager.instance.PlayThisSound("ButtonClick");
        Slot.LineSet(Slot.Line + 1);
        UpdateUI();
    }

    public void LinesMinusButton()
    {
        SoundManager.instance.PlayThisSound("ButtonClick");
        Slot.LineSet(Slot.Line - 1);
        UpdateUI();
    }

    public void OnButtonBet()
    {
        SoundManager.instance.PlayThisSound("ButtonClick");
        Slot.BetSet(Slot.Bet + 1);
        UpdateUI();
    }

    public void SelectLastBet()
    {
        RefreshAllBets();
        // Takes the last, highest unlocked bet and keeps selectedBetNumber pointing at it.
        SlotGame.instance.TotalBet = listOfBets[listOfBets.Count - 1];
        selectedBetNumber = listOfBets.Count - 1;
        UpdateUI();
    }

    void RefreshAllBets()
    {
        // A fresh list is made on every call. While a spin is running it is left empty and the
        // plus and minus button states are not touched.
        listOfBets = new List<long>();
        if(isSpinning)
        {
            return;
        }
        for (int i = 0; i < Preferences.playerlevel; i++)
        {
            listOfBets.Add(PlayerData.data.unlocked_Bets[i]);
        }

        // Check if on maximum bet set or else unable to go further up
        if(SlotGame.instance.TotalBet == listOfBets[listOfBets.Count - 1])
        {
            betPlusButton.interactable = false;
        }else if(SlotGame.instance.TotalBet < listOfBets[listOfBets.Count - 1])
        {
            betPlusButton.interactable = true;
        }

        //Check if on minimum bet set or else unable to go further down
        if (SlotGame.instance.TotalBet == listOfBets[0])
        {
            betMinusButton.interactable = false;
        }
        else if (SlotGame.instance.TotalBet > listOfBets[0])
        {
            betMinusButton.interactable = true;
        }
    }

    public void BetPlusButton()
    {
        SoundManager.instance.PlayThisSound("IncreaseBet");
        // Moves up one slot only when not already at the top, e.g. index 1 of [100, 200, 500] goes
        // to 500 at index 2.
        if (SlotGame.instance.TotalBet != listOfBets[listOfBets.Count - 1])
        {
            SlotGame.instance.TotalBet = listOfBets[selectedBetNumber + 1];
            selectedBetNumber++;
        }
        RefreshAllBets();
        UpdateUI();
    }

    public void BetMinusButton()
    {
        SoundManager.instance.PlayThisSound("DecreaseBet");
        if (SlotGame.instance.TotalBet != listOfBets[0])
        {
            SlotGame.instance.TotalBet = listOfBets[selectedBetNumber - 1];
            selectedBetNumber--;
        }
        RefreshAllBets();
        UpdateUI();
    }


    public void ShowWinningDialog(double wonAmount)
    {
        // The total win label is updated every time, even if a dialog is already up.
        Win.ChangeTo(Slot.gameResult.GameWin);
        if (!isShowingWinning)
        {
            FreeSpinBackground.SetActive(false);
            // During auto or free spins the spin win goes straight to gold and is saved; in a
            // manual game the collect button is shown and gold waits for OnCollectButtonPress.
            if (isAutoSpinOn || Slot.gameResult.InFreeSpin())
            {
                SlotGame.instance.Gold += SlotGame.instance.gameResult.SpinWin;
                BESetting.Gold.ChangeTo(Slot.Gold);
                BESetting.Save();
                UpdateUI();
            }
            else
            {
                // Enable Collect Button Function
                EnableCollectFunction();
            }
            isShowingWinning = true;
            WinningDialogBox.SetActive(true);
            StartCoroutine(ShowingWinningDialog(wonAmount));
        }
    }

    public void OnCollectButtonPress()
    {
        SoundManager.instance.PlayThisSound("CreditsUpdate");

        // Collect credits
        SlotGame.instance.Gold += SlotGame.instance.gameResult.SpinWin;
        BESetting.Gold.ChangeTo(Slot.Gold);
        SlotGame.instance.gameResult.GameWin = 0;
        BESetting.Save();
        UpdateUI();
        ButtonEnable(true, true);
        DisableCollectFunction();
    }

    void EnableCollectFunction()
    {
        CollectButton.SetActive(true);
        SpinButton.SetActive(false);
        StopButton.SetActive(false);

        AutoPlayActiveButton.SetActive(false);
    }

    void DisableCollectFunction()
    {
        CollectButton.SetActive(false);
        SpinButton.SetActive(true);
        StopButton.SetActive(false);
    }


    IEnumerator ShowingWinningDialog(double wonAmount)
    {
        double tempAmount = 0.0;

        // Win grades are multiples of the total bet: at most 5x normal, up to 10x special, above
        // 10x to 20x big, above 20x mega; e.g. a bet of 100 and a win of 1500 is big.
        long riskedBet = (long)SlotGame.instance.TotalBet;

        Text tempLabel;

        if (wonAmount <= riskedBet * 5)
        {
            lastWinType = 0;
            NormalWinBox.SetActive(true);
            SoundManager.instance.PlayThisSound("NormalWin");
            tempLabel = NormalWinLabel;
        }
        else if (wonAmount >= (riskedBet * 5) && wonAmount <= (riskedBet * 10))
        {
            lastWinType = 1;
            SpecialWinBox.SetActive(true);
            SoundManager.instance.PlayThisSound("SpecialWin");
            tempLabel = SpecialWinLabel;
        }
        else if (wonAmount > (riskedBet * 10) && wonAmount <= (riskedBet * 20))
        {
            lastWinType = 1;
            BigWinBox.SetActive(true);
            SoundManager.instance.PlayThisSound("BigWin");
            tempLabel = BigWinLabel;
        }
        else if (wonAmount > (riskedBet * 20))
        {
            lastWinType = 1;
            MegaWinBox.SetActive(true);
            SoundManager.instance.PlayThisSound("MegaWin");
            tempLabel = MegaWinLabel;
        }
        else
        {
            lastWinType = 0;
            NormalWinBox.SetActive(true);
            SoundManager.instance.PlayThisSound("NormalWin");
            tempLabel = NormalWinLabel;
        }

        // Counts up at twice the win per second, so any win fills in about half a second; e.g.
        // 1000 at 60 frames per second adds about 33 a frame for some 30 frames. The exact amount
        // is written afterwards.
        while((long)tempAmount <= wonAmount)
        {
            tempAmount += Time.deltaTime * (wonAmount * 2);
            tempLabel.text = Helper.FormatCurrency(tempAmount);
            yield return null;
        }
        tempLabel.text = Helper.FormatCurrency(wonAmount);
        // The dialog stays three seconds after the count-up, then CloseWinningDialog resets every
        // win box.
        Invoke("CloseWinningDialog", 3.0f);
        yield return null;
    }

    void CloseWinningDialog()
    {
        Slot.InSplashShow = false;
        isShowingWinning = false;
        WinningDialogBox.SetActive(false);

        BigWinBox.SetActive(false);
        MegaWinBox.SetActive(false);
        SpecialWinBox.SetActive(false);
        NormalWinBox.SetActive(false);

        // From level 5 on, an interstitial follows a special, big or mega win and the next ad is
        // loaded one second later.
        if (Preferences.playerlevel >= 5)
        {
            if(lastWinType == 1)
            {
                AdsManager.instance.ShowInterstitialAd();
                StartCoroutine(Helper.InvokeInSeconds(1.0f, () => 
                {
                    AdsManager.instance.LoadInterstitialAd();
                }));
            }
            
        }

        // The level update after a win waits until the dialog closes; spins with no win do it in
        // OnSpinEnd.
        PlayerData.data.UpdateLevel();
        PlayerData.data.CheckForLevelUnlock();
    }

    public void StopSpinningButton()
    {
        SoundManager.instance.PlayThisSound("ButtonClick");
        // Set before StopSpin so reel-stop callbacks raised by the stop play no per-reel sound.
        isStopPressed = true;
        Slot.StopSpin();
        isAutoSpinOn = false;
        isHoldDown = 0;
        tempTimer = 0;
        AutoPlayActiveButton.SetActive(false);
        // The spin button comes back after one second, with the stop button not interactable
        // meanwhile.
        StartCoroutine(EnableSpinButton(true, 1.0f));
    }

    public void OnButtonDouble()
    {
        UIDoubleGame.Show(Slot.gameResult.GameWin);
    }

    IEnumerator ChangeSpinButtonStatus(bool status, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (isAutoSpinOn)
        {
            yield return null;
        }
        // While the collect button is showing, both spin and stop stay hidden so the win must be
        // collected first.
        if (CollectButton.activeInHierarchy)
        {
            StopButton.SetActive(false);
            SpinButton.SetActive(false);
        }
        else
        {
            SpinButton.SetActive(status);
            StopButton.SetActive(!status);
            ButtonEnable(true, true);
        }
    }

    IEnumerator EnableStopButton(bool status, float waitTime)
    {
        Debug.LogError("AAYA ANDAR 1 ");
        // The spin button ignores touches for waitTime, so a quick second tap cannot land before
        // the stop button replaces it.
        SpinButton.GetComponent<Image>().raycastTarget = false;
        yield return new WaitForSeconds(waitTime);
        SpinButton.GetComponent<Image>().raycastTarget = true;
        SpinButton.SetActive(false);
        StopButton.SetActive(status);
    }

    IEnumerator EnableSpinButton(bool status, float waitTime)
    {
        StopButton.GetComponent<Button>().interactable = false;
        yield return new WaitForSeconds(waitTime);
        StopButton.GetComponent<Button>().interactable = true;
        StopButton.SetActive(false);
        SpinButton.SetActive(true);
        ButtonEnable(true, true);
    }

    public void OnButtonSpin()
    {
        lastWinType = 0;
        // Returns early while a theme unlock, rating prompt (auto or free spins only), level-up
        // panel or free spin intro is showing, or when credits are below the total bet.
        if (UnlockNewThemePanel.activeInHierarchy)
        {
            return;
        }
        if (RateAndReviewPanel.instance.Panel.activeInHierarchy)
        {
            if (isAutoSpinOn || Slot.gameResult.InFreeSpin())
            {
                return;
            }
        }
        if (Slot.TotalBet > Preferences.Credits)
        {
            Debug.Log("CALL TO HUA");
            MystryBoxScript.instance.OpenOutOfCoinsPanel();
            return;
        }

        if(isShowingWinning)
        {
            // During auto or free spins a spin blocked by an open win dialog is retried every two
            // seconds until the dialog closes.
            if (isAutoSpinOn || Slot.gameResult.InFreeSpin())
            {
                Invoke("OnButtonSpin", 2.0f);
                return;
            }
        }

        if (FreeSpinBackground.activeInHierarchy)
        {
            return;
        }
        if(PlayerData.data.LevelUpPanel.activeInHierarchy)
        {
            return;
        } 
        isStopPressed = false;
        SlotGame.instance.InSplashShow = false;
        SoundManager.instance.PlayThisSound("ButtonClick");
        // Only Success changes state here; NoGold opens the out-of-coins panel and other codes do
        // nothing.
        SlotReturnCode ret = Slot.Spin();
		if (ret == SlotReturnCode.Success)
		{
            SoundManager.instance.PlaySpinningSound();
			// Wins of the last spin are cleared and buttons locked before gold is saved as Slot
			// holds it after Spin.
			Slot.gameResult.GameWin = 0;
			Slot.gameResult.SpinWin = 0;
			isSpinning = true;
			ButtonEnable(false, true);
			UpdateUI();
			BESetting.Gold.ChangeTo(Slot.Gold);
			BESetting.Save();
            if(!Slot.gameResult.InFreeSpin() && !isAutoSpinOn)
            {
                textInfo.text = string.Empty;
            }
            if(Slot.gameResult.InFreeSpin())
            {
                // Shows progress as "Free Spin" count "of" total, e.g. "Free Spin 3 of 10".
                textInfo.text = "Free Spin " + Slot.gameResult.FreeSpinCount.ToString() + " of " + Slot.gameResult.FreeSpinTotalCount.ToString();
            }
            // The auto spins asked for are counted down as each starts; the last one ends
            // auto-spin. Hold-to-spin sets no count.
            else if (isAutoSpinOn && autoSpinCounter > 0)
            {
                autoSpinCounter--;
                autoSpinCounterText.text = autoSpinCounter.ToString();
                if (autoSpinCounter == 0)
                {
                    isAutoSpinOn = false;
                    autoSpinCounterPanel.SetActive(false);
                }
            }
		}
		else if (ret == SlotReturnCode.NoGold)
		{
            MystryBoxScript.instance.OpenOutOfCoinsPanel();
		}
    }

    public void OnSpinButtonPressed()
    {
        // Update turns this into auto spin if held one second, or into one spin on release.
        isHoldDown = 1;
    }

    public void OnSpinButtonRelease()
    {
        tempTimer = 0.0f;
        isHoldDown = 2;
    }

    public void OpenAutoSpinPanel()
    {
        // Passing false locks every user button while the auto spin slider is open.
        ButtonEnable(false, false);
        AutoSpinSliderPanel.GetComponent<Animation>().Play("AutoSpinSliderAnimations");
    }

    public void GoToHome()
    {
        SoundManager.instance.PlayThisSound("ButtonClick");
        Application.LoadLevel("MainMenu");
    }

    public void AutoSpinPanelOkButton()
    {
        if(autoSpinSlider.value > 0)
        {
            // The slider value becomes the auto spin count, e.g. 25 gives 25 spins counted down in
            // OnButtonSpin.
            autoSpinCounter = (int)autoSpinSlider.value;
            isAutoSpinOn = true;
            AutoSpinSliderPanel.GetComponent<Animation>().Play("autoSpinPanelReverseAnimation");

            autoSpinCounterPanel.SetActive(true);
            autoSpinCounterText.text = autoSpinCounter.ToString();
            OnButtonSpin();
        }
        else
        {
            AutoSpinSliderPanel.GetComponent<Animation>().Play("autoSpinPanelReverseAnimation");
            ButtonEnable(true, false);
        }
    }

    public void OnUpdateAutospinValues()
    {
        autoSpinText.text = autoSpinSlider.value.ToString();
    }

    
    public void AutoSpinToggled(bool value )
    {
	}

	public void UpdateUI()
	{
        RefreshAllBets();
		// The total bet label reads SlotGame.instance, the same value the bet buttons change.
		textTotalBet.text = Helper.FormatCurrency(SlotGame.instance.TotalBet);
		Win.ChangeTo(Slot.gameResult.GameWin);
		ButtonEnable(true);
	}
		
	/// <summary>
	/// Disabling always applies to every user button. Enabling happens only when isSpinning is
	/// passed as true and no free spin is running, so a plain ButtonEnable(true) does nothing. This
	/// parameter hides the isSpinning field inside this method.
	/// </summary>
	public void ButtonEnable(bool bEnable, bool isSpinning = false)
	{
        if(!isSpinning && bEnable)
        {
            return;
        }
        if(bEnable && Slot.gameResult.InFreeSpin())
        {
            return;
        }
        for (int i = 0; i < userButtons.Count; i++)
        {
            userButtons[i].interactable = bEnable;
        }
        if(bEnable)
        {
            RefreshAllBets();
        }
	}

	/// <summary>
	/// delta is added to both gold and GameWin, then saved, so a negative delta lowers both.
	/// </summary>
	public void OnDoubleGameEnd(double delta)
	{
		Slot.Gold += delta;
		BESetting.Gold.ChangeTo(Slot.Gold);
		BESetting.Save();
		Slot.gameResult.GameWin += delta;
		Win.ChangeTo(Slot.gameResult.GameWin);
	}

	public void OnReelStop(int value)
	{
        // Per-reel stop sound plays only for reels that stop on their own; a hand stop gets a
        // single sound in OnSpinEnd.
        if (!isStopPressed)
        {
            SoundManager.instance.PlayThisSound("SpinEnd");
        }
	}

	public void OnSpinEnd()
	{
        if (isStopPressed)
        {
            SoundManager.instance.PlayThisSound("SpinEnd");
        }
        SoundManager.instance.StopSpinningSound();
		isSpinning = false;
        isHoldDown = 0;
		// A win leads to the dialog, which updates the player level when it closes; with no win
		// the level is updated at once.
		if (Slot.gameResult.GameWin > 0)
		{
			ShowWinningDialog(Slot.gameResult.GameWin);
		}
        else
        {
            // update player level
            PlayerData.data.UpdateLevel();
            PlayerData.data.CheckForLevelUnlock();
        }
        // If a level update opened the theme unlock panel, the spin button comes back after one
        // second.
        if(UnlockNewThemePanel.activeInHierarchy)
        {
            isHoldDown = 0;
            StartCoroutine(EnableSpinButton(true,1.0f));
        }
		UpdateUI();
		BESetting.Gold.ChangeTo(Slot.Gold);
		BESetting.Save();
        // Only a manual spin the player did not stop puts the spin button back here; stop and auto
        // spin have their own paths.
        if (!isAutoSpinOn && !isStopPressed && !Slot.gameResult.InFreeSpin())
        {
            StartCoroutine(ChangeSpinButtonStatus(true, 0.0f));
        }
	}

    public void ShowFreeSpinWindow()
    {
        SoundManager.instance.PlayThisSound("NormalWin");
        FreeSpinBackground.SetActive(true);
        // Shows the accumulated free spin count, unlike OnSplashShow, which shows the newly won
        // count.
        FreeSpinTotalText.text = SlotGame.instance.gameResult.FreeSpinAccumCount.ToString();
        Invoke("StartFreespin", 2.0f);
    }

	public void OnSplashShow(int value)
	{
		// Only splash value 3 opens the free spin intro; other values are ignored here.
		if (value == 3)
		{
            FreeSpinBackground.SetActive(true);
            FreeSpinTotalText.text = SlotGame.instance.gameResult.NewFreeSpinCount.ToString();
            Invoke("StartFreespin", 2.0f);
		}
	}

    void StartFreespin()
    {
        // The background must be hidden before OnButtonSpin, because that method returns early
        // while it is active.
        FreeSpinBackground.SetActive(false);
        PlayerData.data.UpdateLevel();
        PlayerData.data.CheckForLevelUnlock();
        OnButtonSpin();
    }

	public void OnSplashHide(int value)
	{
		StartCoroutine(SlotSplashHide(value, 0.5f));
	}

	public void OnSplashEnd()
	{
		if (Slot.gameResult.InFreeSpin())
		{
			textInfo.text = "Free Spin " + Slot.gameResult.FreeSpinCount.ToString() + " of " + Slot.gameResult.FreeSpinTotalCount.ToString();
		}
		else
		{
			textInfo.text = string.Empty;
			ButtonEnable(true);
		}
	}

    public IEnumerator SlotSplashHide(int value, float fDelay)
    {
		// Delays of 0.01 seconds or less skip the wait; OnSplashHide passes 0.5.
		if (fDelay > 0.01f)
		{
			yield return new WaitForSeconds(fDelay);
		}
		// Clears the count for this splash, advances Slot's splash counter and lets Slot continue.
		Slot.SplashCount[value] = 0;
		Slot.SplashActive++;
        Slot.InSplashShow = false;

	}
    #endregion

    #region New Theme Unlocked
    public void UnlockNewTheme(int unlockedNum)
    {
        SoundManager.instance.PlayThisSound("BigWin");
        UnlockNewThemePanel.SetActive(true);
        NewThemeUnlockedImage.sprite = NewThemeUnlockedSprites[unlockedNum];
        // e.g. unlockedNum 0 shows sprite 0 and sets theme 1; the play button then loads scene
        // build index 2.
        unlockedTheme = unlockedNum + 1;
    }

    public void UnlockThemeOkButton()
    {
        SoundManager.instance.PlayThisSound("ButtonClick");
        UnlockNewThemePanel.SetActive(false);
    }

    public void UnlockThemePlayNowButton()
    {
        SoundManager.instance.PlayThisSound("ButtonClick");
        SoundManager.instance.StopSpinningSound();
        // Scene index is two above the unlocked index, matching the offset set in UnlockNewTheme.
        Application.LoadLevel(unlockedTheme + 1);
    }

    public void OpenShopPanel()
    {
        SoundManager.instance.PlayThisSound("ButtonClick");
        // Same entry as OnButtonShop, which calls this method.
        ShopManager.instance.OpenShopPanel();
    }
    #endregion
}
}
