/*
 * Serializable record pairing a panel RectTransform with one Vector3 per aspect ratio.
 */
using UnityEngine;

[System.Serializable]
public class PanelPositions {

	public RectTransform panelTransform;
	public Vector3 ratio4_3;
	public Vector3 ratio16_9;

}// PanelPositions...
