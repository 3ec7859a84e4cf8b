// Stand-in for the Unity engine (not Unity's code): log, application, screen, time, input, scene
// loading, and the Android plugin bridge.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
    }

    public static class Application
    {
        // Ends the host; the saved values are written first.
        public static void Quit()
        {
            PlayerPrefs.Save();
            Player.quit = true;
        }
    }

    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    // Simulated time: Player advances it by a fixed step each frame.
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool multiTouchEnabled;
        public static Vector3 mousePosition;
        internal static int escapeFrame = -1;

        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && escapeFrame == Player.frame; }
    }

    // World units are screen pixels (the canvas sits at the screen centre with scale 1).
    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }

    // The device and its plugin are not here: each call is written to the log. A class or a
    // "class.method" put in missing throws, as on a device without that part of the plugin.
    public class AndroidJavaObject : IDisposable
    {
        public static HashSet<string> missing = new HashSet<string>();
        string className;

        public AndroidJavaObject(string className)
        {
            if (missing.Contains(className))
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            if (missing.Contains(className + "." + methodName))
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + methodName);
            Debug.Log(GetType().Name + " " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            Debug.Log(GetType().Name + " " + className + "." + fieldName);
            return (T)new AndroidJavaObject(className + "." + fieldName);
        }

        public void Dispose() { }

        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads at the end of the frame.
        public static void LoadScene(string sceneName) { Player.pendingScene = sceneName; }
    }
}
