/*
 * Plays a theme's slot scene through the Play helpers, fixing the reels with Reels or Spin so that
 * each result is known, and checks bets, wins, free spins, bonuses, panels, sounds and layout
 * against the shown screen, the printed output and the saved Preferences. Theme starts a fresh
 * game with 5,000 coins and opens Theme1; Spin fixes the symbols, presses spin and waits 2.1 s for
 * all five reels to stop. A win waits in gameResult until collect moves it to the saved credits,
 * so tests that spin more than once collect and wait between spins.
 */
using BE;
using UnityEngine;
using Xunit;
using static Play;

// The slot scene's jobs and the rules they rest on. Symbols: 0 Cherry, 1 Lemon, 2 Orange, 3 Plum,
// 4 Bell, 5 Bar, 6 Seven, 7 Wild, 8 Scatter.
public class SlotTests
{
    static SlotGame Slot { get { return SlotGame.instance; } }
    static SceneSlotGame Scene { get { return SceneSlotGame.instance; } }
    /// <summary>
    /// Five different ordinary symbols, one per reel, so every line reads 0, 1, 2, 3, 4, no run
    /// forms and a spin pays nothing.
    /// </summary>
    static readonly int[] NoWin = { 0, 1, 2, 3, 4 };

    [Fact]
    public void SpinTakesTheBetStopsReelByReelAndPaysAfterCollect()
    {
        Theme();
        Reels(0, 0, 0, 0, 0);
        Run("SceneSlotGame.OnButtonSpin");
        // The default total bet of 10 leaves the gold as soon as spin is pressed.
        Assert.Equal(4990, Slot.Gold);
        Wait(1.5f);
        // The reels stop one after another: three have stopped 1.5 s in, and all five by 2.1 s.
        Assert.Equal(3, Said().Split("REELSTOP").Length - 1);
        Wait(0.6f);
        string shown = Player.Show();
        Assert.Contains("  Cherry    Cherry    Cherry    Cherry    Cherry", shown);
        Assert.Contains("CollectButton", shown);
        // Five cherries win 400 at this bet; the saved credits stay at 4,990 until collect adds
        // the win, giving 5,390.
        Assert.Equal(400, Slot.gameResult.GameWin, 3);
        Assert.Equal(4990, Preferences.Credits);
        Run("SceneSlotGame.OnCollectButtonPress");
        Assert.Equal(5390L, Preferences.Credits);
        Assert.Equal(5390, Slot.Gold, 3);
        Assert.Contains("textGold: 5,390", Player.Show());
    }

    [Fact]
    public void WinGradesByMultipleOfTheBet()
    {
        Theme();
        Slot.LineSet(1);
        // With one line and a bet of 10, these runs win 20, 100, 150 and 400, that is 2, 10, 15
        // and 40 times the bet, and each grade is expected to show its own box and sound.
        int[][] reels = { new[] { 0, 0, 1, 1, 1 }, new[] { 2, 2, 2, 1, 1 }, new[] { 0, 0, 0, 0, 1 }, new[] { 0, 0, 0, 0, 0 } };
        string[] boxes = { "NormalWinBox", "SpecialWinBox", "BigWinBox", "MegaWinBox" };
        string[] sounds = { "NORMALWIN", "SPECIALWIN", "BIGWIN", "MEGAWIN" };
        for (int i = 0; i < 4; i++)
        {
            Said();
            Spin(reels[i]);
            Assert.Contains(boxes[i], Player.Show());
            Assert.Contains("[sound] " + sounds[i], Said());
            Run("SceneSlotGame.OnCollectButtonPress");
            Wait(4f);
        }
        // Four bets of 10 are taken and the four collected wins added.
        Assert.Equal(5000 - 40 + 20 + 100 + 150 + 400, Preferences.Credits);
    }

