/*
 * Shows elapsed play time in a Text label, refreshed at most every 0.1 seconds and only after
 * UpdateTime has stored a new value, formatted by DtUtils.GetTimeFromSeconds.
 * secondsSinceUpdatingDisplay starts at 99 so the first value appears at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class Clock : MonoBehaviour
{
    [SerializeField]
    private Text timeText;

    private float seconds;
    private bool  updateDisplay;

    private float secondsSinceUpdatingDisplay = 99;
    private float secondsBetweenUpdatingDisplay = 0.1f;

    public void UpdateTime(float secondsPlayed)
    {
        this.seconds = secondsPlayed;
        this.updateDisplay = true;
    }

    public void FixedUpdate()
    {
        secondsSinceUpdatingDisplay += Time.deltaTime;

        if (secondsSinceUpdatingDisplay >= secondsBetweenUpdatingDisplay)
        {
            if (updateDisplay)
                UpdateDisplay();
        }
    }

    private void UpdateDisplay()
    {
        secondsSinceUpdatingDisplay = 0;

        timeText.text = DtUtils.GetTimeFromSeconds(seconds);
        updateDisplay = false;
    }

}
