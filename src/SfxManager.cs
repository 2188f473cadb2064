/*
 * Holds the game's sound clips and gives each event one parameterless play method, so menus and
 * tiles trigger sounds without handling clips. Single clips and clip arrays both go through
 * PlaySound from SfxManagerBase. The falling sound instead gets its own audio source, created in
 * Awake, which PlayFalling switches on and off.
 */
using UnityEngine;

public class SfxManager : SfxManagerBase<SfxManager>
{
    [SerializeField]
    private AudioClipWithVolume buttonHovered;
    [SerializeField]
    private AudioClipWithVolume buttonClicked;

    [SerializeField]
    private AudioClipWithVolume[] stoneFall;
    [SerializeField]
    private AudioClipWithVolume[] lavaFall;
    [SerializeField]
    private AudioClipWithVolume[] step;
    [SerializeField]
    private AudioClipWithVolume falling;
    [SerializeField]
    private AudioClipWithVolume[] eatDirt;
    [SerializeField]
    private AudioClipWithVolume[] eatFood;
    [SerializeField]
    private AudioClipWithVolume[] die;
    [SerializeField]
    private AudioClipWithVolume levelDone;
    [SerializeField]
    private AudioClipWithVolume levelStart;

    /// <summary>
    /// Kept separate from one-shot playback so the falling sound can be started and stopped to
    /// follow state rather than fired once.
    /// </summary>
    private AudioSource loopedSoundFalling;

    /// <summary>
    /// Reading tells whether that source is playing; setting true or false starts or stops it.
    /// </summary>
    public bool PlayFalling
    {
        get { return IsAudioSourcePlaying(loopedSoundFalling); }
        set { SetAudioSourcePlaying(loopedSoundFalling, value); }
    }

    protected override void Awake()
    {
        base.Awake();
        loopedSoundFalling = CreateAudioSource(falling);
    }

    public void PlayButtonClicked()
    {
        PlaySound(buttonClicked);
    }

    public void PlayButtonHovered()
    {
        PlaySound(buttonHovered);
    }

    public void PlayStoneFall()
    {
        PlaySound(stoneFall);
    }

    public void PlayLavaFall()
    {
        PlaySound(lavaFall);
    }

    public void PlayStep()
    {
        PlaySound(step);
    }

    public void PlayEatDirt()
    {
        PlaySound(eatDirt);
    }

    public void PlayEatFood()
    {
        PlaySound(eatFood);
    }

    public void PlayDie()
    {
        PlaySound(die);
    }

    public void PlayLevelDone()
    {
        PlaySound(levelDone);
    }

    public void PlayLevelStart()
    {
        PlaySound(levelStart);
    }
}
