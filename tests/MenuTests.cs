/*
 * Drives the main menu through the console player with the Play helpers and checks the outcome in
 * the saved Preferences, the scene's components and the printed output. Most tests begin with
 * Menu, which wipes the prefs file and starts a fresh game past the splash. Start restarts the
 * player on the prefs saved so far, which is how each test checks that a setting or a grant
 * survives a relaunch. Said drains the captured console, so a check on printed sounds, ads or URLs
 * sees only what came since the last drain or restart. Online sets the mystery box script's
 * connection flag by hand, because the game's own check finds no connection in these runs.
 */
using System;
using BE;
using UnityEngine;
using Xunit;
using static Play;

// The main menu's jobs, each as a user plays it from the console player.
public class MenuTests
{
    /// <summary>
    /// Gives the local time this many hours back, formatted by DateTime.ToString in the current
    /// culture, for storing into the date preferences; Ago(24) is this moment yesterday.
    /// </summary>
    static string Ago(double hours)
    {
        return DateTime.Now.AddHours(-hours).ToString();
    }

    [Fact]
    public void SplashOpensTheMenuAfterTwoSeconds()
    {
        // Starting with no prefs file keeps everything in memory; the checks at 1.9 s and at 2.1 s
        // fall on either side of the two-second splash, so level 0 is still loaded just before it
        // and the menu just after.
        Player.Start(null);
        Wait(1.9f);
        Assert.Equal(0, Application.loadedLevel);
        Wait(0.2f);
        Assert.Contains("scene: MainMenu", Player.Show());
    }

    [Fact]
    public void TogglesSwitchSoundMusicAndPushAndSurviveARestart()
    {
        Menu();
        Run("MenuManager.SoundOnOffButton");
        Run("MenuManager.MusicOnOffButton");
        Run("MenuManager.PushOnOffButton");
        // The wait lets the toggle knob finish its slide; 36.8 is the x it settles at after the
        // press.
        Wait(0.3f);
        Assert.Equal(36.8f, MenuManager.instance.soundToggle.anchoredPosition.x);
        Assert.True(MenuManager.instance.soundButton.interactable);
        // The restart reloads from the saved prefs, so all three statuses and the push knob's
        // position have to come back from storage, not from the running scene.
        Start();
        Assert.Equal((1, 1, 1), (Preferences.soundStatus, Preferences.musicStatus, Preferences.pushStatus));
        Assert.Equal(36.8f, MenuManager.instance.pushToggle.anchoredPosition.x);
    }

    [Fact]
    public void PromoCodePaysOnceAndRefusesUsedUnknownOrEmptyCodes()
    {
        Menu();
        // A fresh game holds 5,000 coins, so WELCOME's 10,000 shows as 15,000.
        Run("set MenuManager._promoInputValue WELCOME");
        Run("MenuManager.PromoSubmitButtonPress");
        Assert.Contains("creditsText: 15,000", Player.Show());
        Assert.Contains("10,000 Coins Added!", Player.Show());
        // After the restart WELCOME counts as used, so the used, the unknown and the empty code
        // all get the same warning and a cleared field, and the balance stays at 15,000.
        Start();
        foreach (string code in new[] { "WELCOME", "NOPE", "" })
        {
            MenuManager.instance._promoInputValue.text = code;
            Run("MenuManager.PromoSubmitButtonPress");
            Assert.Equal("Invalid Entry", MenuManager.instance._promoPanelWarningText.text);
            Assert.Equal("", MenuManager.instance._promoInputValue.text);
        }
        Assert.Equal(15000, Preferences.Credits);
    }

    [Fact]
    public void ExitPanelOpensOnBackAndQuitsWithAnAdOnEveryThirdOnlineExit()
    {
        Menu();
        Run("key escape");
        Assert.True(MenuManager.instance.ExitPanel.activeSelf);
        Run("MenuManager.ExitPanelNoButtonPress");
        Assert.False(MenuManager.instance.ExitPanel.activeSelf);
        Run("MenuManager.YesExitGame");
        Assert.True(Engine.HasQuit);
        // The exit counter was 0 on this fresh game and the offline exit leaves it there.
        Assert.Equal(0, Preferences.gameExitCounter);

        // Each pass restarts on the saved counter and quits online; on the third exit the
        // interstitial is shown and the counter goes back to 0.
        for (int exit = 1; exit <= 3; exit++)
        {
            Start();
            Online();
            Run("MenuManager.YesExitGame");
            Assert.True(Engine.HasQuit);
        }
        // Start replaces the captured output on every pass, so the interstitial found here was
        // printed during the third exit.
        Assert.Contains("[ads] interstitial", Said());
        Assert.Equal(0, Preferences.gameExitCounter);
    }

