// Stand-in for the Unity engine: time in frames of 1/60 s, the pointer and arrow-key input, the log and the application.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public const float FrameLength = 1f / 60f;
        public static float time { get; private set; }
        public static float deltaTime => FrameLength;
        public static float unscaledDeltaTime => FrameLength;
        public static int frameCount { get; private set; }
        internal static void Advance() { frameCount++; time = frameCount * FrameLength; }
        internal static void Reset() { frameCount = 0; time = 0; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>The mouse is the host's pointer; there are no touches; the arrow axes are held by the host.</summary>
    public static class Input
    {
        static bool s_Down, s_PressedThisFrame;
        static float s_H, s_V;

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
        public static bool GetMouseButtonDown(int button) => button == 0 && s_PressedThisFrame;

        /// <summary>"Horizontal" and "Vertical": the keys the host holds, -1..1.</summary>
        public static float GetAxisRaw(string axisName) =>
            axisName == "Horizontal" ? s_H : axisName == "Vertical" ? s_V : throw new ArgumentException($"Input Axis {axisName} is not setup.");

        public static void HoldAxes(float horizontal, float vertical) { s_H = Mathf.Clamp(horizontal, -1, 1); s_V = Mathf.Clamp(vertical, -1, 1); }

        internal static void BeginFrame() => s_PressedThisFrame = false;
        internal static void SetButton(bool down, Vector2 pos)
        {
            mousePosition = pos;
            if (down && !s_Down) s_PressedThisFrame = true;
            s_Down = down;
        }
        internal static void Reset() { s_Down = s_PressedThisFrame = false; s_H = s_V = 0; mousePosition = Vector3.zero; }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Print("[log] " + message);
        public static void LogWarning(object message) => Host.Print("[warning] " + message);
        public static void LogError(object message) => Host.Print("[error] " + message);
        public static void LogException(Exception e) => Host.Print("[exception] " + e);
    }

    public static class Application
    {
        public static bool isPlaying => true;
        /// <summary>Ends the host's run.</summary>
        public static void Quit() { Host.Print("[quit]"); Host.QuitRequested = true; }
        /// <summary>No browser here: the address is printed.</summary>
        public static void OpenURL(string url) => Host.Print("[url] " + url);
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    /// <summary>No camera renders here; Camera.main is whatever camera the scene holds, if any.</summary>
    public class Camera : Behaviour
    {
        public static Camera main => Object.FindFirstObjectByType<Camera>();
    }
}
