/*
 * Wraps each setting in a static property that reads PlayerPrefs on every get and writes it on
 * every set, so nothing is cached and every scene sees the same values. Flags and counters use
 * GetInt and SetInt. The coin count and experience are stored as text and parsed as long, so they
 * can go past the int range. A key that was never set reads as 0, as an empty string, or as the
 * default given in its getter.
 */
using UnityEngine;

/// <summary>
/// The saved settings and progress, each under its own name in PlayerPrefs. Statuses are 0 for on;
/// dates are kept as DateTime.ToString() texts.
/// </summary>
public static class Preferences
{
	/// <summary>
	/// With no stored value GetInt gives 0, so music, sound and push all start on.
	/// </summary>
	public static int musicStatus { get { return PlayerPrefs.GetInt("musicStatus"); } set { PlayerPrefs.SetInt("musicStatus", value); } }
	public static int soundStatus { get { return PlayerPrefs.GetInt("soundStatus"); } set { PlayerPrefs.SetInt("soundStatus", value); } }
	public static int pushStatus { get { return PlayerPrefs.GetInt("pushStatus"); } set { PlayerPrefs.SetInt("pushStatus", value); } }

	/// <summary>
	/// A new player starts with 5000 coins; a stored text that is not a whole number makes
	/// long.Parse throw on every read.
	/// </summary>
	public static long Credits { get { return long.Parse(PlayerPrefs.GetString("Credits", "5000")); } set { PlayerPrefs.SetString("Credits", value.ToString()); } }

	/// <summary>
	/// Level and unlocked theme start at 1 rather than 0 when unset.
	/// </summary>
	public static int playerlevel { get { return PlayerPrefs.GetInt("playerlevel", 1); } set { PlayerPrefs.SetInt("playerlevel", value); } }
	public static long playerxp { get { return long.Parse(PlayerPrefs.GetString("playerxp", "0")); } set { PlayerPrefs.SetString("playerxp", value.ToString()); } }
	public static int unlockedTheme { get { return PlayerPrefs.GetInt("unlockedTheme", 1); } set { PlayerPrefs.SetInt("unlockedTheme", value); } }

	public static int rateAndReviewCounter { get { return PlayerPrefs.GetInt("rateAndReviewCounter"); } set { PlayerPrefs.SetInt("rateAndReviewCounter", value); } }
	public static int removeAds { get { return PlayerPrefs.GetInt("removeAds"); } set { PlayerPrefs.SetInt("removeAds", value); } }
	public static int gameExitCounter { get { return PlayerPrefs.GetInt("gameExitCounter"); } set { PlayerPrefs.SetInt("gameExitCounter", value); } }
	public static int spinWheel { get { return PlayerPrefs.GetInt("spinWheel"); } set { PlayerPrefs.SetInt("spinWheel", value); } }

	public static int lastOfferNumber { get { return PlayerPrefs.GetInt("lastOfferNumber"); } set { PlayerPrefs.SetInt("lastOfferNumber", value); } }
	public static int firstTimeOffer { get { return PlayerPrefs.GetInt("firstTimeOffer"); } set { PlayerPrefs.SetInt("firstTimeOffer", value); } }
	/// <summary>
	/// An unset date reads as an empty string rather than as a date text.
	/// </summary>
	public static string firstTimeOfferDate { get { return PlayerPrefs.GetString("firstTimeOfferDate"); } set { PlayerPrefs.SetString("firstTimeOfferDate", value); } }
	public static string lastOfferDate { get { return PlayerPrefs.GetString("lastOfferDate"); } set { PlayerPrefs.SetString("lastOfferDate", value); } }

	public static int lastDailyBonusNumber { get { return PlayerPrefs.GetInt("lastDailyBonusNumber"); } set { PlayerPrefs.SetInt("lastDailyBonusNumber", value); } }
	public static string lastDailyBonusDate { get { return PlayerPrefs.GetString("lastDailyBonusDate"); } set { PlayerPrefs.SetString("lastDailyBonusDate", value); } }
	public static int firstTimeStarted { get { return PlayerPrefs.GetInt("firstTimeStarted"); } set { PlayerPrefs.SetInt("firstTimeStarted", value); } }
	public static string firstTimeLoginDate { get { return PlayerPrefs.GetString("firstTimeLoginDate"); } set { PlayerPrefs.SetString("firstTimeLoginDate", value); } }

	public static int lastMysteryBoxOpened { get { return PlayerPrefs.GetInt("lastMysteryBoxOpened"); } set { PlayerPrefs.SetInt("lastMysteryBoxOpened", value); } }
	public static int firstTimePromo { get { return PlayerPrefs.GetInt("firstTimePromo"); } set { PlayerPrefs.SetInt("firstTimePromo", value); } }
}//Preferences...
