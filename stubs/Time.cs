// Stand-in for the Unity engine (not Unity's code): game time, the input device and the screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        const double FrameLength = 1.0 / 60.0;
        static double scaledTime;

        public static float timeScale = 1f;

        /// <summary>
        /// Scaled game time at the start of this frame.
        /// </summary>
        public static float time
        {
            get { return (float)scaledTime; }
        }

        public static float deltaTime { get; private set; }

        internal static void Advance()
        {
            // Every frame is a fixed 1/60 second here, so deltaTime is always 1/60 times
            // timeScale, unlike Unity's measured frame time.
            deltaTime = (float)(FrameLength * timeScale);
            scaledTime += FrameLength * timeScale;
        }

        internal static void Reset()
        {
            scaledTime = 0;
            deltaTime = 0f;
            timeScale = 1f;
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed at 1920 by 1080 here, unlike Unity, which reports the real screen size.
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }
    }

    public enum KeyCode
    {
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow
    }

    public enum TouchPhase
    {
        Began,
        Ended
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public int tapCount;
    }

    /// <summary>
    /// The device. The host's setters feed the next frame only.
    /// </summary>
    public static class Input
    {
        static bool mouseDown, mouseUp;
        static Vector3 mouse;
        static readonly List<Touch> touches = new List<Touch>();
        static readonly List<KeyCode> keysUp = new List<KeyCode>();

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        public static void SetMouseButtonDown(Vector3 position)
        {
            mouse = position;
            mouseDown = true;
        }

        public static void SetMouseButtonUp(Vector3 position)
        {
            mouse = position;
            mouseUp = true;
        }

        public static void SetTouch(Touch touch)
        {
            touches.Add(touch);
        }

        public static void SetKeyUp(KeyCode key)
        {
            keysUp.Add(key);
        }

        internal static void EndFrame()
        {
            mouseDown = mouseUp = false;
            touches.Clear();
            keysUp.Clear();
        }
    }
}
