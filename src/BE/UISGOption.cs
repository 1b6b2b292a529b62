/*
 * Toggles the sound and music flags kept in Preferences from buttons on a panel, and rewrites the
 * two labels after each change. Show is static and goes through the instance set in Awake, so it
 * needs this component to have woken first. Each button flips its flag between 0 and 1 with 1 -
 * status.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BE
{
/// <summary>
/// The slot scene's options: sound and music on or off (status 0 is on).
/// </summary>
public class UISGOption : MonoBehaviour
{
	public static UISGOption instance;

	public GameObject OptionPanel;
	public Text textSound;
	public Text textMusic;

	void Awake()
	{
		instance = this;
	}

	public static void Show()
	{
		SoundManager.instance.PlayThisSound("ButtonClick");
		instance.OptionPanel.SetActive(true);
		instance.UpdateTexts();
	}

	public void OnButtonSound()
	{
		Preferences.soundStatus = 1 - Preferences.soundStatus;
		SoundManager.instance.PlayThisSound("ButtonClick");
		UpdateTexts();
	}

	public void OnButtonMusic()
	{
		SoundManager.instance.PlayThisSound("ButtonClick");
		Preferences.musicStatus = 1 - Preferences.musicStatus;
		// Music plays through the main camera's AudioSource, which is switched here so it stops or
		// starts at once; a main camera without that component makes this throw.
		Camera.main.GetComponent<AudioSource>().enabled = Preferences.musicStatus == 0;
		UpdateTexts();
	}

	public void OnButtonClose()
	{
		SoundManager.instance.PlayThisSound("ButtonClick");
		OptionPanel.SetActive(false);
	}

	void UpdateTexts()
	{
		textSound.text = Preferences.soundStatus == 0 ? "Sound On" : "Sound Off";
		textMusic.text = Preferences.musicStatus == 0 ? "Music On" : "Music Off";
	}
}
}
