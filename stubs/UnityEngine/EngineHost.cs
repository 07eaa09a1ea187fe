// The host's entry into the engine stand-in (not Unity API): what the Unity player would do
// around the game's scripts. It resets the world, sets the data folder and the random seed,
// registers placeholder assets, hands in touches, keys and app pauses, and runs frames.
using System.Collections.Generic;
using UnityEngine;

public static class EngineHost
{
    static readonly List<Touch> _pending = new List<Touch>();
    static bool _paused;

    /// <summary>Empties the world and sets the data folder and random seed for a new scene.</summary>
    public static void NewScene(string persistentDataPath, int seed)
    {
        Engine.ResetAll();
        Time.Reset();
        LeanTween.Reset();
        Resources.Registered.Clear();
        Input.Touches.Clear();
        Input.KeysDown.Clear();
        _pending.Clear();
        _paused = false;
        UnityEngine.Random.InitState(seed);
        Application.persistentDataPath = persistentDataPath;
        Application.OpenedUrls.Clear();
    }

    /// <summary>Folder that Resources.Load reads (Unity's Assets/.../Resources).</summary>
    public static string ResourcesRoot
    {
        get { return Resources.Root; }
        set { Resources.Root = value; }
    }

    /// <summary>A GameObject that is an asset (a prefab): it never wakes or runs; Instantiate
    /// makes live copies of it.</summary>
    public static GameObject NewAsset(string name)
    {
        GameObject go = new GameObject(name);
        go._isAsset = true;
        return go;
    }

    /// <summary>Every GameObject there is, scene objects and assets alike.</summary>
    public static IEnumerable<GameObject> AllObjects()
    {
        return Engine.AllObjects();
    }

    public static void RegisterResource(string path, Object asset)
    {
        Resources.Registered[path] = asset;
    }

    public static void TouchBegin(int fingerId, Vector2 position)
    {
        Touch t = new Touch();
        t.fingerId = fingerId;
        t.position = position;
        t.phase = TouchPhase.Began;
        _pending.Add(t);
    }

    public static void TouchEnd(int fingerId)
    {
        for (int i = 0; i < Input.Touches.Count; i++)
        {
            if (Input.Touches[i].fingerId == fingerId)
            {
                Touch t = Input.Touches[i];
                t.phase = TouchPhase.Ended;
                _pending.Add(t);
            }
        }
    }

    public static void KeyDown(KeyCode key)
    {
        Input.KeysDown.Add(key);
    }

    /// <summary>The app goes to the background (true) or comes back (false); no frame runs
    /// while it is away.</summary>
    public static void ApplicationPause(bool paused)
    {
        _paused = paused;
        Engine.BroadcastAll("OnApplicationPause", paused);
    }

    public static bool QuitRequested
    {
        get { return Engine.QuitRequested; }
    }

    /// <summary>One frame of dt real seconds, with the touches and keys handed in since the last.</summary>
    public static void Frame(float dt)
    {
        if (_paused)
        {
            return;
        }
        for (int i = Input.Touches.Count - 1; i >= 0; i--)
        {
            Touch t = Input.Touches[i];
            if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
            {
                Input.Touches.RemoveAt(i);
            }
            else
            {
                t.phase = TouchPhase.Stationary;
                Input.Touches[i] = t;
            }
        }
        foreach (Touch t in _pending)
        {
            int index = Input.Touches.FindIndex(x => x.fingerId == t.fingerId);
            if (index >= 0)
            {
                Input.Touches[index] = t;
            }
            else
            {
                Input.Touches.Add(t);
            }
        }
        _pending.Clear();
        Engine.Frame(dt);
        Input.KeysDown.Clear();
    }

    /// <summary>Runs frames of dt for the given seconds of real time; while the app is away,
    /// only lets that time of the real clock pass.</summary>
    public static void Run(float seconds, float dt)
    {
        if (_paused)
        {
            System.Threading.Thread.Sleep(System.TimeSpan.FromSeconds(seconds));
            return;
        }
        int frames = System.Math.Max(1, (int)System.Math.Round(seconds / dt));
        for (int i = 0; i < frames && !Engine.QuitRequested; i++)
        {
            Frame(dt);
        }
    }
}