    [Fact]
    public void LinesPayTheirLeadingRunWithWildsAndScattersBreakingIt()
    {
        Theme();
        Slot.LineSet(1);
        // The wilds count as cherries, so the leading run is four cherries, 15 times the bet of
        // 10; the lemon on the last reel ends it.
        Spin(0, 7, 7, 0, 1);
        Assert.Equal(15 * 10, Slot.gameResult.SpinWin, 3);
        Run("SceneSlotGame.OnCollectButtonPress");
        Wait(4f);
        // The scatter on the middle reel cuts the run after two cherries, worth 2 times the bet;
        // the cherries past it are not counted.
        Spin(0, 0, 8, 0, 0);
        Assert.Equal(2 * 10, Slot.gameResult.SpinWin, 3);
        Run("SceneSlotGame.OnCollectButtonPress");
        Wait(4f);
        // A scatter on the first reel starts no line win, and two scatters give no free spins.
        Spin(8, 7, 8, 1, 1);
        Assert.Equal(0, Slot.gameResult.SpinWin);
        Assert.Equal(0, Slot.gameResult.NewFreeSpinCount);
    }

    [Fact]
    public void OutOfCoinsOpensItsPanelAndChargesNothing()
    {
        Theme();
        // Credits are lowered after the scene has loaded its 5,000 gold, so the spin is refused on
        // the saved 5 coins while the scene's gold is left as it was.
        Preferences.Credits = 5;
        Run("SceneSlotGame.OnButtonSpin");
        Assert.True(MystryBoxScript.instance.OutOfCoinsPanel.activeSelf);
        Assert.Equal(5000, Slot.Gold);
        Assert.Equal(5, Preferences.Credits);
    }

    [Fact]
    public void BetsStepWithinTheUnlockedBetsAndLinesAndMaxSetTheTop()
    {
        Menu();
        Preferences.playerlevel = 3;
        Start();
        Run("MenuManager.OpenThisScene Theme1");
        // At level 3 the unlocked bets are 10, 20 and 30 and the scene opens on the top one, so
        // plus starts disabled; minus stops at 10.
        Assert.Equal(30, Slot.TotalBet);
        Assert.False(Scene.betPlusButton.interactable);
        Run("SceneSlotGame.BetMinusButton");
        Run("SceneSlotGame.BetMinusButton");
        Assert.Equal(10, Slot.TotalBet);
        Assert.Contains("betMinusButton (disabled)", Player.Show());
        Run("SceneSlotGame.BetMinusButton");
        Assert.Equal(10, Slot.TotalBet);
        Run("SceneSlotGame.BetPlusButton");
        Assert.Equal(20, Slot.TotalBet);
        Run("SceneSlotGame.LinesMinusButton");
        Run("SceneSlotGame.LinesMinusButton");
        Assert.Equal(7, Slot.Line);
        Assert.False(Slot.transform.Find("Marker8").gameObject.activeSelf);
        Run("SceneSlotGame.OnButtonMaxLine");
        Assert.True(Slot.transform.Find("Marker9").gameObject.activeSelf);
        Run("SceneSlotGame.LinesPlusButton");
        Assert.Equal(9, Slot.Line);
        Run("SceneSlotGame.MaxButtonClick");
        Assert.Equal(30, Slot.TotalBet);
    }

    [Fact]
    public void HoldingSpinStartsAutoSpinUntilStop()
    {
        Theme();
        Reels(NoWin);
        // OnSpinButtonPressed is the press alone; by 1.1 s of holding it has turned into
        // auto-spin.
        Run("SceneSlotGame.OnSpinButtonPressed");
        Wait(1.1f);
        Assert.True(Scene.isAutoSpinOn);
        Assert.True(Scene.AutoPlayActiveButton.activeSelf);
        Wait(4.5f);
        // Stopping ends auto-spin and the spin under way; three spins of 10 were charged by then,
        // and the gold does not move in the next 3 s.
        Run("SceneSlotGame.StopSpinningButton");
        Assert.False(Scene.isAutoSpinOn);
        Assert.False(Scene.isSpinning);
        double gold = Slot.Gold;
        Wait(3f);
        Assert.Equal(gold, Slot.Gold);
        Assert.Equal(5000 - 3 * 10, gold);
    }

