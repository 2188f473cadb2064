/*
 * Small maths helpers.
 */
using UnityEngine;

public static class MathUtil
{
    /// <summary>
    /// -1 or 1 at random.
    /// </summary>
    public static float RandomSign
    {
        get { return Random.Range(0, 2) * 2 - 1; }
    }
}
