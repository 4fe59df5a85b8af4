// Stand-in for the Unity engine (see README): math values, the device (screen, time, input, location,
// platform, logging) and the legacy GUI, reading what the host set on Player.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.0##}, {1:0.0##}, {2:0.0##})", x, y, z);
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
    }

    public struct Rect
    {
        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }
        public Rect(float x, float y, float width, float height) : this() { this.x = x; this.y = y; this.width = width; this.height = height; }
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:0}, y:{1:0}, width:{2:0}, height:{3:0})", x, y, width, height);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
    }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum LocationServiceStatus { Stopped = 0, Initializing = 1, Running = 2, Failed = 3 }
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    public static class Screen
    {
        public static int width { get { return Player.ScreenWidth; } }
        public static int height { get { return Player.ScreenHeight; } }
    }

    public static class Time
    {
        public static float deltaTime { get { return Player.DeltaTime; } }
        public static float time { get { return (float)Player.time; } }
    }

    public static class Input
    {
        static readonly LocationService service = new LocationService();
        public static LocationService location { get { return service; } }
        public static Vector3 mousePosition { get { return Player.mousePosition; } }
        public static int touchCount { get { return Player.touches.Count; } }
        public static Touch GetTouch(int index) { return Player.touches[index]; }
        public static bool GetKey(KeyCode key) { return Player.keysDown.Contains(key); }
        /// <summary>
        /// Reads the same held-key set as GetKey, so this stays true on every frame the key is
        /// held, unlike Unity, where GetKeyDown is true only in the frame the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return Player.keysDown.Contains(key); }
        /// <summary>
        /// Only button 0 can report here, and buttons 1 and 2 always give false, unlike Unity,
        /// which tracks all three.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && Player.mouseDown; }
    }

    public struct LocationInfo
    {
        public float latitude { get; internal set; }
        public float longitude { get; internal set; }
        public float altitude { get; internal set; }
        public float horizontalAccuracy { get; internal set; }
        public double timestamp { get; internal set; }
    }

    public sealed class LocationService
    {
        public bool isEnabledByUser { get { return Player.LocationEnabled; } }
        public LocationServiceStatus status { get; private set; }
        public LocationInfo lastData { get; private set; }

        public void Start()
        {
            // Status jumps straight to Running or Failed, where Unity passes through Initializing
            // first. lastData is only a snapshot taken here with a fixed accuracy of 10 and
            // altitude 0, while Unity keeps updating it.
            status = Player.LocationEnabled ? LocationServiceStatus.Running : LocationServiceStatus.Failed;
            lastData = new LocationInfo { latitude = Player.Latitude, longitude = Player.Longitude, horizontalAccuracy = 10, timestamp = Player.time };
        }
        public void Stop() { status = LocationServiceStatus.Stopped; }
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return Player.Platform; } }
        public static string persistentDataPath { get { return Player.DataPath; } }
        public static NetworkReachability internetReachability { get { return Player.Reachability; } }
        public static AsyncOperation LoadLevelAsync(string levelName) { return Player.LoadSceneAsync(levelName); }
        public static void OpenURL(string url)
        {
            // Writes a line to the host's output instead of opening the address as Unity does.
            Player.OutputSink("[open url] " + url);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Player.DeviceId; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Player.LogSink(message == null ? "Null" : message.ToString()); }
    }

    public class AsyncOperation
    {
        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        internal void Finish() { progress = 1; isDone = true; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class GUIText : Behaviour
    {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value; } }
    }

    // A legacy GUI element: its transform's position is its centre in 0..1 screen units and its
    // lossyScale its size.
    public sealed class GUITexture : Behaviour
    {
        public Texture texture;

        public bool HitTest(Vector3 screenPosition)
        {
            if (!isActiveAndEnabled) return false;
            Vector3 centre = transform.position, size = transform.lossyScale;
            return Math.Abs(screenPosition.x / Screen.width - centre.x) <= Math.Abs(size.x) / 2
                && Math.Abs(screenPosition.y / Screen.height - centre.y) <= Math.Abs(size.y) / 2;
        }
    }

    public sealed class GUISkin : Object { }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
        {
            // Only records the rectangle and texture in the host's draw list; scaleMode is
            // ignored, while Unity draws the image scaled by that mode.
            Player.Drawn.Add(new System.Collections.Generic.KeyValuePair<Rect, Texture>(position, image));
        }
    }
}

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
    }
}
