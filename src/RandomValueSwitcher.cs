/*
 * A value picked at random between minValue and maxValue that switches to a new random value
 * after random intervals between minSwitchTime and maxSwitchTime. Initialize picks the first value
 * and interval; Update counts the interval down by the frame time.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class RandomValueSwitcher
{
    public float minValue;
    public float maxValue = 1f;
    public float minSwitchTime = 1f;
    public float maxSwitchTime = 2f;

    private Countdown switchCountdown;

    public float CurrentValue { get; private set; }

    public void Initialize()
    {
        Switch();
    }

    public void Update()
    {
        if (switchCountdown.Update())
        {
            Switch();
        }
    }

    private void Switch()
    {
        CurrentValue = Random.Range(minValue, maxValue);
        switchCountdown = new Countdown(Random.Range(minSwitchTime, maxSwitchTime));
    }
}