    [Fact]
    public void LevelListShowsUnlockedThemesPagesAndOpensATheme()
    {
        Menu();
        // The theme is set after Menu has started the game; Start saves it and restarts, so the
        // list is built from it: the second entry is playable with its first child hidden, and
        // Theme3 stays disabled.
        Preferences.unlockedTheme = 2;
        Start();
        Assert.True(MenuManager.instance.listOfLevels[1].interactable);
        Assert.False(MenuManager.instance.listOfLevels[1].transform.GetChild(0).gameObject.activeSelf);
        Assert.Contains("Theme3 (disabled)", Player.Show());
        ScriptSnap snap = (ScriptSnap)UnityEngine.Object.FindObjectsOfType(typeof(ScriptSnap))[0];
        RectTransform content = (RectTransform)snap.transform.GetChild(0).GetChild(0);
        // Pages are 600 wide: two Next presses slide the content to -1200 within the 0.8 s wait,
        // showing the previous button, and one Previous brings it back to -600.
        Run("ScriptSnap.Next");
        Run("ScriptSnap.Next");
        Wait(0.8f);
        Assert.Equal(-1200, content.anchoredPosition.x);
        Assert.True(snap.transform.Find("prevButton").gameObject.activeSelf);
        Run("ScriptSnap.Previous");
        Wait(0.8f);
        Assert.Equal(-600, content.anchoredPosition.x);
        Run("MenuManager.OpenThisScene Theme2");
        Assert.Contains("scene: Theme2", Player.Show());
    }

    [Fact]
    public void DailyBonusOnFirstLaunchThenOncePerDayWithItsTimer()
    {
        Menu();
        Assert.True(DailyBonusScreen.instance.DailyBonusPanel.activeSelf);
        // The first collect takes the 5,000 start to 6,999 and gives 2 spins.
        Run("DailyBonusScreen.CollectDailyBonus");
        Assert.Equal((6999L, 2), (Preferences.Credits, Preferences.spinWheel));

        Start();
        Assert.False(DailyBonusScreen.instance.DailyBonusPanel.activeSelf);
        Assert.StartsWith("23:59:", DailyBonusScreen.instance.bonusTimer.text);

        // With the first login two days back and the last bonus a full day back, the next bonus is
        // due at once and pays 2,999 and 3 spins.
        Preferences.firstTimeLoginDate = Ago(48);
        Preferences.lastDailyBonusDate = Ago(24);
        Start();
        Assert.True(DailyBonusScreen.instance.DailyBonusPanel.activeSelf);
        Run("DailyBonusScreen.CollectDailyBonus");
        Assert.Equal((6999L + 2999, 2 + 3), (Preferences.Credits, Preferences.spinWheel));

        // The countdown opens the next bonus when it runs out, a second or so from now.
        Preferences.firstTimeLoginDate = Ago(72);
        // The last bonus is dated 1.5 s short of a full day ago, so it falls due 1.5 s after this
        // line; the date check reads the wall clock, so the thread sleeps 1.6 s before the Wait
        // gives the countdown frames in which to open the panel.
        Preferences.lastDailyBonusDate = DateTime.Now.AddSeconds(1.5).AddHours(-24).ToString();
        Start();
        Assert.False(DailyBonusScreen.instance.DailyBonusPanel.activeSelf);
        System.Threading.Thread.Sleep(1600);
        Wait(3f);
        Assert.True(DailyBonusScreen.instance.DailyBonusPanel.activeSelf);
        Assert.Equal(3, Preferences.lastDailyBonusNumber);
    }

