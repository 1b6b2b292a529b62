using UnityEngine;
using BE;

namespace BE
{
/// <summary>
/// This class contain information of a symbol
/// </summary>
[System.Serializable]
public class Symbol
{
	/// <summary>
	/// Filled from Resources in BaseSet; null when nothing is found at the path, in which case no
	/// pool is made.
	/// </summary>
	public GameObject prfab;    //Symbol Prefab
	public SymbolType type;     // bonus,scatter,wild, etc

    public bool frequencyPerReel; // if each reel has a different frequency for this symbol
    /// <summary>
    /// Ten entries, one per reel; reels past 10 are not supported.
    /// </summary>
    public int[] frequency = new int[10]; // how many time this symbol will appear on reels
    /// <summary>
    /// Ten entries; index n holds the pay for n + 1 matches.
    /// </summary>
    public int[] reward = new int[10]; // this symbol's reward when 1,2,3,4,5 appear on each lines, respectively

    // contructor for the symbol with different frequency on each reel
    public Symbol(string _path, SymbolType _type, string _frequency, string _reward)
    {
        BaseSet(_path, _type, _reward);

        frequencyPerReel = true;
        // Needs at least ten comma-separated integers; fewer throws on index and non-numbers throw
        // on parse.
        string[] aTemp = _frequency.Split(',');
        for (int j = 0; j < 10; j++)
        {
            frequency[j] = int.Parse(aTemp[j]);
        }
    }

    // constructor for the symbol with the same frequency on all reels
    public Symbol(string _path, SymbolType _type, int _frequency, string _reward)
	{
		BaseSet (_path, _type, _reward);

		frequencyPerReel = false;
		for (int j = 0; j < 10; j++)
		{
			frequency[j] = _frequency;
		}
	}

    /// <summary>
    /// This function is called when symbol' constructor is called
    /// </summary>
	private void BaseSet(string _path, SymbolType _type, string _reward)
	{
		type = _type;
		SetPrefab((GameObject)Resources.Load(_path, typeof(GameObject)));
		string[] oTemp = _reward.Split(',');
		// Up to ten values are read; extra ones overflow the array and missing ones stay 0.
		for (int j = 0; j < oTemp.Length; j++)
		{
			reward[j] = int.Parse(oTemp[j]);
		}
	}

    // check if it's a wild card or not
	public bool IsWild()
	{
		if ((type == SymbolType.Wild) || (type == SymbolType.Wild2X) || (type == SymbolType.Wild3X))
		{
			return true;
		}
		return false;
	}
	
    /// <summary>
    /// set prefab for symbols
    /// </summary>
	public void SetPrefab(GameObject go)
	{
		prfab = go;
		if (go != null)
		{
			// Preloads 20 pooled copies of the prefab so reels can take symbols without
			// instantiating during a spin.
			BEObjectPool.AddPoolItem(go, 20);
		}
    }
}
}
