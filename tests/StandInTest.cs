using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from a fresh stand-in world and an empty save folder of its own.
/// </summary>
public abstract class StandInTest
{
    protected StandInTest()
    {
        ResetWorld(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
    }

    static void ResetWorld(string i_DataPath)
    {
        Host.Reset();
        Host.FrameTime = 0.05f;
        Host.SetDataPath(i_DataPath);
    }

    /// <summary>
    /// Starts the program again on the same save folder.
    /// </summary>
    protected static void Restart()
    {
        ResetWorld(Application.persistentDataPath);
        LoadLauncherScene();
    }

    /// <summary>
    /// Loads the first scene as the launcher does.
    /// </summary>
    protected static void LoadLauncherScene()
    {
        ApplicationLauncherScene.Register();
        Application.LoadLevel(ApplicationLauncherScene.NAME);
        Host.Step();
    }
}
