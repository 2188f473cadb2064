/*
 * Plays the music across scenes: the menu song on a loop, the in-game playlist one song after
 * another, and the win music. Asking for what is already playing keeps it going.
 */
using UnityEngine;

public class MusicManager : PersistentSingletonMonoBehaviour<MusicManager>
{
    public AudioClip menuSong;
    public AudioClip[] ingamePlaylist;
    public AudioClip winSong;

    private AudioSource audioSource;
    private bool playingPlaylist;
    private int playlistIndex = -1;

    protected override void OnFirstLoad()
    {
        base.OnFirstLoad();

        audioSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlayMenuSong()
    {
        Play(menuSong, true);
    }

    public void PlayIngamePlaylist()
    {
        if (playingPlaylist)
        {
            return;
        }
        playingPlaylist = true;
        PlayNextSong();
    }

    public void PlayWin()
    {
        Play(winSong, false);
    }

    private void Update()
    {
        if (playingPlaylist && !audioSource.isPlaying)
        {
            PlayNextSong();
        }
    }

    private void PlayNextSong()
    {
        if (ingamePlaylist.Length == 0)
        {
            return;
        }
        playlistIndex = (playlistIndex + 1) % ingamePlaylist.Length;
        audioSource.clip = ingamePlaylist[playlistIndex];
        audioSource.loop = false;
        audioSource.Play();
    }

    private void Play(AudioClip song, bool loop)
    {
        playingPlaylist = false;
        if (audioSource.clip == song && audioSource.isPlaying)
        {
            return;
        }
        audioSource.clip = song;
        audioSource.loop = loop;
        audioSource.Play();
    }
}
