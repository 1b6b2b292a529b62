using UnityEngine;
using UnityEngine.Events;

namespace BE
{
/// <summary>
/// We add TestItem for statistic and debug
/// </summary>
public class TestItem
{
	public int ID; // symbol id per 0-9
	public int Hit; //hit count
	public float Bet; //Bet
	public double WinGold; // win gold per symbol

	public TestItem(int _ID)
	{
		ID = _ID;
		Hit = 0;
		Bet = 0.0f;
		WinGold = 0.0;
	}
}
}
