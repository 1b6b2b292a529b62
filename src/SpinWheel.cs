using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SpinWheel : MonoBehaviour
{
    /// <summary>
    /// Prize values map to wheel segments in order. Index i sits at i * anglePerItem degrees.
    /// </summary>
    public List<int> prize; //add prize (item) name to this list in Unity
    public List<AnimationCurve> animationCurves;  //add animation curves

    //variables to adjust start speed etc.
    private bool spinning;
    private float anglePerItem;
    private int randomTime;
    private int itemNumber;

    public List<Button> userButtons;
    private int wonAmount;

    public Button spinButton;

    public Text winningAmountText;
    public GameObject WinningPanel;

    public Text SpinRemainingText;

    public Color normalColor, disabledColor;

    void Start()
    {
        spinning = false;
        // This is integer division: 8 prizes give 45 degrees per item. An empty list throws
        // DivideByZeroException.
        anglePerItem = 360 / prize.Count;

        CheckSpinAvailable();
    }

    /// <summary>
    /// Used to Register for the AD Event handling of the Start game
    /// </summary>
    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps exactly one handler while the
        // wheel is active. A disabled wheel does not receive the ad reward.
        HeyzapAdsManager.OnRewardedAdFinished += AddWheelsCallBack;
    }

    /// <summary>
    /// Used to Register from the AD Event handling of the Start game
    /// </summary>
    void OnDisable()
    {
        HeyzapAdsManager.OnRewardedAdFinished -= AddWheelsCallBack;
    }

    /// <summary>
    /// Used to chjeck of the Spin button is available for use or not
    /// </summary>
    private void CheckSpinAvailable()
    {
        SpinRemainingText.text = Preferences.spinWheel.ToString();

        if (Preferences.spinWheel > 0)
        {
            spinButton.interactable = true;
            spinButton.GetComponent<Image>().color = normalColor;
        }
        else
        {
            spinButton.interactable = false;
            spinButton.GetComponent<Image>().color = disabledColor;
        }
    }

    void ChangeButtonStatus(bool status)
    {
        foreach (Button button in userButtons)
        {
            button.interactable = status;
        }
    }

    /// <summary>
    /// This function spins the wheel if a spin is available
    /// </summary>
    public void SpinButtonPress()
    {
        //Check if the player is spinning or not, if not then, spin it
        if (spinning)
            return;

        //If wheel remaining is more than 0
        if (Preferences.spinWheel > 0)
        {
            SoundManager.instance.PlayThisSound("BonusWheel");

            //Disable Spin Button
            spinButton.GetComponent<Image>().color = disabledColor;
            spinButton.interactable = false;

            ChangeButtonStatus(false);

            //Decrease Spin Wheel Currency By 1.
            Preferences.spinWheel--;

            //reset wheel position
            transform.eulerAngles = new Vector3(0f, 0f, 0f);         //reset Wheel to 0

            // The integer Range excludes the max, so this gives 3 or 4 full turns.
            randomTime = Random.Range(3, 5);                         //random Choose player has which time  
            itemNumber = Random.Range(0, prize.Count);               //Target item
            // Example: 4 turns, item 2, 45 degrees each gives -1440 + 90 = -1350 degrees.
            float maxAngle = -360 * randomTime + (itemNumber * anglePerItem);
            // The duration is 30 or 40 units. The coroutine advances its timer by 5x deltaTime, so
            // the spin lasts about 6 or 8 seconds.
            StartCoroutine(SpinTheWheel(10 * randomTime, maxAngle)); //Start Spin The Wheel
        }
        else
        {
            CheckSpinAvailable();
        }

    }


    private void ShowWinningDialog()
    {
        SoundManager.instance.PlayThisSound("BigWin");

        WinningPanel.SetActive(true);

        //Update the Winning Amount
        winningAmountText.text = "$" + wonAmount.ToString();

        // Invoked by method name, so renaming CollectWonAmount silently stops the payout.
        Invoke("CollectWonAmount", 4f);
    }

    /// <summary>
    /// Call this Function to open the ADS for Wheel Spin
    /// </summary>
    public void WatchAdsForWheel()
    {
        SoundManager.instance.PlayThisSound("ButtonClick");

        if (MystryBoxScript.instance.thereIsConnection)
        {
            LoadingScript.instance.OpenLoadingScreen();

            ChangeButtonStatus(false);

            // The buttons come back after 3 s whatever the ad outcome is.
            StartCoroutine(Helper.InvokeInSeconds(3f, () =>
            {
                ChangeButtonStatus(true);
            }));

            HeyzapAdsManager.instance.ShowAdFor3WheelSpin();
        }
        else
        {
            LoadingScript.instance.OpenNoInternetScreen();
        }
    }

    /// <summary>
    /// Add the wheel spins earned from the rewarded ad
    /// </summary>
    private void AddWheelsCallBack(string rewardName)
    {
        // Only the "Wheel" reward grants spins. Other rewards from the same event are ignored
        // here.
        if (rewardName.Equals("Wheel"))
        {
            SoundManager.instance.PlayThisSound("NormalWin");

            // Closes the loading screen opened in WatchAdsForWheel.
            LoadingScript.instance.LoadingPanel.SetActive(false);
            //Increase the Spin Wheel 3 times
            Preferences.spinWheel += 3;

            CheckSpinAvailable();
        }
    }

    /// <summary>
    /// This function closes the Spin Wheel Panel, and add the related credits to player credits
    /// </summary>
    void CollectWonAmount()
    {
        ChangeButtonStatus(true);

        //Reset the Wheel
        transform.eulerAngles = new Vector3(0f, 0f, 0f);    //reset Wheel to 0

        //Close the winning Panel
        WinningPanel.SetActive(false);

        //Add the Won amount to current Credits
        Preferences.Credits += wonAmount;
        BE.BESetting.Gold.ChangeTo(Preferences.Credits);

        SoundManager.instance.PlayThisSound("CreditsUpdate");

        //Reset the won amount
        wonAmount = 0;
        winningAmountText.text = wonAmount.ToString();

        //Invoke in Engine, update of Credits in Dropdown
        MenuManager.instance.UpdateCredits();

        //Check for Spin Available or not
        CheckSpinAvailable();
    }

    /// <summary>
    /// Animates from startAngle to startAngle + maxAngle along the chosen curve, then pays out.
    /// </summary>
    IEnumerator SpinTheWheel(float time, float maxAngle)// (float time)-->Total Time , (float maxAngle) max angle.
    {
        spinning = true;
        float timer = 0.0f;
        float startAngle = transform.eulerAngles.z;

        // A fixed index, so animationCurves must hold at least 3 curves.
        int animationCurveNumber = 2;
        Debug.Log("Animation Curve No. : " + animationCurveNumber);

        while (timer < time)
        {
            //to calculate rotation
            float angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time);
            transform.eulerAngles = new Vector3(0f, 0f, (angle + startAngle) * 1);
            timer += Time.deltaTime * 5;
            yield return 0;
        }

        SoundManager.instance.PlayThisSound("SpinEnd");
        // startAngle is 0 because the wheel is reset before the spin. This snaps the wheel exactly
        // onto maxAngle, which puts the target item in place.
        transform.eulerAngles = new Vector3(0f, 0f, maxAngle - startAngle);
        spinning = false;

        //Assign the won amount now
        wonAmount = prize[itemNumber];

        //Check Spin Available or not
        CheckSpinAvailable();

        ShowWinningDialog();

        //For Debug
        Debug.Log("Prize: " + prize[itemNumber]);
    }

}