    [Fact]
    public void AutoSpinRunsTheCountSetOnTheSliderThenEnds()
    {
        Theme();
        Reels(NoWin);
        Run("SceneSlotGame.OpenAutoSpinPanel");
        Run("set SceneSlotGame.autoSpinSlider 3");
        Run("SceneSlotGame.AutoSpinPanelOkButton");
        // The counter reads 2 as soon as the first of the 3 spins is under way.
        Assert.Contains("autoSpinCounterText: 2", Player.Show());
        Wait(10f);
        Assert.False(Scene.isAutoSpinOn);
        Assert.False(Scene.autoSpinCounterPanel.activeSelf);
        Assert.Equal(5000 - 3 * 10, Preferences.Credits);
        Assert.True(Scene.SpinButton.activeSelf);
    }

    [Fact]
    public void ThreeScattersStartFreeSpinsThatRunByThemselvesWithoutCharge()
    {
        Theme();
        Spin(8, 8, 8, 1, 2);
        Assert.Equal(10, Slot.gameResult.NewFreeSpinCount);
        // The reels switch to the no-win set before the free spins begin, so the round neither
        // pays nor retriggers.
        Reels(NoWin);
        Wait(0.1f);
        Assert.True(Scene.FreeSpinBackground.activeSelf);
        Wait(2f);
        Assert.Contains("textInfo: Free Spin 1 of 10", Player.Show());
        Wait(25f);
        // The count ends one past the total, at 11 for 10 spins, once the round is over; the
        // credits show only the triggering spin's bet of 10 taken.
        Assert.Equal(11, Slot.gameResult.FreeSpinCount);
        Assert.False(Slot.gameResult.InFreeSpin());
        Assert.Equal(4990, Preferences.Credits);
    }

    [Fact]
    public void ScattersDuringFreeSpinsAddToTheRound()
    {
        Theme();
        Spin(8, 8, 8, 8, 1);
        // Four scatters give 15 free spins with the count at 1; five more on the next spin add 20,
        // bringing the total and the accumulated count to 35.
        Assert.Equal((1, 15), (Slot.gameResult.FreeSpinCount, Slot.gameResult.FreeSpinTotalCount));
        Reels(8, 8, 8, 8, 8);
        Wait(4.2f);
        Assert.Equal((2, 35, 35), (Slot.gameResult.FreeSpinCount, Slot.gameResult.FreeSpinTotalCount, Slot.gameResult.FreeSpinAccumCount));
    }

