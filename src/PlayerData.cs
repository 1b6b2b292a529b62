/*
 * Keeps the player's level, XP progress, unlocked bets and theme unlocks, and drives the XP bar,
 * level text and level-up panel. Start builds the bet list from Preferences.playerlevel, then
 * builds and marks the themes, then sets the XP target; the target is read from the bet list, so
 * the bets must come first. Callers add XP with AddXP and then call UpdateLevel, which carries
 * leftover XP into the next level, recomputes bets and target, and opens the level-up panel.
 * ContinueLevelUpPanel later credits the coins written into that panel's text.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using BE;

public class PlayerData : MonoBehaviour
{
    //stores all the data related to the user current level, xp, themes etc

    public static PlayerData data;

    public Image xpFillImage;
    public Text xpText;

    public Text levelText;

    /// <summary>
    /// XP needed to finish the current level; UpdateXP sets it, and UpdateLevel compares XP against
    /// it and subtracts it.
    /// </summary>
    long targetXP;
    Coroutine xpTextAnimation, xpFillAnimation;

    [HideInInspector]
    public List<ThemesData> themesData;
    /// <summary>
    /// Level at which each theme index unlocks; index 0 needs level 0, so the first theme is open
    /// from the start.
    /// </summary>
    int[] unlockLevelForThemes = new int[] { 0, 10, 15, 20 };

    /// <summary>
    /// One-based number of the first theme not yet unlocked; its threshold is
    /// unlockLevelForThemes[nextLockedTheme - 1].
    /// </summary>
    int nextLockedTheme = 1;

    public GameObject LevelUpPanel;
    public Text levelUpText;
    public Text freeCoinsText;
    public Text maxBetText;

    //max freecoins available
    int[] freeCoinsCollection = new int[] { 500, 1000, 5000, 10000, 10000, 100000 };


    /// <summary>
    /// One bet per level reached, so Count equals Preferences.playerlevel and the last entry is the
    /// largest bet.
    /// </summary>
    public List<long> unlocked_Bets = new List<long>();

    void Start()
    {
        data = this;

        // Bets must exist before UpdateXP, which indexes unlocked_Bets by level.
        CalculateBetForThisLevel();

        //define the themes
        SetupThemes();

        //checks the themes, if player is eligible then the theme will be unlocked
        CheckThemes();

        UpdateXP();
    }

    //calculates the bets for the level. For playerLevel 1 ->10,20,30,40,50 and 100,200 ...etc
    void CalculateBetForThisLevel()
    {
        unlocked_Bets.Clear();
        long tempBet = 0;
        long factor = 1;
        int counter = 1;

        // Bets run 10..50, then 100..500, then 1000..5000. Counter 5 is used once more, then
        // resets to 1 while factor grows tenfold, so level 7 gives 10, 20, 30, 40, 50, 100, 200.
        for (int i = 0; i < Preferences.playerlevel; i++)
        {
            if (counter < 5)
            {
                tempBet = 10 * counter * factor;
                counter++;
            }
            else
            {
                tempBet = 10 * counter * factor;

                counter = 1;
                factor *= 10;
            }
            unlocked_Bets.Add(tempBet);
        }
    }

    #region Themes
    void SetupThemes()
    {
        themesData.Clear();
        for (int i = 0; i < unlockLevelForThemes.Length; i++)
        {
            ThemesData t = new ThemesData();
            t.unlockOnLevel = unlockLevelForThemes[i];
            themesData.Add(t);
        }
    }

    void CheckThemes()
    {
        nextLockedTheme = Preferences.unlockedTheme + 1;

        for (int i = 0; i < unlockLevelForThemes.Length; i++)
        {
            // With unlockedTheme 2, themes 0 and 1 are marked unlocked and the rest locked.
            if (i < Preferences.unlockedTheme)
            {
                themesData[i].isUnlocked = true;
            }
            else
            {
                themesData[i].isUnlocked = false;
            }

        }

        if (Application.loadedLevel == 1)
        {
            MenuManager.instance.CheckUnlockedLevels();
        }
    }
    #endregion

    #region XP
    void UpdateXP()
    {
        //set target xp for the player's current level as list

        if (Preferences.playerlevel <= 10)
        {
            // Preferences.playerlevel must be at least 1 here. Level 6 has bet 100, so the target
            // is 1000 XP; level 12 has bet 2000, giving 18000.
            targetXP = unlocked_Bets[Preferences.playerlevel - 1] * 10;
        }
        else if (Preferences.playerlevel >= 11 && Preferences.playerlevel <= 30)
        {
            targetXP = unlocked_Bets[Preferences.playerlevel - 1] * 9;
        }
        else if (Preferences.playerlevel >= 31)
        {
            // The list holds one bet per level, so the last entry is the same bet as index
            // playerlevel - 1.
            targetXP = unlocked_Bets[unlocked_Bets.Count - 1] * 12;
        }

        UpdateUI();
    }

    public void UpdateLevel()
    {
        // At most one level is gained per call; leftover XP stays in playerxp for the new level.
        if (Preferences.playerxp >= targetXP)
        {
            Preferences.playerxp -= targetXP;
            Preferences.playerlevel++;
            CalculateBetForThisLevel();
            UpdateXP();

            UnlockNewLevel(Preferences.playerlevel);

            // The review prompt opens at levels 12 and 18, and only while rateAndReviewCounter is
            // below 2.
            if (Preferences.playerlevel == 12 && Preferences.rateAndReviewCounter < 2)
            {
                RateAndReviewPanel.instance.OpenRateAndReviewPanel();
            }
            else if (Preferences.playerlevel == 18 && Preferences.rateAndReviewCounter < 2)
            {
                RateAndReviewPanel.instance.OpenRateAndReviewPanel();
            }
        }
        // Runs even when no level was gained, so newly added XP is animated on the bar.
        UpdateUI();
    }
    #endregion

    void UnlockNewLevel(int newLevel)
    {
        if (LevelUpPanel)
        {
            LevelUpPanel.SetActive(true);
        }

        if (levelUpText)
        {
            levelUpText.text = newLevel.ToString();
        }

        int freeCoins = 0;
        // Coins by new level: up to 5 gives 500, 6–10 gives 1000, 11–15 gives 5000, 16–25 gives
        // 10000, and above 25 gives 100000.
        if (newLevel <= 5)
        {

            freeCoins = freeCoinsCollection[0];

        }
        else if (newLevel > 5 && newLevel <= 10)
        {

            freeCoins = freeCoinsCollection[1];

        }
        else if (newLevel > 10 && newLevel <= 15)
        {

            freeCoins = freeCoinsCollection[2];

        }
        else if (newLevel > 15 && newLevel <= 20)
        {

            freeCoins = freeCoinsCollection[3];

        }
        else if (newLevel > 20 && newLevel <= 25)
        {

            freeCoins = freeCoinsCollection[4];

        }
        else if (newLevel > 25)
        {

            freeCoins = freeCoinsCollection[5];

        }

        SoundManager.instance.PlayThisSound("LevelUp");
        if (freeCoinsText)
        {
            // ContinueLevelUpPanel reads this text back as the amount to credit, so it must stay a
            // plain integer.
            freeCoinsText.text = freeCoins.ToString();
        }

        CalculateBetForThisLevel();

        if (maxBetText)
        {
            // The last unlocked bet is the maximum bet at this level.
            maxBetText.text = Helper.FormatCurrency(unlocked_Bets[Preferences.playerlevel - 1]);
        }

        SceneSlotGame.instance.SelectLastBet();
    }

    public void ContinueLevelUpPanel()
    {
        LevelUpPanel.SetActive(false);

        // Depends on UnlockNewLevel having written the coin amount into freeCoinsText.
        SlotGame.instance.Gold += int.Parse(freeCoinsText.text);

        SoundManager.instance.PlayThisSound("CreditsUpdate");

        BESetting.Gold.ChangeTo(SlotGame.instance.Gold);
        BESetting.Save();

        if (SceneSlotGame.instance.isAutoSpinOn)
        {
            SceneSlotGame.instance.OnButtonSpin();
        }

        // From level 5 on, an interstitial is shown and another is loaded one second later.
        if (Preferences.playerlevel >= 5)
        {
            AdsManager.instance.ShowCBIntersitialAd();
            StartCoroutine(Helper.InvokeInSeconds(1, () => {
                AdsManager.instance.LoadCBInterstitialAd();
            }));
        }       

    }

    //each time player level up, check if there is new theme to unlock
    public void CheckForLevelUnlock()
    {
        if (Preferences.unlockedTheme >= unlockLevelForThemes.Length)
            return;

        // Compares against the threshold of the first locked theme; with one theme unlocked, that
        // is level 10. Only one theme unlocks per call.
        if (Preferences.playerlevel >= unlockLevelForThemes[nextLockedTheme - 1])
        {
            SceneSlotGame.instance.UnlockNewTheme(nextLockedTheme - 1);
            Preferences.unlockedTheme += 1;
            nextLockedTheme += 1;
        }
    }

    #region Util

    float GetFillAmmountValue(long MaxValue, long currentValue)
    {
        // A zero or negative target gives 0 instead of dividing.
        if (MaxValue > 0)
        {
            float tempValuesPart = MaxValue / 10;
            // The result is currentValue/(10×part), roughly current/max; 150 of 300 gives
            // 150/(10×30)=0.5. The product is taken as a float, so high levels do not overflow it.
            return (((float)currentValue * MaxValue) / ((10 * MaxValue) * tempValuesPart));
        }
        else
            return 0;
    }

    public void AddXP(long tempXPToAdd)
    {
        // Only the stored XP changes; the level and the bar change when UpdateLevel is called.
        Preferences.playerxp += tempXPToAdd;
    }

    #endregion

    #region UI

    void UpdateUI()
    {
        levelText.text = Preferences.playerlevel.ToString();

        // A new target replaces the animations still running, so they cannot overwrite it.
        if (xpTextAnimation != null)
            StopCoroutine(xpTextAnimation);
        if (xpFillAnimation != null)
            StopCoroutine(xpFillAnimation);
        // The text shows the same fraction as a percentage, so 0.5 becomes 50.
        xpTextAnimation = StartCoroutine(AnimateXPText(GetFillAmmountValue(targetXP, Preferences.playerxp) * 100));
        xpFillAnimation = StartCoroutine(AnimateFillAmount(GetFillAmmountValue(targetXP, Preferences.playerxp)));
    }

    //text total animation
    IEnumerator AnimateXPText(float targetVal)
    {
        // Counting starts from whatever number the text currently shows, so that text must parse
        // as a float.
        float currentVal = float.Parse(xpText.text);
        // Rises at 200 units per second, so going from 20 to 80 takes 0.3 s; a lower target skips
        // the loop and is set at once.
        while (currentVal < targetVal)
        {
            currentVal += Time.deltaTime * 200;
            xpText.text = currentVal.ToString("##0");
            yield return null;
        }
        xpText.text = targetVal.ToString("##0.##");
        yield return null;
    }

    //fill amount animation
    IEnumerator AnimateFillAmount(float targetVal)
    {
        float currentVal = xpFillImage.fillAmount;

        while (currentVal < targetVal)
        {
            // The bar grows by one full fill per second; a lower target, as after a level up, is
            // applied without animation.
            xpFillImage.fillAmount += Time.deltaTime;
            currentVal = xpFillImage.fillAmount;
            yield return null;
        }

        xpFillImage.fillAmount = targetVal;
        yield return null;
    }

    #endregion
}
