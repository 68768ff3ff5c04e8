/*
 * Every three seconds, sets the camera's orthographic size so the view keeps a fixed width chosen
 * for the device's aspect class, doubled in landscape when zoomOutOnLandscape is on.
 * secondsSinceLastUpdate starts at 999 so the first FixedUpdate adjusts at once.
 */
using UnityEngine;

public class CameraAdjuster : MonoBehaviour
{
    public Camera cam;

    public float fixedWidthSuperWideDevices;
    public float fixedWidthWideDevices;
    public float fixedWidthSquareDevices;

    public bool zoomOutOnLandscape = false;

    private float updateFreq = 3;
    private float secondsSinceLastUpdate = 999;

    void FixedUpdate()
    {
        secondsSinceLastUpdate += Time.deltaTime;
        if (secondsSinceLastUpdate >= updateFreq)
        {
            AdjustCamera();
        }
    }

    private void AdjustCamera()
    {
        secondsSinceLastUpdate = 0;

        float fixedWidth = 0;
        if (DtUtils.IsSuperWideScreenDevice())
            fixedWidth = fixedWidthSuperWideDevices;
        else if (DtUtils.IsWideScreenDevice())
            fixedWidth = fixedWidthWideDevices;
        else
            fixedWidth = fixedWidthSquareDevices;

        if (zoomOutOnLandscape && Screen.width > Screen.height)
            fixedWidth = fixedWidth * 2;

        // An inspector width of 0 leaves the camera size as it is.
        if (fixedWidth > 0)
        {
            // orthographicSize is half the view height, so the visible width becomes twice
            // fixedWidth: fixedWidth 5 on a 1080 by 1920 screen gives about 8.9.
            float screenRatio = (float)Screen.height / (float)Screen.width;
            float newOrthSize = fixedWidth * screenRatio;

            //reset orthographic size after modifying to account for adjustment in screen planes.
            cam.orthographicSize = newOrthSize;
        }

    }

 }