    [Fact]
    public void PaytableOpensAndTheBackKeyClosesItThenGoesHome()
    {
        Theme();
        Run("SceneSlotGame.OnButtonPayTable");
        Assert.True(Scene.paytablePanel.activeSelf);
        Assert.False(Scene.SlotPanel.activeSelf);
        Run("key escape");
        Assert.False(Scene.paytablePanel.activeSelf);
        Assert.True(Scene.SlotPanel.activeSelf);
        // With no panel open, back loads level 1, the main menu, just as level 0 was the splash.
        Run("key escape");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void DoubleGameMovesThePendingWinAndTheGold()
    {
        Theme();
        Spin(0, 0, 0, 0, 0);
        Run("SceneSlotGame.OnButtonDouble");
        Assert.True(UIDoubleGame.instance.DoubleGamePanel.activeSelf);
        // The colour draw decides the outcome, so both branches are checked: a win doubles the
        // pending 400 to 800 and raises the scene's gold by 400; a loss wipes the win and lowers
        // the gold by 400.
        Run("UIDoubleGame.OnButtonColor 0");
        bool won = UIDoubleGame.instance.textResult.text.Contains("you win");
        Assert.Equal(won ? 800 : 0, Slot.gameResult.GameWin, 3);
        Assert.Equal(won ? 5390 : 4590, Slot.Gold, 3);
        Wait(2.1f);
        Assert.False(UIDoubleGame.instance.DoubleGamePanel.activeSelf);
        // Collect then saves 4,990 plus whatever win is left.
        Run("SceneSlotGame.OnCollectButtonPress");
        Assert.Equal(won ? 5790 : 4990, Preferences.Credits);
    }

    [Fact]
    public void OptionsSwitchSoundAndMusic()
    {
        Theme();
        Assert.True(Camera.main.GetComponent<AudioSource>().enabled);
        Run("SceneSlotGame.OnButtonOption");
        Run("UISGOption.OnButtonMusic");
        Assert.False(Camera.main.GetComponent<AudioSource>().enabled);
        Run("UISGOption.OnButtonSound");
        Assert.Contains("textSound: Sound Off", Player.Show());
        Said();
        Spin(NoWin);
        Assert.DoesNotContain("[sound]", Said());
        // Switching the music source back on makes it play its clip, which prints the music sound
        // even with effects off.
        Run("UISGOption.OnButtonMusic");
        Assert.Contains("[sound] music", Said());
        Run("UISGOption.OnButtonClose");
        Assert.False(UISGOption.instance.OptionPanel.activeSelf);
    }

    [Fact]
    public void ShopPackAddsCoinsThatTheNextSpinKeeps()
    {
        Theme();
        Run("SceneSlotGame.OnButtonShop");
        Assert.True(Scene.ShopPanel.activeSelf);
        Run("SceneSlotGame.BuyCoinsPack 5000");
        Assert.False(Scene.ShopPanel.activeSelf);
        // The pack's 5,000 coins join the 5,000 start, and the next spin's bet of 10 comes off
        // that total, so the save after the spin keeps the purchase.
        Spin(NoWin);
        Assert.Equal(10000 - 10, Preferences.Credits);
    }

    [Fact]
    public void LevelUpPaysItsCoinsAndRaisesTheMaxBet()
    {
        Theme();
        Preferences.playerxp = 95;
        // The spin adds 10 XP: 95 + 10 passes the level-1 target of 100 and carries 5 over, and
        // level 2 pays 500 coins and raises the bet to 20.
        Spin(NoWin);
        Assert.Equal(2, Preferences.playerlevel);
        Assert.Equal(5, Preferences.playerxp);
        string shown = Player.Show();
        Assert.Contains("LevelUpPanel", shown);
        Assert.Contains("freeCoinsText: 500", shown);
        Assert.Contains("maxBetText: 20", shown);
        Assert.Equal(20, Slot.TotalBet);
        Run("PlayerData.ContinueLevelUpPanel");
        Assert.Equal(5000 - 10 + 500, Preferences.Credits);
    }

    [Fact]
    public void BetsAndXpTargetsFollowTheLevel()
    {
        Menu();
        Preferences.playerlevel = 11;
        // One XP short of level 11's target of 9,000, so UpdateLevel keeps the level; one more XP
        // in the slot scene gives level 12 with nothing carried over.
        Preferences.playerxp = 1000 * 9 - 1;
        Start();
        Assert.Equal(new long[] { 10, 20, 30, 40, 50, 100, 200, 300, 400, 500, 1000 }, PlayerData.data.unlocked_Bets);
        PlayerData.data.UpdateLevel();
        Assert.Equal(11, Preferences.playerlevel);
        Run("MenuManager.OpenThisScene Theme1");
        PlayerData.data.AddXP(1);
        PlayerData.data.UpdateLevel();
        Assert.Equal((12, 0), (Preferences.playerlevel, Preferences.playerxp));
        // Past level 36 the XP target outgrows an int; a balance past a float's precision stays whole.
        Preferences.playerlevel = 37;
        Preferences.Credits = 100000001;
        Start();
        Run("MenuManager.OpenThisScene Theme1");
        Assert.Equal(100000001, Slot.Gold);
        // Two adds of 1.2 billion make 2.4 billion, past int's maximum of 2,147,483,647, and
        // exactly level 37's target, so the level becomes 38 with 0 left.
        PlayerData.data.AddXP(1200000000);
        PlayerData.data.AddXP(1200000000);
        PlayerData.data.UpdateLevel();
        Assert.Equal(38, Preferences.playerlevel);
        Assert.Equal(0, Preferences.playerxp);
    }

    [Fact]
    public void RateAndReviewAsksAtLevelTwelveAndEighteen()
    {
        Menu();
        Preferences.playerlevel = 11;
        Preferences.playerxp = 100000;
        Start();
        Run("MenuManager.OpenThisScene Theme1");
        // With 100,000 XP against level 11's target of 9,000, UpdateLevel reaches level 12 and the
        // panel asks.
        PlayerData.data.UpdateLevel();
        Assert.True(RateAndReviewPanel.instance.Panel.activeSelf);
        Run("RateAndReviewPanel.RemindLaterButtonPressed");
        Assert.False(RateAndReviewPanel.instance.Panel.activeSelf);
        Preferences.playerlevel = 17;
        Preferences.playerxp = 1000000;
        PlayerData.data.UpdateLevel();
        Assert.True(RateAndReviewPanel.instance.Panel.activeSelf);
        Run("RateAndReviewPanel.RateUsButtonPressed");
        Assert.Contains("[url] itms-apps://", Said());
        Assert.Equal(2, Preferences.rateAndReviewCounter);
        // Once the player has rated, a later request leaves the panel closed.
        RateAndReviewPanel.instance.OpenRateAndReviewPanel();
        Assert.False(RateAndReviewPanel.instance.Panel.activeSelf);
    }

    [Fact]
    public void LevelTenUnlocksTheNextThemeWhosePlayNowOpensIt()
    {
        Menu();
        Preferences.playerlevel = 9;
        Preferences.playerxp = 100000;
        Start();
        Run("MenuManager.OpenThisScene Theme1");
        // The spin's XP lifts the level from 9 to 10, which unlocks Theme2 and saves it as the
        // unlocked theme.
        Spin(NoWin);
        Assert.True(Scene.UnlockNewThemePanel.activeSelf);
        Assert.Equal("Theme2", Scene.NewThemeUnlockedImage.sprite.name);
        Assert.Equal(2, Preferences.unlockedTheme);
        Run("SceneSlotGame.UnlockThemePlayNowButton");
        // Play Now loads Theme2, scene 3.
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void HomeGoesBackToTheMenuWhereTheManagersLiveOn()
    {
        Theme();
        SoundManager sound = SoundManager.instance;
        Run("SceneSlotGame.GoToHome");
        Assert.Contains("scene: MainMenu", Player.Show());
        // The menu keeps the sound manager made for the theme and creates no second one.
        Assert.Same(sound, SoundManager.instance);
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(SoundManager)));
    }

