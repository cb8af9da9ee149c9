// Stand-in for UnityEngine's camera, rendering, audio, GUI and Android bridge types (engine stand-in; written from the
// game's callers). The camera projects with a plain pinhole model; the rest only holds the values it is given.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit, Forward, DeferredLighting, DeferredShading }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth, orthographicSize = 5f;
        public bool orthographic;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
        public Color backgroundColor;

        public static Camera main
        {
            get { return allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
        }
        public static Camera[] allCameras
        {
            get { return Engine.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToArray(); }
        }
        public static int allCamerasCount { get { return allCameras.Length; } }

        float Focal { get { return Screen.height * 0.5f / (float)System.Math.Tan(fieldOfView * 0.5f * System.Math.PI / 180.0); } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float z = Mathf.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
            return new Vector3(Screen.width * 0.5f + local.x / z * Focal, Screen.height * 0.5f + local.y / z * Focal, local.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 dir = new Vector3(s.x - Screen.width * 0.5f, s.y - Screen.height * 0.5f, Focal);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Material[] sharedMaterials = new Material[0];
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class Projector : Behaviour
    {
        public Material material = new Material();
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class ParticleSystem : Component
    {
        bool playing = true;
        public Color startColor = Color.white;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Clear() { }
        public bool IsAlive() { return playing; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, mute, playOnAwake;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
    }

    public class AudioListener : Behaviour { }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class GUIStyleState { public Color textColor; }
    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;
        public static void DrawTexture(Rect position, Texture image) { }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    /// <summary>The device's part: answers the package-info calls that Talmeria.Up.AndroidVersionCheck makes.</summary>
    public class AndroidJavaObject
    {
        public static string VersionName = "1.44";
        public static int VersionCode = 144;
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T Call<T>(string method, params object[] args)
        {
            if (typeof(T) == typeof(string)) return (T)(object)(method == "getPackageName" ? "com.game.package" : "");
            return (T)(object)new AndroidJavaObject(method);
        }
        public void Call(string method, params object[] args) { }
        public T Get<T>(string field)
        {
            if (field == "versionName") return (T)(object)VersionName;
            if (field == "versionCode") return (T)(object)VersionCode;
            return default(T);
        }
        public T GetStatic<T>(string field) { return (T)(object)new AndroidJavaObject(field); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.UI
{
    /// <summary>BackgroundManager.cs imports UnityEngine.UI and uses nothing from it; this keeps the namespace.</summary>
    public static class UINamespace { }
}