    [Fact]
    public void BonusWheelPaysItsPrizeAndRefusesWithNoSpinsLeft()
    {
        Menu();
        Run("DailyBonusScreen.CollectDailyBonus");
        Start();
        // The wheel is looked up again after each Start, because a restart builds new scene
        // objects.
        SpinWheel wheel = (SpinWheel)UnityEngine.Object.FindObjectsOfType(typeof(SpinWheel))[0];
        Run("SpinWheel.SpinButtonPress");
        Assert.Equal(1, Preferences.spinWheel);
        Wait(8.5f);
        Assert.True(wheel.WinningPanel.activeSelf);
        // The winning text has one character before the number, so Substring(1) leaves the amount,
        // which must be one of the wheel's prize values.
        long prize = long.Parse(wheel.winningAmountText.text.Substring(1));
        Assert.Contains((int)prize, wheel.prize);
        // The prize reaches the saved balance and the gold display's target only after a further
        // delay, hence the 4 s wait.
        Wait(4f);
        Assert.Equal(6999 + prize, Preferences.Credits);
        Assert.Equal(6999 + prize, BESetting.Gold.Target());

        // With no spins left, a press followed by a full wheel's time must leave the button
        // disabled, show no win panel and pay nothing.
        Preferences.spinWheel = 0;
        Start();
        wheel = (SpinWheel)UnityEngine.Object.FindObjectsOfType(typeof(SpinWheel))[0];
        Run("SpinWheel.SpinButtonPress");
        Wait(9f);
        Assert.False(wheel.spinButton.interactable);
        Assert.False(wheel.WinningPanel.activeSelf);
        Assert.Equal(6999 + prize, Preferences.Credits);
    }

    [Fact]
    public void WheelAdGivesThreeSpinsOnlineAndShowsTheLoadingAndNoInternetScreens()
    {
        Menu();
        // A fresh game has 0 spins; offline, the ad is refused with the no-internet screen and
        // grants none.
        Run("SpinWheel.WatchAdsForWheel");
        Assert.True(LoadingScript.instance.NoInternetScreen.activeSelf);
        Assert.Equal(0, Preferences.spinWheel);

        Online();
        ((SpinWheel)UnityEngine.Object.FindObjectsOfType(typeof(SpinWheel))[0]).WatchAdsForWheel();
        Assert.True(LoadingScript.instance.LoadingPanel.activeInHierarchy);
        Assert.False(LoadingScript.instance.NoInternetScreen.activeSelf);
        // The reward arrives within 0.1 s: 3 spins, with the loading panel closed again.
        Wait(0.1f);
        Assert.Equal(3, Preferences.spinWheel);
        Assert.False(LoadingScript.instance.LoadingPanel.activeSelf);
        LoadingScript.instance.OpenNoInternetScreen();
        Assert.True(LoadingScript.instance.NoInternetScreen.activeInHierarchy);
    }

    [Fact]
    public void MysteryBoxesOpenInOrderAndPayTheirBonus()
    {
        Menu();
        Run("MystryBoxScript.OpenMysteryBoxPanel");
        Assert.False(MystryBoxScript.instance.mysterBoxPanel.activeSelf);
        Assert.True(LoadingScript.instance.NoInternetScreen.activeSelf);

        Online();
        Run("MystryBoxScript.OpenMysteryBoxPanel");
        Assert.True(MystryBoxScript.instance.mysterBoxPanel.activeSelf);
        // Each box's open button is checked active before it is pressed, in the order 0, 1, 2,
        // with 6 s for each opening to finish.
        for (int box = 0; box < 3; box++)
        {
            Assert.True(MystryBoxScript.instance.openButtonParent.GetChild(box).gameObject.activeSelf);
            Run("MystryBoxScript.OpenBoxButtonPress " + box);
            Wait(6f);
        }
        // After the third box the counter wraps to 0; the test takes the boxes to pay 100, 300 and
        // 777 on the 5,000 start, and what is left over is the bonus, one of four amounts.
        Wait(3f);
        Assert.Equal(0, Preferences.lastMysteryBoxOpened);
        long bonus = Preferences.Credits - (5000 + 100 + 300 + 777);
        Assert.Contains((int)bonus, new[] { 1000, 2500, 3000, 4000 });
        Assert.Equal(Preferences.Credits, BESetting.Gold.Target());
    }

