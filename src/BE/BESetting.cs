using UnityEngine;

namespace BE
{
/// <summary>
/// The player's gold as shown everywhere, seeded from the saved credits; Save writes it back.
/// </summary>
public static class BESetting
{
	static BENumber gold;

	public static BENumber Gold
	{
		get { return gold ?? (gold = new BENumber(BENumber.IncType.NONE, "#,##0", 0, double.MaxValue, Preferences.Credits)); }
	}

	public static void Save()
	{
		Preferences.Credits = (long)Gold.Target();
		PlayerPrefs.Save();
	}
}
}
