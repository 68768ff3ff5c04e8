using UnityEngine;

/// <summary>
/// Device and text helpers. The aspect ratio is the long side over the short side, so it is the
/// same in portrait and landscape: 1920x1080 gives 1.78, a wide device.
/// </summary>
public static class DtUtils
{
    public static bool IsSuperWideScreenDevice()
    {
        return GetAspectRatio() >= 2.0f;
    }

    public static bool IsWideScreenDevice()
    {
        return GetAspectRatio() >= 1.7f;
    }

    public static bool IsPortraitMode()
    {
        return Screen.height > Screen.width;
    }

    /// <summary>
    /// Whole minutes and two-digit seconds, so 75 gives "1:15".
    /// </summary>
    public static string GetTimeFromSeconds(float seconds)
    {
        int totalSeconds = Mathf.FloorToInt(seconds);
        return (totalSeconds / 60) + ":" + PadWithChar(2, "0", (totalSeconds % 60).ToString());
    }

    /// <summary>
    /// Pads on the left up to length, so (3, "0", "7") gives "007".
    /// </summary>
    public static string PadWithChar(int length, string padChar, string text)
    {
        while (text.Length < length)
        {
            text = padChar + text;
        }
        return text;
    }

    private static float GetAspectRatio()
    {
        float longSide = Mathf.Max(Screen.width, Screen.height);
        float shortSide = Mathf.Min(Screen.width, Screen.height);
        return longSide / shortSide;
    }
}
