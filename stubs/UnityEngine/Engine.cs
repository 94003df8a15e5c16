// Stand-ins for UnityEngine's small classes: Time, Input, Screen, Camera, Debug, Handheld, Mathf and the
// attributes the scripts carry. Nothing is drawn: what the game shows is printed.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }

        /// <summary>
        /// This is the same fixed FrameTime every frame; in Unity it is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime { get { return Host.FrameTime; } }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Host.keysDown.Contains(key);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720 here; Unity reports the real screen size.
        /// </summary>
        public static int width { get { return 1280; } }

        public static int height { get { return 720; } }

        public static int sleepTimeout { get; set; }
    }

    public class Camera : Component
    {
        public float orthographicSize { get; set; } = 5f;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("error: " + message);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.WriteLine("vibrate");
        }
    }

    public static class Mathf
    {
        public static float Abs(float value)
        {
            return Math.Abs(value);
        }

        public static float Clamp01(float value)
        {
            return Math.Clamp(value, 0f, 1f);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
