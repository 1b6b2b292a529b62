using UnityEngine;
using System.Collections.Generic;

namespace BE
{
/// <summary>
/// Current running game result state container and some useful function
/// </summary>
public class GameResult
{
	/// <summary>
	/// Win of the current game that has not been collected yet; can go up or down through the
	/// double game.
	/// </summary>
	public double GameWin;

	public double SpinWin;
	public int NewFreeSpinCount;
	public int FreeSpinCount;
	public int FreeSpinTotalCount;
	public double FreeSpinTotalWins;
	public int FreeSpinAccumCount;
	public double FreeSpinAccumWins;

	public List<WinItem> Wins = new List<WinItem>();
	public int Line;

	public float RealBet;
	public double TotalBet;

	public List<TestItem> TestSymbols = new List<TestItem>();
	public List<TestItem> TestLines = new List<TestItem>();

    /// <summary>
    /// reset game
    /// </summary>
	public void ResetGame()
	{
		GameWin = 0.0;
		ResetSpin();
		FreeSpinCount = 0;
		FreeSpinTotalCount = 0;
		FreeSpinTotalWins = 0.0;
		FreeSpinAccumCount = 0;
		FreeSpinAccumWins = 0.0;
	}

    /// <summary>
    /// reset spintime
    /// </summary>
	public void ResetSpin()
	{
		SpinWin = 0.0;
		Wins.Clear();
		NewFreeSpinCount = 0;
	}

	public void Spin()
	{
		// Once the count passes the total, the free spin round is over and its counters are
		// cleared before the next spin.
		if (FreeSpinCount > FreeSpinTotalCount)
		{
			FreeSpinCount = 0;
			FreeSpinTotalCount = 0;
			FreeSpinTotalWins = 0.0;
		}
	}

    /// <summary>
    /// check free spin available or not
    /// </summary>
    /// <returns></returns>
	public bool InFreeSpin()
	{
		// A round is active while a total is set and the count has not passed it, so the last spin
		// counts when FreeSpinCount equals FreeSpinTotalCount.
		return (FreeSpinTotalCount == 0 || FreeSpinCount > FreeSpinTotalCount) ? false : true;
	}
}
}
