/*
 * Counts a duration down to zero. It starts full. Update counts down by the frame time (or a given
 * time), stops at zero and returns true on the call that reaches zero; a call made while it
 * already stands at zero starts it over first. Percent is the share of the duration gone.
 */
using UnityEngine;

public class Countdown
{
    public float Duration { get; private set; }

    public float TimeLeft { get; private set; }

    public bool ReachedZero
    {
        get { return TimeLeft <= 0; }
    }

    public float Percent
    {
        get { return Duration <= 0 ? 1f : 1f - TimeLeft / Duration; }
    }

    public Countdown(float duration)
    {
        Reset(duration);
    }

    public bool Update()
    {
        return Update(Time.deltaTime);
    }

    public bool Update(float timeDelta)
    {
        if (ReachedZero)
        {
            Reset();
        }
        TimeLeft -= timeDelta;
        if (TimeLeft > 0)
        {
            return false;
        }
        TimeLeft = 0;
        return true;
    }

    public void Reset()
    {
        TimeLeft = Duration;
    }

    public void Reset(float duration)
    {
        Duration = duration;
        Reset();
    }
}
