/*
 * Plays sound effects. Awake adds the audio source that plays one-shot sounds; PlaySound plays a
 * clip at its volume, or one clip at random from an array. Sounds that are switched on and off get
 * their own looping source from CreateAudioSource.
 */
using UnityEngine;

public class SfxManagerBase<T> : SingletonMonoBehaviour<T> where T : SfxManagerBase<T>
{
    private AudioSource oneShotSource;

    protected virtual void Awake()
    {
        oneShotSource = gameObject.AddComponent<AudioSource>();
    }

    protected void PlaySound(AudioClipWithVolume sound)
    {
        if (sound.clip != null)
        {
            oneShotSource.PlayOneShot(sound.clip, sound.volume);
        }
    }

    protected void PlaySound(AudioClipWithVolume[] sounds)
    {
        if (sounds.Length > 0)
        {
            PlaySound(sounds[Random.Range(0, sounds.Length)]);
        }
    }

    protected AudioSource CreateAudioSource(AudioClipWithVolume sound)
    {
        var audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.clip = sound.clip;
        audioSource.volume = sound.volume;
        audioSource.loop = true;
        return audioSource;
    }

    protected bool IsAudioSourcePlaying(AudioSource audioSource)
    {
        return audioSource.isPlaying;
    }

    protected void SetAudioSourcePlaying(AudioSource audioSource, bool playing)
    {
        if (playing && !audioSource.isPlaying)
        {
            audioSource.Play();
        }
        else if (!playing && audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }
}
