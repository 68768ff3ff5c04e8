using UnityEngine;

/// <summary>
/// Averages the frame rate over every frame it has seen running, for the analytics events.
/// </summary>
public class Fps : MonoBehaviour
{
    private static int frames = 0;
    private static float seconds = 0;

    void Update()
    {
        // Paused frames (time scale 0) take no time and are left out.
        if (Time.deltaTime > 0)
        {
            frames++;
            seconds += Time.deltaTime;
        }
    }

    /// <summary>
    /// Returns 0 before any frame has been counted.
    /// </summary>
    public static int GetFpsAverageForAnalytics()
    {
        if (seconds <= 0)
        {
            return 0;
        }
        return Mathf.RoundToInt(frames / seconds);
    }
}
