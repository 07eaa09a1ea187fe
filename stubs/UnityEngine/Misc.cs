// Stand-in for the rest of the Unity API the game touches: rendering, lights, camera, audio and
// particle components that keep what is set on them; Resources, Application, Debug, Input,
// Screen, QualitySettings (a level that is set prints a line), SystemInfo, RenderSettings.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>
        /// This stub has a constructor that takes no arguments and starts a material with no
        /// shader, unlike Unity, whose Material constructors need a Shader or another Material.
        /// </summary>
        public Material()
        {
        }

        public void SetColor(string name, Color value)
        {
            _values[name] = value;
            if (name == "_Color")
            {
                color = value;
            }
        }

        public void SetFloat(string name, float value)
        {
            _values[name] = value;
        }

        public float GetFloat(string name)
        {
            return _values.TryGetValue(name, out object v) ? (float)v : 0f;
        }
    }

    public class Texture : Object
    {
        public int width = 4;
        public int height = 4;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
    }

    public class Mesh : Object
    {
    }

    public class Renderer : Component
    {
        [SerializeField] bool _enabled = true;
        [SerializeField] Material _material;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public Material material
        {
            get
            {
                if (_material == null)
                {
                    // A missing material is replaced here by a new empty Material, unlike Unity,
                    // where this getter gives a copy of the renderer's shared material.
                    _material = new Material();
                }
                return _material;
            }
            set { _material = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Projector : Behaviour
    {
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public class Skybox : Behaviour
    {
        public Material material;
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000f;
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public bool orthographic;
        public float aspect = 9f / 16f;

        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.AllComponents())
                {
                    if (c is Camera cam && cam.isActiveAndEnabled && cam.CompareTag("MainCamera"))
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        /// <summary>Perspective projection of a world point: x and y in 0..1 across the view, z the
        /// distance in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position);
            if (orthographic)
            {
                return new Vector3(0.5f + p.x / (2 * orthographicSize * aspect), 0.5f + p.y / (2 * orthographicSize), p.z);
            }
            float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * Mathf.Max(p.z, 1e-4f);
            return new Vector3(0.5f + p.x / (2 * h * aspect), 0.5f + p.y / (2 * h), p.z);
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public float time;
        bool _playing;

        public bool isPlaying
        {
            get { return _playing && isActiveAndEnabled; }
        }

        public void Play()
        {
            _playing = clip != null;
            time = 0;
        }

        public void Stop()
        {
            _playing = false;
        }

        // Run by the frame loop after Update: a clip that is not looped stops at its end.
        internal void Step()
        {
            if (_playing && !loop && clip != null)
            {
                time += Time.deltaTime * pitch;
                if (time >= clip.length)
                {
                    _playing = false;
                }
            }
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool loop;
        public float time;

        /// <summary>Play starts a system; Stop and Simulate (which rewinds to its time) leave it paused.</summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            time = 0;
            isPlaying = true;
            if (withChildren)
            {
                foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
                {
                    p.time = 0;
                    p.isPlaying = true;
                }
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            // Here withChildren is ignored and only this system stops, unlike Unity, where passing
            // true also stops every child particle system.
            isPlaying = false;
        }

        public void Simulate(float t)
        {
            Simulate(t, true);
        }

        public void Simulate(float t, bool withChildren)
        {
            // Here withChildren is ignored and only this system's time is set, unlike Unity, where
            // passing true also simulates the child particle systems.
            time = t;
            isPlaying = false;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] _bytes;

        public TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public byte[] bytes
        {
            get { return _bytes; }
        }
    }

    public static class Resources
    {
        internal static string Root = "Assets/GamePlay/Resources";
        internal static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            if (Registered.TryGetValue(path, out Object o) && type.IsInstanceOfType(o))
            {
                return o;
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string file = FindFile(path);
                if (file != null)
                {
                    TextAsset t = new TextAsset(File.ReadAllBytes(file));
                    t.name = Path.GetFileName(path);
                    return t;
                }
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            string prefix = path.TrimEnd('/') + "/";
            List<string> keys = new List<string>(Registered.Keys);
            keys.Sort(StringComparer.Ordinal);
            foreach (string key in keys)
            {
                if (key.StartsWith(prefix, StringComparison.Ordinal) && Registered[key] is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string name = Path.GetFileName(full);
            foreach (string f in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(f) == name)
                {
                    return f;
                }
            }
            return null;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
    }

    public static class Application
    {
        public static string persistentDataPath = ".";
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static int targetFrameRate = -1;
        public static string bundleIdentifier = "com.example.skyrunner";
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void OpenURL(string url)
        {
            // Nothing is opened here: the address is only recorded in OpenedUrls and printed,
            // unlike Unity, which hands it to the platform's browser or handler.
            OpenedUrls.Add(url);
            Debug.Log("open url: " + url);
        }

        public static void Quit()
        {
            Debug.Log("application quit");
            // Here quitting only sets Engine.QuitRequested and prints a line, unlike a Unity
            // player, which shuts the application down.
            Engine.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static bool Quiet;
        public static Action<string> Printer = Console.WriteLine;

        public static void Log(object message)
        {
            if (!Quiet)
            {
                Printer("log: " + message);
            }
        }

        public static void LogError(object message)
        {
            Printer("error: " + message);
        }

        public static void LogException(Exception e)
        {
            string trace = e.StackTrace ?? "";
            int end = trace.IndexOf('\n');
            Printer("exception: " + e.GetType().Name + ": " + e.Message + " " + (end < 0 ? trace : trace.Substring(0, end)).Trim());
        }

        public static void Break()
        {
            // Here this only prints a line, unlike Unity, where it pauses the editor.
            Printer("debug break");
        }
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319
    }

    public static class Input
    {
        internal static readonly List<Touch> Touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        public static bool touchSupported = true;

        public static Touch[] touches
        {
            get { return Touches.ToArray(); }
        }

        public static Touch GetTouch(int index)
        {
            return Touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return KeysDown.Contains(key);
        }
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }

    public static class QualitySettings
    {
        static int _level = 5;
        public static int vSyncCount;
        public static string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        public static int GetQualityLevel()
        {
            return _level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            _level = Math.Max(0, Math.Min(index, names.Length - 1));
            Debug.Log("quality: " + names[_level] + " (level " + _level + ")");
        }
    }

    public static class SystemInfo
    {
        public static int graphicsShaderLevel = 50;
        public static int graphicsMemorySize = 2048;
        public static int processorCount = 8;
        public static string deviceModel = "Stand-in phone";
        public static string operatingSystem = "Android OS 14";
    }

    public static class RenderSettings
    {
        public static Color ambientSkyColor;
        public static Color ambientEquatorColor;
        public static Color ambientGroundColor;
        public static Color fogColor;
        public static Material skybox = new Material();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
