using UnityEngine;

public class Constants
{
    public static bool BeginPressed;
    public static bool isGameOver;
    public static bool LevelFail;
    public static bool MenuFromPause;

    /// <summary>
    /// The smaller difference in degrees between two yaw angles, 0 to 180.
    /// </summary>
    public static float AngleDiff(float a, float b)
    {
        float diff = Mathf.Abs(a - b) % 360f;
        return diff > 180f ? 360f - diff : diff;
    }
}
