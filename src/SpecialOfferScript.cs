using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The four arrays run in parallel and are indexed by Preferences.lastOfferNumber, which is kept
/// within 0..4.
/// </summary>
public class SpecialOfferScript : MonoBehaviour
{
    public static SpecialOfferScript instance;

    //Particles
    public GameObject purchaseCompleteParticle;

    public GameObject SpecialOfferScreen;

    //Current Special Offer Texts
    public Text currentOfferCoinsText, currentOfferCoinsPriceText,
        currentOfferOriginalPriceText, offerTitleText, offerTimerText, offerTimerPanelText;

    //For storing the Original Time
    private double remainingTime;
    public bool isTimerRunning;
    private TimeSpan remainingTimeSpan;

    private string[] coinsOffersList = new string[] { "1,000,000", "10,000,000", "15,000,000", "50,000,000", "500,000,000" };
    private string[] coinsPricesList = new string[] { "$9.99", "$9.99", "$4.99", "$19.99", "$99.99" };
    private string[] coinsOriginalPricesList = new string[] { "$19.99", "$19.99", "$6.99", "$29.99", "$109.99" };
    private string[] offerTitleList = new string[] { "FIRST\nDAY\nDEAL", "2nd\nDAY\nDEAL", "3rd\nDAY\nDEAL", "4th\nDAY\nDEAL", "5th\nDAY\nDEAL" };

    void Start()
    {
        // There is no duplicate check, so the last instance to start replaces any earlier one.
        instance = this;

        CheckForSpecialOfferTrigger();
    }

    /// <summary>
    /// Close special offer panel
    /// </summary>
    public void CloseSpecialOfferScreen()
    {
        SoundManager.instance.PlayThisSound("ButtonClick");
        SpecialOfferScreen.SetActive(false);
    }

    /// <summary>
    /// Open special offer screen
    /// </summary>
    public void OpenSpecialOfferScreen()
    {
        SoundManager.instance.PlayThisSound("ButtonClick");
        // The index is trusted to be 0..4. CheckForSpecialOfferTrigger wraps it back to 0 after 4.
        int index = Preferences.lastOfferNumber;

        SpecialOfferScreen.SetActive(true);

        currentOfferCoinsText.text = coinsOffersList[index].ToString();
        currentOfferCoinsPriceText.text = coinsPricesList[index].ToString();
        currentOfferOriginalPriceText.text = coinsOriginalPricesList[index].ToString();

        offerTitleText.text = offerTitleList[index];
    }

    /// <summary>
    /// Dates are saved with DateTime.ToString() and read back with Convert.ToDateTime, both in
    /// local time and the current culture.
    /// </summary>
    private void CheckForSpecialOfferTrigger()
    {
        //If first time, load 0 index values as top and record the first time
        if (Preferences.firstTimeOffer == 0)
        {
            //Record the firstTime
            Preferences.firstTimeOffer = 1;

            //Record the firsttime offer date and lastOfferDate
            Preferences.firstTimeOfferDate = System.DateTime.Now.ToString();
            Preferences.lastOfferDate = System.DateTime.Now.ToString();

            //Set the last offer number reference to 0
            Preferences.lastOfferNumber = 0;

            Debug.LogError("First Day");

            //Start the timer
            ResetTimer();
        }
        else //Here start the timer, and update the remaining time etc.
        {
            DateTime timeNow = System.DateTime.Now;
            DateTime firstTime = Convert.ToDateTime(Preferences.firstTimeOfferDate);

            TimeSpan diff = timeNow - firstTime;

            //Check if last day and stuff
            bool checkForOfferActivation = true;
            // An empty lastOfferDate counts as eligible for the next offer.
            if (!Preferences.lastOfferDate.Equals(string.Empty))
            {
                DateTime lastOfferDate = Convert.ToDateTime(Preferences.lastOfferDate);
                if ((System.DateTime.Now - lastOfferDate).TotalHours >= 24)
                {
                    checkForOfferActivation = true;
                }
                else
                {
                    checkForOfferActivation = false;
                }
            }

            //If at least a day has passed, then increase the last offers and update the new offers accordingly
            if (diff.Days > 0 && checkForOfferActivation == true)
            {
                Preferences.lastOfferNumber++;

                if (Preferences.lastOfferNumber > 4)
                    Preferences.lastOfferNumber = 0;

                //Same goes for last lastOfferDate update
                Preferences.lastOfferDate = System.DateTime.Now.ToString();

                //Start the timer again
                ResetTimer();
            }
            else
            {
                //Start the timer again
                ResetTimer();


            }
        }
    }

    /// <summary>
    /// The countdown runs from the stored lastOfferDate, not from app start, so reopening the app
    /// keeps the same deadline.
    /// </summary>
    private void ResetTimer()
    {
        isTimerRunning = true;
        DateTime lastOfferOfferDate = Convert.ToDateTime(Preferences.lastOfferDate);
        DateTime after24Hrs = lastOfferOfferDate.AddHours(24);
        // Example: last offer at 08:00, now 20:00, so 12 h remain and remainingTime is 43200
        // seconds.
        TimeSpan differenceInTimeNow = after24Hrs - System.DateTime.Now;

        remainingTime = differenceInTimeNow.TotalSeconds;
    }

    /// <summary>
    /// Used to buy special offer
    /// </summary>
    public void BuySpecialOfferButton()
    {
        SoundManager.instance.PlayThisSound("ButtonClick");
        ShopManager.instance.BuySpecialOffer();
    }

    /// <summary>
    /// The countdown only runs while remainingTime is above 0. When it reaches 0, the check runs
    /// again to move to the next offer and restart the 24 h timer.
    /// </summary>
    void Update()
    {
        //If timer is started and remaining time is more than 0
        if (isTimerRunning && remainingTime > 0)
        {
            //Update the remaining time based on the delta time
            remainingTime -= Time.deltaTime;
            remainingTimeSpan = TimeSpan.FromSeconds(remainingTime);

            ShowTimerInWords(remainingTimeSpan);

            //Stop the timer if remaining time is 0
            if (remainingTime <= 0)
            {
                isTimerRunning = false;

                //Check for this again
                CheckForSpecialOfferTrigger();
            }
        }
    }

    private void ShowTimerInWords(TimeSpan tt)
    {
        // Only the Hours, Minutes and Seconds parts are shown, so whole days are not displayed.
        // 3725 s shows as "01:02:05 ".
        offerTimerText.text = string.Format("{0}{1}{2} ", tt.Hours < 1 ? "00:" : tt.Hours.ToString("00") + ":", tt.Minutes < 1 ? "00:" : tt.Minutes.ToString("00") + ":",
            tt.Seconds < 1 ? "00" : tt.Seconds.ToString("00") + string.Empty);

        // The panel copy is only refreshed while the screen is open. After opening, it updates on
        // the next frame.
        if (SpecialOfferScreen.activeInHierarchy)
        {
            offerTimerPanelText.text = offerTimerText.text;
        }
    }
}
