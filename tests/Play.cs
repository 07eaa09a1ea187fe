// Starts the game through the scene that example/ builds and plays script lines, as the start does.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    static string _afterIntro;
    static string _afterTutorial;

    public static string NewFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "skyrunner-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Loads the scene on that save folder.</summary>
    public static void Load(string dir, AutoPlayAction.enumDesignMode mode = AutoPlayAction.enumDesignMode.ModeNormal)
    {
        Debug.Printer = s => { };
        // As in a new process: no design tables held yet (a second load of the same tables reads
        // a closed stream), and the store not yet initialised (else it answers the last scene's listener).
        typeof(GameDesign).GetField("_this", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(Obrenex.Unity.IAPPurchasing).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(Obrenex.Unity.IAPPurchasing).GetField("m_StoreExtensionProvider", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Scene.Load(dir, 1, mode);
    }

    /// <summary>Runs script lines; returns what they print, the game's log lines included.</summary>
    public static string Run(params string[] lines)
    {
        StringWriter output = new StringWriter();
        Debug.Printer = output.WriteLine;
        foreach (string line in lines)
        {
            output.WriteLine("> " + line);
            Program.Run(line, output);
        }
        Debug.Printer = s => { };
        return output.ToString();
    }

    /// <summary>A new player who has watched the intro: the main menu is up.</summary>
    public static string AtMenu()
    {
        if (_afterIntro == null)
        {
            _afterIntro = NewFolder();
            Load(_afterIntro);
            Run("wait 47");
        }
        return Copy(_afterIntro);
    }

    /// <summary>A player who has done the tutorial: the main menu is up, the next run is normal.</summary>
    public static string AfterTutorial()
    {
        if (_afterTutorial == null)
        {
            _afterTutorial = NewFolder();
            Load(_afterTutorial);
            Run(Tutorial);
            Run("wait 16");
        }
        return Copy(_afterTutorial);
    }

    /// <summary>From the main menu of a new player, the tutorial run played through.</summary>
    public static readonly string[] Tutorial =
    {
        "wait 47", "click OnButtonStartClicked", "wait 16", "jump", "wait 5.6", "jump", "wait 5.5",
        "touch right", "wait 3", "release right", "wait 2.5", "touch left", "wait 2", "release left",
        "wait 1", "touch right", "wait 2", "release right", "wait 4", "jump",
    };

    static string Copy(string from)
    {
        string dir = NewFolder();
        foreach (string file in Directory.GetFiles(from))
        {
            File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
        }
        Load(dir);
        return dir;
    }
}
