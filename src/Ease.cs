/*
 * Easing: ChangeFloat gives the value at a time between 0 and duration that goes from start to
 * start + change along the chosen curve.
 */
public static class Ease
{
    public static float ChangeFloat(EaseType easeType, float time, float start, float change, float duration)
    {
        float t = duration <= 0 ? 1f : time / duration;
        switch (easeType)
        {
            case EaseType.QuadIn:
                t = t * t;
                break;
            case EaseType.QuadOut:
                t = t * (2 - t);
                break;
            case EaseType.QuadInOut:
                t = t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                break;
        }
        return start + change * t;
    }
}
