/*
 * Stand-in for the engine's (UnityEngine's) audio: clips with a name and a length, and a source
 * that prints each clip it starts and plays for the clip's length in unscaled time.
 */
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        private bool playing;
        private float startTime;

        public bool isPlaying => playing && clip != null && (loop || Time.unscaledTime - startTime < clip.length);

        public void Play()
        {
            playing = true;
            startTime = Time.unscaledTime;
            Print(clip, volume);
        }

        public void Stop() => playing = false;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Print(clip, volume * volumeScale);

        private static void Print(AudioClip clip, float volume)
        {
            if (clip != null)
                Console.WriteLine("Sound: " + clip.name + (volume == 1 ? "" : " (volume " + volume + ")"));
        }
    }
}
