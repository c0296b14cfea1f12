// The start: plays Unity's part for the first scene. It builds ApplicationLauncher, runs the game's
// frames on the stand-in engine for a few seconds, prints what the game does, and quits.
using System;
using UnityEngine;

public static class Program
{
    const float RUN_SECONDS = 5.0f;

    public static int Main(string[] i_Args)
    {
        ApplicationLauncherScene.Register();
        Application.LoadLevel(ApplicationLauncherScene.NAME);

        Host.StepSeconds(RUN_SECONDS);
        Application.Quit();

        Console.WriteLine("Ran {0} frames ({1:0.0} s) of scene {2}; {3} script errors.",
                          Time.frameCount, Time.time, Application.loadedLevelName, Host.Errors.Count);
        return 0;
    }
}
