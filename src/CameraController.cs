/*
 * Pans the camera with touch drags, keeps it gliding with fading inertia after release, and can
 * move it smoothly to a given point. FixedUpdate picks pixel-to-world drag speeds by orientation
 * and screen size; Update then applies the drag, the inertia and any pending glide. All of this is
 * skipped while PauseModal.GamePaused is set. Drag and inertia positions pass through
 * GetClampedPos, which keeps the camera inside the map bounds at a fixed height.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField]
    private Camera cam;

    /// <summary>
    /// World units moved per pixel of drag, recomputed every FixedUpdate.
    /// </summary>
    private float speedX;
    private float speedY;

    private bool animateToPos = false;
    private float animateToX;
    private float animateToZ;
    private float animateToSpeed;

    /// <summary>
    /// Time.time of the last finger lift; the inertia fade is measured from it.
    /// </summary>
    private float timeTouchPhaseEnded;
    /// <summary>
    /// Smoothed drag velocity in world units per second, zeroed when a touch begins or the fade
    /// ends.
    /// </summary>
    private float scrollVelocityX;
    private float scrollVelocityZ;
    /// <summary>
    /// True only on frames where a touch moved, so inertia runs on all other frames.
    /// </summary>
    private bool touching = false;
    private Vector3 touchPosition = new Vector3 ();
    private float inertiaDuration = 0.85f;
    void Start ()
    {
    }

    void FixedUpdate ()
    {
        if (PauseModal.GamePaused)
            return;

        // A square screen counts as landscape.
        bool portrait = false;
        if (Screen.height > Screen.width)
            portrait = true;

        if (portrait)
        {
            speedX = GetSpeedX();
            speedY = GetSpeedY();
        }
        else
        {
            speedX = GetSpeedXLandscape();
            speedY = GetSpeedYLandscape();
        }
    }

    void Update ()
    {
        if (PauseModal.GamePaused)
            return;

        DetectCameraMove();
        DetectCameraInertia();

        if (animateToPos)
            AnimateToPos();
    }

    private void AnimateToPos()
    {
        Vector3 end = new Vector3(animateToX, transform.position.y, animateToZ);

        float step = animateToSpeed * Time.deltaTime;
        transform.position = Vector3.MoveTowards(cam.transform.position, end, step);

        // Stops once within 1.1 steps, so the camera can end that far short: speed 20 at 0.02 s
        // gives a 0.4 step and a stop within 0.44 units. The end point is not clamped.
        if (Vector3.Distance(cam.transform.position, end) <= step * 1.1f)
            animateToPos = false;
    }

    public void SetAnimateToPos(float x, float z, float speed)
    {
        animateToX = x;
        animateToZ = z;
        animateToSpeed = speed;
        animateToPos = true;
    }

    /// <summary>
    /// Jumps at once, clamped to the map bounds at height 20.
    /// </summary>
    public void SetToPos(float x, float z)
    {
        cam.transform.position = GetClampedPos(x, z);
    }

    /// <summary>
    /// Phase flags come from all touches, but position and delta from the last one. Began outranks
    /// Ended, which outranks Moved, so a frame where one finger lands while another drags only
    /// resets the velocity and does not pan.
    /// </summary>
    private void DetectCameraMove()
    {
        bool touchBegan = false;
        bool touchMoved = false;
        bool touchEnded = false;
        touching = false;
        Vector3 touchDeltaPos;
        touchDeltaPos = new Vector3();

        for (int i = 0; i < Input.touchCount; ++i)
        {
            Touch touch = Input.GetTouch(i);
            touchPosition = touch.position;
            touchDeltaPos = touch.deltaPosition;

            if (touch.phase == TouchPhase.Began)
            {
                touchBegan = true;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                touchEnded = true;
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                touchMoved = true;
            }
        }

        if (touchBegan)
        {
            scrollVelocityX = 0;
            scrollVelocityZ = 0;
        }
        else if (touchEnded)
        {
            timeTouchPhaseEnded = Time.time;
        }
        else if (touchMoved)
        {
            touching = true;

            // Translate uses the camera's own axes; the minus signs make the map follow the
            // finger.
            cam.transform.Translate ((-touchDeltaPos.x * speedX), 0, (-touchDeltaPos.y * speedY));
            cam.transform.position = GetClampedPos(transform.position.x, transform.position.z);

            // Example: 10 pixels in a 0.02 s frame is 500 pixels per second, which the -0.006
            // factor turns into -3 world units per second.
            float vx = touchDeltaPos.x / Time.deltaTime;
            float vz = touchDeltaPos.y / Time.deltaTime;

            vx = vx * -0.006f;
            vz = vz * -0.006f;

            // Weights the newest sample at 80%: previous -3 and new -1 give -1.4.
            scrollVelocityX = (0.8f * vx) + (0.2f * scrollVelocityX);
            scrollVelocityZ = (0.8f * vz) + (0.2f * scrollVelocityZ);
        }
    }

    /// <summary>
    /// Eases the stored velocity linearly to zero over inertiaDuration after release: 0.425 s after
    /// lift t is 0.5, so a velocity of 4 moves at 2 units per second. Mathf.Lerp clamps t, and at t
    /// 1 the velocities are cleared so this stops.
    /// </summary>
    private void DetectCameraInertia()
    {
        //scrollVelocities need to be updated outside of the touchphase as the touchphase no longer exists
        if (!touching)
        {
            if (Mathf.Abs(scrollVelocityX) > 0 || Mathf.Abs(scrollVelocityZ) > 0)
            {
                float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;

                float frameVelocityX = Mathf.Lerp(scrollVelocityX, 0, t);
                float frameVelocityZ = Mathf.Lerp(scrollVelocityZ, 0, t);

                Vector3 camPos = cam.transform.position;
                camPos.x += (frameVelocityX * Time.deltaTime);
                camPos.z += (frameVelocityZ * Time.deltaTime);
                cam.transform.position = GetClampedPos(camPos.x, camPos.z);
                if (t >= 1)
                {
                    scrollVelocityX = 0;
                    scrollVelocityZ = 0;
                }
            }
        }

    }

    /// <summary>
    /// Keeps x within -12 to 12 and z within -32 to 8.
    /// </summary>
    private Vector3 GetClampedPos(float x, float z)
    {
        Vector3 v = new Vector3(Mathf.Clamp(x, -12f, 12f), 20f, Mathf.Clamp(z, -32f, 8f));
        return v;
    }

    /// <summary>
    /// Each device-class branch applies the same 1.4 factor, giving 0.0308; width bands then scale
    /// it, e.g. 1080 pixels falls in the 0.45 band for about 0.0139, so a 100 pixel drag pans about
    /// 1.39 units.
    /// </summary>
    private float GetSpeedX()
    {
        float speed = 0.022f;

        if (DtUtils.IsSuperWideScreenDevice())
            speed = speed * 1.4f;
        else if (DtUtils.IsWideScreenDevice())
            speed = speed * 1.4f;
        else
            speed = speed * 1.4f;

        float w = Screen.width;

        if (w < 500)
            speed = speed * 1.15f;
        else if (w < 600)
            speed = speed * 1.1f;
        else if (w < 800)
            speed = speed * 1.0f;
        else if (w < 900)
            speed = speed * 0.95f;
        else if (w < 1000)
            speed = speed * 0.9f;
        else if (w < 1100)
            speed = speed * 0.45f;
        else if (w < 1500)
            speed = speed * 0.38f;
        else if (w < 2000)
            speed = speed * 0.35f;
        else if (w < 2200)
            speed = speed * 0.34f;
        else if (w < 2500)
            speed = speed * 0.25f;
        else if (w < 3000)
            speed = speed * 0.22f;
        else if (w < 4000)
            speed = speed * 0.12f;
        else
            speed = speed * 0.08f;

        return speed;
    }

    /// <summary>
    /// Base 0.036 after the shared 1.2 factor; a 1920 pixel width falls in the 0.55 band, giving
    /// 0.0198.
    /// </summary>
    private float GetSpeedXLandscape()
    {
        float speed = 0.030f;

        if (DtUtils.IsSuperWideScreenDevice())
            speed = speed * 1.2f;
        else if (DtUtils.IsWideScreenDevice())
            speed = speed * 1.2f;
        else
            speed = speed * 1.2f;

        float w = Screen.width;

        if (w < 900)
            speed = speed * 1.25f;
        else if (w < 1100)
            speed = speed * 1.1f;
        else if (w < 1300)
            speed = speed * 0.8f;
        else if (w < 1600)
            speed = speed * 0.7f;
        else if (w < 2000)
            speed = speed * 0.55f;
        else if (w < 2200)
            speed = speed * 0.5f;
        else if (w < 2600)
            speed = speed * 0.4f;
        else if (w < 2800)
            speed = speed * 0.38f;
        else if (w < 3000)
            speed = speed * 0.34f;
        else
            speed = speed * 0.30f;

        return speed;
    }

    /// <summary>
    /// Base 0.077 after the shared 1.4 factor; a 1920 pixel height falls in the 0.45 band, giving
    /// about 0.0347.
    /// </summary>
    private float GetSpeedY()
    {
        float speed = 0.055f;

        if (DtUtils.IsSuperWideScreenDevice())
            speed = speed * 1.4f;
        else if (DtUtils.IsWideScreenDevice())
            speed = speed * 1.4f;
        else
            speed = speed * 1.4f;

        float h = Screen.height;

        if (h < 900)
            speed = speed * 1.05f;
        else if (h < 1000)
            speed = speed * 0.95f;
        else if (h < 1300)
            speed = speed * 0.65f;
        else if (h < 1600)
            speed = speed * 0.50f;
        else if (h < 2000)
            speed = speed * 0.45f;
        else if (h < 2200)
            speed = speed * 0.40f;
        else if (h < 2600)
            speed = speed * 0.35f;
        else if (h < 3000)
            speed = speed * 0.32f;
        else
            speed = speed * 0.30f;

        return speed;
    }

    /// <summary>
    /// Base 0.065 after the shared 1.3 factor; a 1080 pixel height falls in the 0.45 band, giving
    /// about 0.0293.
    /// </summary>
    private float GetSpeedYLandscape()
    {
        float speed = 0.05f;

        if (DtUtils.IsSuperWideScreenDevice())
            speed = speed * 1.3f;
        else if (DtUtils.IsWideScreenDevice())
            speed = speed * 1.3f;
        else
            speed = speed * 1.3f;

        float h = Screen.height;

        if (h < 500)
            speed = speed * 1.2f;
        else if (h < 600)
            speed = speed * 1.15f;
        else if (h < 800)
            speed = speed * 1.05f;
        else if (h < 900)
            speed = speed * 0.95f;
        else if (h < 1000)
            speed = speed * 0.9f;
        else if (h < 1100)
            speed = speed * 0.45f;
        else if (h < 1500)
            speed = speed * 0.38f;
        else if (h < 2000)
            speed = speed * 0.35f;
        else if (h < 2200)
            speed = speed * 0.34f;
        else if (h < 2500)
            speed = speed * 0.25f;
        else if (h < 3000)
            speed = speed * 0.22f;
        else if (h < 4000)
            speed = speed * 0.12f;
        else
            speed = speed * 0.08f;

        return speed;
    }

}
