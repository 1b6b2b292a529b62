using UnityEngine;

/// <summary>
/// Single instance that survives scene loads; the prompt stops showing once rateAndReviewCounter
/// reaches 2.
/// </summary>
public class RateAndReviewPanel : MonoBehaviour
{
    public static RateAndReviewPanel instance;

    public GameObject Panel;

    public string ANDROID_RATE_URL;
    public string IOS_RATE_URL;

    void Start()
    {
        if (instance == null)
        {
            // if it is, make me the static instance that everyone else can use
            // don't use it, if another off us has already done so
            instance = this;
            // mark me so that i'm not destroyed between loads
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // otherwise, destroy myself
            Destroy(gameObject);
        }
    }

    public void OpenRateAndReviewPanel()
    {
        // Same cap as the callers check, so callers that skip the check still can't show it a
        // third time.
        if (Preferences.rateAndReviewCounter >= 2)
        {
            return;
        }
        Panel.SetActive(true);
    }

    void ClosePanel()
    {
        Panel.SetActive(false);
    }


    public void RateButtonPressed()
    {
        SoundManager.instance.PlayThisSound("ButtonClick");
        // Any platform other than Android opens the iOS link, including the editor.
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL(ANDROID_RATE_URL);
        }
        else
        {
            Application.OpenURL(IOS_RATE_URL);
        }
    }

    //rate us button
    public void RateUsButtonPressed()
    {
        RateButtonPressed();

        //set rate and review counter to max, so user will never see this again
        Preferences.rateAndReviewCounter = 2;

        ClosePanel();
    }

    //remind me later 
    public void RemindLaterButtonPressed()
    {
        // Two "later" presses reach the cap of 2 and end the prompts for good.
        SoundManager.instance.PlayThisSound("ButtonClick");

        //add 1 to the counter, so this will disappear after second time
        Preferences.rateAndReviewCounter++;

        ClosePanel();
    }
}
