/*
 * A sound clip with the volume it is played at.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioClipWithVolume
{
    public AudioClip clip;
    public float volume = 1f;
}
