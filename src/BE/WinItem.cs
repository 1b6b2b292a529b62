using UnityEngine;
using UnityEngine.Events;

namespace BE
{
//It will be used at earning line counting
[System.Serializable]
public class WinItem
{
    public int Line; //line to win
    public int SymbolIdx;
    public int Matches; //total symbols on line
    public double WinGold; //total win with bet
	
	public WinItem(int _Line, int _SymbolIdx, int _Matches, double _WinGold)
	{
		Line = _Line;
		SymbolIdx = _SymbolIdx;
		Matches = _Matches;
		WinGold = _WinGold;
	}
}
}
