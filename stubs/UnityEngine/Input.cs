// Stand-in for the game engine (UnityEngine): input fed by the host for each frame, and the screen's size.
namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, UpArrow, DownArrow, RightArrow, LeftArrow,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt, Menu,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled,
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>What the host gave for the current frame (Engine.RunFrame).</summary>
    public static class Input
    {
        internal static Engine.FrameInput current = new Engine.FrameInput();

        public static Vector3 mousePosition => current.mousePosition;
        public static int touchCount => current.touches.Count;

        public static bool GetMouseButtonDown(int button) => button == 0 && current.mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && current.mouseUp;
        public static bool GetKey(KeyCode key) => current.keysHeld.Contains(key);
        public static bool GetKeyUp(KeyCode key) => current.keysUp.Contains(key);
        public static Touch GetTouch(int index) => current.touches[index];
    }

    /// <summary>The screen's size in pixels, set by the host.</summary>
    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }
}
