using UnityEngine;

namespace BE
{
/// <summary>
/// This slot line class holds the slot positions and color of a payline
/// </summary>
[System.Serializable]
public class Line
{
	public Color color;
    /// <summary>
    /// Ten slots, though the constructor fills only the first five reels; the rest stay 0.
    /// </summary>
    public int[] Slots = new int[10];

	public Line(int s0, int s1, int s2, int s3, int s4, string strColor)
	{
        Slots[0] = s0;
        Slots[1] = s1;
        Slots[2] = s2;
        Slots[3] = s3;
        Slots[4] = s4;
		color = HexToColor(strColor);
	}

	public Color HexToColor(string hex)
	{
        // Expects six hex digits with no leading '#', e.g. "FF8000" gives r 255, g 128, b 0; alpha
        // is always opaque.
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
	}
}

/// <summary>
/// Marker is used to highlight Line and give information to the player
/// </summary>
[System.Serializable]
public class Marker
{
    public GameObject go; // GameObject of the marker
	public int index;  //marker ordinal number
    public UnityEngine.UI.Image image; //We will colorize marker, then we need Image component
	public UnityEngine.UI.Text text; //Marker ordinal number, We need to change the ordinal number number during the play

	public Marker(int _index, Line ld, GameObject _go)
	{
		index = _index;
		go = _go;
        image = go.GetComponent<UnityEngine.UI.Image>();
        // The marker prefab needs a child named "Text" with a Text component or this throws.
        text = go.transform.Find("Text").GetComponent<UnityEngine.UI.Text>();
		// Labels are one-based, so marker 0 reads "1".
		text.text = (index + 1).ToString();
	}
}
}