    [Fact]
    public void SpinSoundsPlayPerEvent()
    {
        Theme();
        Said();
        Spin(0, 0, 0, 0, 0);
        // The Said() call before the spin clears the output, so only the spin's sounds are
        // compared, in order: the click, the spin, one stop per reel and the mega win for five
        // cherries.
        Assert.Equal("[sound] BUTTONCLICK\n[sound] SPINING\n" + string.Concat(System.Linq.Enumerable.Repeat("[sound] REELSTOP\n", 5)) + "[sound] MEGAWIN\n", Said());
    }

    [Fact]
    public void LayoutFollowsTheScreensAspect()
    {
        // Each Menu call sets the aspect and starts a fresh game. At the two narrower aspects the
        // settings panel shrinks to 0.9; at 4:3 the slot panel does too, the line markers move in
        // from ±520 to ±455 and the spin button rises from -420 to -380.
        Menu(1.6f);
        Assert.Equal(new Vector3(0.9f, 0.9f, 1), MenuManager.instance.SettingsPanel.transform.localScale);
        Menu(4f / 3f);
        Run("MenuManager.OpenThisScene Theme1");
        Assert.Contains("line markers at x -455 and 455", Player.Show());
        Assert.Equal(0.9f, Scene.SlotPanel.transform.localScale.x);
        Assert.Equal(new Vector2(0, -380), Scene.SpinButton.GetComponent<RectTransform>().anchoredPosition);
        Menu();
        Assert.Equal(new Vector3(1, 1, 1), MenuManager.instance.SettingsPanel.transform.localScale);
        Run("MenuManager.OpenThisScene Theme1");
        Assert.Equal(-520, Slot.transform.Find("Marker1").GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(1f, Scene.SlotPanel.transform.localScale.x);
        Assert.Equal(new Vector2(0, -420), Scene.SpinButton.GetComponent<RectTransform>().anchoredPosition);
    }
}
