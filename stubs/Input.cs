// Stand-in for the Unity engine's touch input and screen: the host program sets the touches of each frame.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        public static Touch[] touches { get; set; } = new Touch[0];
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
    }
}
