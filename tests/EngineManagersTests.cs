/*
 * Exercises the engine-wide singletons against a host that advances simulated time frame by frame.
 * It covers the launcher started through Program.Main, the ScreenTransition fade cycle,
 * TimerDelegate timers under a zero time scale, PhysicsManager pause and resume, QualityManager's
 * low-end check and ADMSManager analytics reaching ADMSPlugin. Each test steps the host by chosen
 * amounts and checks state just before and just after an expected moment. Handlers added to static
 * events are removed in finally blocks so they cannot count calls made by later tests.
 */
using System.Collections.Generic;
using Android;
using UnityEngine;
using Xunit;

public class EngineManagersTests : StandInTest
{
    [Fact]
    public void LauncherStartsTheFirstSceneWithoutScriptErrors()
    {
        // Main runs the launcher through to its end; the exit code 0 and the quit request checked
        // below are its signs of success.
        Assert.Equal(0, Program.Main(new string[0]));

        Assert.Equal(ApplicationLauncherScene.NAME, Application.loadedLevelName);
        Assert.Empty(Host.Errors);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void ScreenTransitionFadesInHoldsAndFadesOutThenDeactivates()
    {
        GameObject l_Object = new GameObject("ScreenTransition");
        l_Object.AddComponent<SpriteRenderer>();
        ScreenTransition l_Transition = l_Object.AddComponent<ScreenTransition>();
        int l_FadeInDone = 0;
        int l_FadeOutDone = 0;
        ScreenTransition.BlackScreenEvent l_OnFadeIn = () => l_FadeInDone++;
        ScreenTransition.BlackScreenEvent l_OnFadeOut = () => l_FadeOutDone++;
        ScreenTransition.OnFadeInDone += l_OnFadeIn;
        ScreenTransition.OnFadeOutDone += l_OnFadeOut;
        try
        {
            // The object starts inactive, so the active checks below can tell that the transition
            // switched it on and later off again.
            Assert.False(l_Object.activeSelf);
            // The three durations sum to 2.0 s; the first, 0.5 s, is the fade-in, which the checks
            // at 0.25 s and 0.55 s bracket.
            Singleton<ScreenTransition>.Instance.StartTransition(0.5f, 0.5f, 1.0f);
            SpriteRenderer l_Renderer = l_Object.GetComponent<SpriteRenderer>();

            // Halfway through the 0.5 s fade-in, alpha is 0.5 and the fade-in event has not fired
            // yet.
            Host.StepSeconds(0.25f);
            Assert.Equal(0.5f, l_Renderer.color.a, 3);
            Assert.Equal(0, l_FadeInDone);

            // At 0.55 s the fade-in is over: alpha stops at 1 rather than overshooting, and the
            // event fired once.
            Host.StepSeconds(0.3f);
            Assert.Equal(1.0f, l_Renderer.color.a, 3);
            Assert.Equal(1, l_FadeInDone);

            // At 1.55 s, still short of the 2.0 s total, the object is still shown.
            Host.StepSeconds(1.0f);
            Assert.True(l_Object.activeSelf);
            Assert.Equal(0, l_FadeOutDone);

            // At 2.55 s the whole cycle is over, and each event has fired exactly once.
            Host.StepSeconds(1.0f);
            Assert.Equal(0.0f, l_Renderer.color.a, 3);
            Assert.False(l_Object.activeSelf);
            Assert.Equal(1, l_FadeInDone);
            Assert.Equal(1, l_FadeOutDone);
            Assert.Same(l_Transition, Singleton<ScreenTransition>.Instance);
        }
        finally
        {
            // Static events outlive the test, so the counters are unhooked here.
            ScreenTransition.OnFadeInDone -= l_OnFadeIn;
            ScreenTransition.OnFadeOutDone -= l_OnFadeOut;
        }
    }

    [Fact]
    public void TimersFireAfterTheirDelayEvenWhilePaused()
    {
        LoadLauncherScene();
        int l_Calls = 0;
        int l_Dropped = 0;
        TimerDelegate.Callback l_Dropping = () => l_Dropped++;
        // Physics is paused and Time.timeScale is 0, yet the timers below still fire, so
        // TimerDelegate counts time that the scale does not stop.
        Singleton<PhysicsManager>.Instance.PausePhysics();
        Time.timeScale = 0.0f;

        Singleton<TimerDelegate>.Instance.AddCallbackTimer(1.0f, () => l_Calls++);
        Singleton<TimerDelegate>.Instance.AddMusicTimer(0.5f, FabricManagerID.SoundEvent.mus_gfk_game);
        // This timer is removed before it is due; the final check shows it never runs.
        Singleton<TimerDelegate>.Instance.AddCallbackTimer(0.5f, l_Dropping);
        Singleton<TimerDelegate>.Instance.RemoveDelegate(l_Dropping);

        // 0.45 s is before the music timer's 0.5 s; the next step to 0.55 s passes it.
        Host.StepSeconds(0.45f);
        Assert.False(Singleton<FabricManager>.Instance.IsAudioPlaying(FabricManagerID.SoundEvent.mus_gfk_game));
        Host.StepSeconds(0.1f);
        Assert.True(Singleton<FabricManager>.Instance.IsAudioPlaying(FabricManagerID.SoundEvent.mus_gfk_game));

        // Totals of 0.95 s and then 1.1 s bracket the 1.0 s callback; a further second shows it
        // fires only once.
        Host.StepSeconds(0.4f);
        Assert.Equal(0, l_Calls);
        Host.StepSeconds(0.15f);
        Assert.Equal(1, l_Calls);

        Host.StepSeconds(1.0f);
        Assert.Equal(1, l_Calls);
        Assert.Equal(0, l_Dropped);
    }

    [Fact]
    public void PhysicsPauseSavesTheScaleAndResumeRestoresIt()
    {
        PhysicsManager l_Physics = Singleton<PhysicsManager>.Instance;
        List<float> l_Told = new List<float>();
        PhysicsManager.TimeScaleDelegate l_OnScaled = i_Scale => l_Told.Add(i_Scale);
        PhysicsManager.OnTimeScaled += l_OnScaled;
        try
        {
            // Pausing stores the current 0.5 and sets the scale to 0; resuming puts the stored
            // value back.
            l_Physics.TimeScale = 0.5f;
            l_Physics.PausePhysics();
            Assert.Equal(0.0f, l_Physics.TimeScale);
            Host.Step();
            Assert.Equal(0.0f, l_Physics.DeltaTime);
            l_Physics.ResumePhysics();
            Assert.Equal(0.5f, l_Physics.TimeScale);
            Host.Step();
            // 0.025 is the restored scale of 0.5 times the time one host step advances.
            Assert.Equal(0.025f, l_Physics.DeltaTime, 5);

            // A second pause in a row saves 0, so resuming falls back to 1.
            l_Physics.PausePhysics();
            l_Physics.PausePhysics();
            l_Physics.ResumePhysics();
            Assert.Equal(1.0f, l_Physics.TimeScale);
            // Only one notification, carrying 0.5, arrived across the setter and all the pause and
            // resume calls.
            Assert.Equal(new List<float> { 0.5f }, l_Told);
        }
        finally
        {
            PhysicsManager.OnTimeScaled -= l_OnScaled;
        }
    }

    /// <summary>
    /// Either 512 of memory or a 600-pixel screen height alone marks the device as low end; 700
    /// with 720 pixels does not.
    /// </summary>
    [Theory]
    [InlineData(512, 1080, true)]
    [InlineData(2048, 600, true)]
    [InlineData(700, 720, false)]
    public void QualityManagerFlagsLowEndDevices(int i_Memory, int i_ScreenHeight, bool i_LowEnd)
    {
        // Memory and screen are set before the launcher scene loads the managers.
        Host.SetSystemMemory(i_Memory);
        Host.SetScreen(1280, i_ScreenHeight);
        LoadLauncherScene();

        Assert.Equal(i_LowEnd, Singleton<QualityManager>.Instance.IsLowEndDevice());
    }

    [Fact]
    public void AnalyticsReachThePluginAndLongTouchesAreTimed()
    {
        LoadLauncherScene();
        // Past the loading screen, once the main menu has reported itself.
        Host.StepSeconds(2.0f);
        // Drops the calls made during start-up, so the list holds only this test's calls.
        ADMSPlugin.ClearCalls();
        string l_AppName = ADMSManager.Instance.GetAppName();

        ADMSManager.Instance.TrackEvent(40, "pev1=test");
        // The plugin receives the state lower-cased and prefixed with the app name and a colon.
        ADMSManager.Instance.TrackAppState("Home");
        Host.SetTouchCount(1);
        // One touch held for 16 s is reported at the 5 s and 15 s marks, each with an empty second
        // argument.
        Host.StepSeconds(16.0f);
        Host.SetTouchCount(0);
        Host.Step();

        Assert.Equal(new List<string>
        {
            "TrackEvent(40, pev1=test)",
            "TrackAppState(" + l_AppName + ":home)",
            "TrackTimedTouch(5, )",
            "TrackTimedTouch(15, )",
        }, ADMSPlugin.Calls);
    }
}
