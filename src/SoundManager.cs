/*
 * Plays the game's sound effects through a single object that persists across scenes. The first
 * copy to enable keeps itself and builds a child source for the reel-spin loop. Any later copy
 * destroys its own object. One-shot sounds are picked by matching the name passed in and played on
 * the main source. The spin loop plays on its own source so it can start and stop separately.
 * Playback only starts when Preferences.soundStatus is 0, and the sources exist only after
 * OnEnable has run.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first copy to enable; other scripts play sounds through it.
    /// </summary>
    public static SoundManager instance;

    //All Audio clips
    public AudioClip BIGWIN;
    public AudioClip MEGAWIN;
    public AudioClip SPECIALWIN;
    public AudioClip NORMALWIN;
    public AudioClip BUTTONCLICK;
    public AudioClip DAILYBONUS;
    public AudioClip SPINING;
    public AudioClip REELSTOP;
    public AudioClip CREDITSUPDATE;
    public AudioClip LEVELUP;
    public AudioClip BONUSWHEELSPINNING;
    public AudioClip INCREASEBET;
    public AudioClip DECREASEBET;

    private AudioSource audio;

    //Spinning sound audio source and game object
    private AudioSource spinningSource;
    private GameObject spinningAudioSourceObj;

    private void OnEnable()
    {
        if (null == instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            // One-shot sounds need an AudioSource on this same GameObject.
            audio = GetComponent<AudioSource>();

            //Setup Spinning audio source
            spinningAudioSourceObj = new GameObject();
            spinningAudioSourceObj.transform.parent = this.transform;
            spinningAudioSourceObj.AddComponent<AudioSource>();
            spinningAudioSourceObj.name = "SpinningAudioSource";
            spinningSource = spinningAudioSourceObj.GetComponent<AudioSource>();
            spinningSource.clip = SPINING;
            spinningSource.loop = true;
        }
        else
            Destroy(gameObject);
    }

    /// <summary>
    /// Used to play these particular sounds
    /// </summary>
    /// <param name="soundName"></param>
    public void PlayThisSound(string soundName)
    {
        //If Sound setting is on
        if (Preferences.soundStatus == 0)
        {
            audio.PlayOneShot(GetAudioClip(soundName));
        }
    }

    /// <summary>
    /// Used to play spinning sound
    /// </summary>
    public void PlaySpinningSound()
    {
        //If Sound setting is on
        if (Preferences.soundStatus == 0)
            spinningSource.Play();
    }

    /// <summary>
    /// Used to stop spinning sound
    /// </summary>
    public void StopSpinningSound()
    {
        // Stops without checking soundStatus, so a loop started earlier can still be silenced
        // after sound is turned off.
        spinningSource.Stop();
    }

    /// <summary>
    /// Checks substrings in a fixed order and returns the first match, so a name containing both
    /// "BigWin" and "MegaWin" gets BIGWIN.
    /// </summary>
    private AudioClip GetAudioClip(string soundName)
    {
        if (soundName.Contains("BigWin"))
            return BIGWIN;

        if (soundName.Contains("SpecialWin"))
            return SPECIALWIN;

        if (soundName.Contains("MegaWin"))
            return MEGAWIN;

        if (soundName.Contains("NormalWin"))
            return NORMALWIN;

        if (soundName.Contains("ButtonClick"))
            return BUTTONCLICK;

        if (soundName.Contains("SpinEnd"))
            return REELSTOP;

        if (soundName.Contains("Spinning"))
            return SPINING;

        if (soundName.Contains("CreditsUpdate"))
            return CREDITSUPDATE;

        if (soundName.Contains("LevelUp"))
            return LEVELUP;

        if (soundName.Contains("DailyBonus"))
            return DAILYBONUS;

        if (soundName.Contains("BonusWheel"))
            return BONUSWHEELSPINNING;

        if (soundName.Contains("IncreaseBet"))
            return INCREASEBET;

        if (soundName.Contains("DecreaseBet"))
            return DECREASEBET;


        // Names that match no key fall back to the click sound.
        return BUTTONCLICK;
    }
}
