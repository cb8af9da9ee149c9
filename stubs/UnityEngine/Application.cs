// Stand-in for UnityEngine's Application, Time, Debug, SystemInfo, Screen, Input and LayerMask (engine stand-in;
// written from the game's callers). The host sets the paths, drives time a fixed step a frame and feeds the input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string dataPath = "Data/Assets";
        public static string persistentDataPath = "Data/persistent";
        public static string temporaryCachePath = "Data/cache";
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";
        public static bool isPlaying { get { return true; } }

        public static void LoadLevel(string name) { Engine.RequestLevel(name); }
        public static AsyncOperation LoadLevelAsync(string name) { Engine.RequestLevel(name); return new AsyncOperation(); }
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// isDone is true as soon as any level has loaded, not when this particular load finishes
        /// as in Unity.
        /// </summary>
        public bool isDone { get { return Application.loadedLevel >= 0; } }
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        /// <summary>
        /// This stub never resets it on a level load, unlike Unity, so it always equals Time.time.
        /// </summary>
        public static float timeSinceLevelLoad { get { return time; } }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Reset() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f; frameCount = 0; timeScale = 1f; }
        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            realtimeSinceStartup += step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = "host-device-0001";
        public static string deviceName { get { return Environment.MachineName; } }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public enum KeyCode
    {
        None, Escape, Return, Space, Q, E, H, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0, Mouse1
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
        public int fingerId;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> tapped = new HashSet<KeyCode>();
        static Vector3 nextMouse;
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return 0; } }
        /// <summary>
        /// Any index gives an ended touch at the mouse position; Unity throws for an index outside
        /// touchCount, which here is always zero.
        /// </summary>
        public static Touch GetTouch(int index) { return new Touch { phase = TouchPhase.Ended, position = mousePosition }; }
        public static float GetAxis(string name) { return 0f; }

        /// <summary>Host: hold (or release) the mouse button 0 at a screen point from the next frame on.</summary>
        public static void SetMouse(bool down, float x, float y)
        {
            nextMouse = new Vector3(x, y, 0f);
            if (down) next.Add(KeyCode.Mouse0); else next.Remove(KeyCode.Mouse0);
        }
        /// <summary>Host: press a key for one frame.</summary>
        public static void TapKey(KeyCode key) { tapped.Add(key); }

        internal static void Reset() { held.Clear(); before.Clear(); next.Clear(); tapped.Clear(); mousePosition = nextMouse = Vector3.zero; }
        internal static void BeginFrame()
        {
            before.Clear(); before.UnionWith(held);
            held.Clear(); held.UnionWith(next); held.UnionWith(tapped);
            tapped.Clear();
            mousePosition = nextMouse;
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && before.Contains(key); }
        /// <summary>
        /// An unknown key name gives false in this stub, unlike Unity, which throws an
        /// ArgumentException.
        /// </summary>
        public static bool GetKeyDown(string key) { return Enum.TryParse(key, true, out KeyCode k) && GetKeyDown(k); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "Ball" };
        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
    }
}