    [Fact]
    public void OutOfCoinsPanelLeadsToTheShop()
    {
        Menu();
        Run("MenuManager.OpenOutOfCoinsPanel");
        // The out-of-coins panel belongs to the mystery box script and the shop panel to the shop
        // manager; going to the shop closes the first and opens the second.
        Assert.True(MystryBoxScript.instance.OutOfCoinsPanel.activeSelf);
        Run("MystryBoxScript.OpenShopPanel");
        Assert.False(MystryBoxScript.instance.OutOfCoinsPanel.activeSelf);
        Assert.True(ShopManager.instance.ShopPanel.activeSelf);
        Run("ShopManager.CloseShopPanel");
        Assert.False(ShopManager.instance.ShopPanel.activeSelf);
    }

    [Fact]
    public void SpecialOfferShowsTheDaysOfferCountsDownAndAnUnpaidBuyGrantsNothing()
    {
        Menu();
        Run("SpecialOfferScript.OpenSpecialOfferScreen");
        string shown = Player.Show();
        Assert.Contains("currentOfferCoinsText: 1,000,000", shown);
        Assert.Contains("offerTitleText: FIRST DAY DEAL", shown);
        // Only the timer's leading digits are matched, since some seconds pass before this read:
        // 23:59:5 covers 23:59:50 to 23:59:59.
        Assert.Contains("offerTimerText: 23:59:5", shown);
        // Without AnswerPaidInTest(true) the store reports the offer as not paid, so nothing is
        // granted and no particle plays.
        Run("SpecialOfferScript.BuySpecialOfferButton");
        Assert.Contains("[store] special_offer_0: not paid", Said());
        Assert.Equal(5000, Preferences.Credits);
        Assert.False(SpecialOfferScript.instance.purchaseCompleteParticle.activeSelf);
    }

    [Fact]
    public void SpecialOfferMovesToTheNextOfferEachDayAndWraps()
    {
        Menu();
        foreach (int expected in new[] { 1, 2, 3, 4, 0 })
        {
            // Dating the last offer 25 hours back makes each restart a new day, so the offer
            // number steps 1 to 4 and then wraps to 0 after five offers.
            Preferences.firstTimeOfferDate = Ago(30);
            Preferences.lastOfferDate = Ago(25);
            Start();
            Assert.Equal(expected, Preferences.lastOfferNumber);
        }
        // With the dates left as the last restart stored them, the restart falls within the same
        // day and the number stays at 0.
        Start();
        Assert.Equal(0, Preferences.lastOfferNumber);
    }

    [Fact]
    public void PaidSpecialOfferAddsItsCoins()
    {
        Menu();
        Billing.Store.AnswerPaidInTest(true);
        Run("SpecialOfferScript.OpenSpecialOfferScreen");
        Run("SpecialOfferScript.BuySpecialOfferButton");
        // The paid offer adds its 1,000,000 coins to the 5,000 start.
        Assert.Equal(1005000, Preferences.Credits);
        Assert.True(SpecialOfferScript.instance.purchaseCompleteParticle.activeSelf);
    }

    [Fact]
    public void MoreGamesOpensItsPage()
    {
        Menu();
        Run("MenuManager.MoreGamesButton");
        Assert.Contains("[url] https://example.com/more-games", Said());
    }

    [Fact]
    public void GameTimerShowsAnInterstitialBackInTheMenuAfterThreeMinutesOfPlay()
    {
        Theme();
        // One minute of play is short of the three-minute mark, so going home shows no ad and
        // leaves the timer running.
        Wait(60f);
        Run("SceneSlotGame.GoToHome");
        Assert.DoesNotContain("[ads] interstitial", Said());
        Assert.True(AdsManager.instance.isGameTimerStarted);
        Run("MenuManager.OpenThisScene Theme1");
        // 181 s alone passes three minutes, so the next trip home shows the interstitial and stops
        // the timer.
        Wait(181f);
        Run("SceneSlotGame.GoToHome");
        Assert.Contains("[ads] interstitial", Said());
        Assert.False(AdsManager.instance.isGameTimerStarted);
    }
}
