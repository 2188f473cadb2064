/*
 * The easing curves that Ease.ChangeFloat knows.
 */
public enum EaseType
{
    Linear,
    QuadIn,
    QuadOut,
    QuadInOut
}
