/*
 * Plays the table sound effects and the device vibration, each through its own Inspector-assigned
 * AudioSource. Every Play method checks SoundEnable first, and PlayVibration checks
 * VibrationEnable, so the two flags gate all output from this class.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource audioChipsMove;
    public AudioSource audioPack;
    public AudioSource audioTurnNotification;
    public AudioSource audioOpenCard;
    public AudioSource audioCardShuffle;
    public AudioSource audioWinner;

    private bool _soundEnable = true;
    private bool _vibrationEnable = true;

    public static SoundManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void PlayChipsMoveAudio()
    {
        if (SoundEnable) audioChipsMove.Play();
    }

    public void PlayPackAudio()
    {
        if (SoundEnable) audioPack.Play();
    }

    public void PlayTurnNotificationAudio()
    {
        if (SoundEnable) audioTurnNotification.Play();
    }

    public void PlayOpenCardAudio()
    {
        if (SoundEnable) audioOpenCard.Play();
    }

    public void PlayCardShuffleAudio()
    {
        if (SoundEnable) audioCardShuffle.Play();
    }

    public void PlayWinnerAudio()
    {
        if (SoundEnable) audioWinner.Play();
    }

    public void PlayVibration()
    {
        if (VibrationEnable) Handheld.Vibrate();
    }

    /// <summary>
    /// Turning a flag off only blocks later Play calls; it does not stop a clip that is already
    /// playing.
    /// </summary>
    public bool SoundEnable { get { return _soundEnable; } set { _soundEnable = value; } }
    public bool VibrationEnable { get { return _vibrationEnable; } set { _vibrationEnable = value; } }
}
