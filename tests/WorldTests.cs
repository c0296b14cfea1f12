/*
 * Builds small levels through LevelScene.Load and checks planets and world objects by stepping
 * Host frames and firing collisions, triggers and mouse input by hand. StepUntil returns elapsed
 * game time, which most timing checks compare within 0.06 s, a little over the 0.05 s frame set by
 * StandInTest; it, Offset and Earned are also used by WorldHazardsTests. Builders such as
 * LoadNova, AddHollow, AsteroidLevel and AddTractorField assemble an object with the components,
 * children and clips its behaviour reads, and Tap and PressGate drive input with a step after each
 * press and release.
 */
using UnityEngine;
using Xunit;
using Info = ColliderEvent.CallbackInfo;

/// <summary>
/// The world in a small level (LevelScene): planets, tractor fields and the fish cannon.
/// </summary>
public class WorldTests : StandInTest
{
    /// <summary>
    /// Checks the condition before each step, so it returns 0 when the condition already holds. It
    /// gives up after 1000 steps, about 50 s of game time, and returns the elapsed time even then,
    /// so callers bound or compare the result instead of assuming success.
    /// </summary>
    internal static float StepUntil(System.Func<bool> i_Done)
    {
        float l_Start = Time.time;
        for (int i = 0; i < 1000 && !i_Done(); ++i)
        {
            Host.Step();
        }
        return Time.time - l_Start;
    }

    /// <summary>
    /// World-space vector from the first component's object to the second's.
    /// </summary>
    internal static Vector3 Offset(Component i_From, Component i_To)
    {
        return i_To.transform.position - i_From.transform.position;
    }

    /// <summary>
    /// True once the profile's badge of that ID reports completed.
    /// </summary>
    internal static bool Earned(BadgeID.ID i_Badge)
    {
        return Singleton<BadgeManager>.Instance.GetBadge(i_Badge).Completed();
    }

    /// <summary>
    /// A 5 s clip stored under i_Name, so tests can ask the Animation whether that state is playing
    /// by name.
    /// </summary>
    static AnimationClip Clip(Animation i_Animation, string i_Name)
    {
        AnimationClip l_Clip = new AnimationClip(i_Name, 5f);
        i_Animation.AddClip(l_Clip, i_Name);
        return l_Clip;
    }

    /// <summary>
    /// Start 0.5 s and idle, charge and burst each 1 s; returns the nova and hands back the level
    /// through o_Level already playing.
    /// </summary>
    static NovaPlanet LoadNova(out LevelScene o_Level)
    {
        NovaPlanet l_Nova = null;
        o_Level = LevelScene.Load(l =>
        {
            l_Nova = l.AddPlanet<NovaPlanet>(Vector2.zero, 2f);
            l_Nova.m_StartTime = 0.5f;
            l_Nova.m_IdleTime = l_Nova.m_ChargeTime = l_Nova.m_BurstTime = 1f;
            l_Nova.m_Renderer = l_Nova.gameObject.AddComponent<SpriteRenderer>();
            Animation l_Animation = LevelScene.AddAnimation(l_Nova.gameObject);
            l_Nova.m_Idle = Clip(l_Animation, "Idle");
            l_Nova.m_Charge = Clip(l_Animation, "Charge");
            l_Nova.m_Burst = Clip(l_Animation, "Burst");
            // A second planet, 20 units away.
            l.AddPlanet<Planet>(new Vector2(20f, 0f), 2f);
        });
        o_Level.Play();
        return l_Nova;
    }

    [Fact]
    public void NovaPlanetCyclesHurtsLateInABurstAndALastMomentEscapeEarnsNickOfTime()
    {
        LevelScene l_Level;
        NovaPlanet l_Nova = LoadNova(out l_Level);
        Animation l_Animation = l_Nova.animation;
        Player l_Player = l_Level.Player;

        // Lines up on a charge start so the phase lengths below can be timed.
        StepUntil(() => l_Animation.IsPlaying("Charge"));
        // Charge lasts its 1 s before the burst begins, with the nova sound.
        Assert.Equal(1f, StepUntil(() => l_Animation.IsPlaying("Burst")), 0.06f);
        Assert.True(Singleton<FabricManager>.Instance.IsAudioPlaying(FabricManagerID.SoundEvent.ok_gfk_nova));
        // 0.3 s into the burst the shield is still 2; by 0.45 s it has dropped to 1.
        Host.StepSeconds(0.3f);
        Assert.Equal(2, l_Player.m_ShieldLife);
        Host.StepSeconds(0.15f);
        Assert.Equal(1, l_Player.m_ShieldLife);
        // The burst ends 0.55 s later, 1 s in all (0.3 + 0.15 + 0.55), and idle then runs 1 s to
        // the next charge.
        Assert.Equal(0.55f, StepUntil(() => l_Animation.IsPlaying("Idle")), 0.06f);
        Assert.Equal(1f, StepUntil(() => l_Animation.IsPlaying("Charge")), 0.06f);

        // Leaving 0.85 s into the charge counts as the last moment and earns Nick_of_Time.
        Host.StepSeconds(0.85f);
        Host.CollisionExit(l_Player.gameObject, l_Nova.gameObject, l_Player.transform.position);
        Assert.True(Earned(BadgeID.ID.Nick_of_Time));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnEarlierEscapeFromANovaEarnsNothing()
    {
        LevelScene l_Level;
        NovaPlanet l_Nova = LoadNova(out l_Level);
        StepUntil(() => l_Nova.animation.IsPlaying("Charge"));
        // Leaving 0.7 s into the charge is too early for the badge.
        Host.StepSeconds(0.7f);
        Host.CollisionExit(l_Level.Player.gameObject, l_Nova.gameObject, l_Level.Player.transform.position);
        Assert.False(Earned(BadgeID.ID.Nick_of_Time));
    }

    /// <summary>
    /// The inside planet's offset, 40 units below the outside one.
    /// </summary>
    static readonly Vector3 c_Inside = new Vector3(0f, -40f, 0f);

    /// <summary>
    /// A child named Gate at i_Position; with a hollow object given, a ColliderEvent forwards
    /// player collisions to it as PlayerCollided. The inputs pass null and get only the box
    /// collider.
    /// </summary>
    static Collider2D Gate(Component i_Planet, Vector3 i_Position, GameObject i_Hollow)
    {
        GameObject l_Gate = LevelScene.Child(i_Planet.gameObject, "Gate");
        l_Gate.transform.localPosition = i_Position;
        if (i_Hollow != null)
        {
            l_Gate.AddComponent<ColliderEvent>().m_Callbacks.Add(new Info { m_Callback = "PlayerCollided", m_CollisionTag = "Player", m_Object = i_Hollow });
        }
        return l_Gate.AddComponent<BoxCollider2D>();
    }

    // The planet the player starts on, its inside far below, gates on both crusts that tell the
    // hollow planet when the player touches them, inputs, and the fade.
    static HollowPlanet AddHollow(LevelScene i_Level)
    {
        // Pooled effects carrying the clip names the hollow planet plays.
        LevelScene.AddPoolPrefab("fxHollowPlanet_Poke", "fxHollowPlanet_Poke_IN", "fxHollowPlanet_Poke_OUT");
        LevelScene.AddPoolPrefab("fxHollowPlanet_Exit", "fxHollowPlanet_Exit_IN", "fxHollowPlanet_Exit_IDLE", "fxHollowPlanet_Exit_OUT");
        GameObject l_Fade = i_Level.Add("ScreenTransition");
        l_Fade.AddComponent<SpriteRenderer>();
        l_Fade.AddComponent<ScreenTransition>();

        Planet l_Outside = i_Level.AddPlanet<Planet>(Vector2.zero, 2f);
        // Both planets start at the origin; the inside one is expected to sit at
        // m_InsidePlanetOffset, as the camera check shows.
        InsidePlanet l_Inside = i_Level.AddPlanet<InsidePlanet>(Vector2.zero, 3f);
        l_Inside.m_InsideRadius = 3f;
        i_Level.AddPlayer(new Vector2(0f, 2.5f));
        GameObject l_Object = i_Level.Add("HollowPlanet");
        HollowPlanet l_Hollow = l_Object.AddComponent<HollowPlanet>();
        l_Hollow.m_HollowID = HollowPlanet.AllHollowPlanets.World_02_Level_04;
        l_Hollow.m_OutsidePlanet = l_Outside;
        l_Hollow.m_InsidePlanet = l_Inside;
        l_Hollow.m_InsidePlanetOffset = c_Inside;
        // The outside gate sits 2.5 to the right on the crust, the inside gate 3.5 below the inner
        // centre.
        l_Hollow.m_OutsideGate = Gate(l_Outside, new Vector3(2.5f, 0f, 0f), l_Object);
        l_Hollow.m_InsideGate = Gate(l_Inside, new Vector3(0f, -3.5f, 0f), l_Object);
        l_Hollow.m_OutsideInput = Gate(l_Outside, Vector3.zero, null);
        l_Hollow.m_InsideInput = Gate(l_Inside, Vector3.zero, null);
        l_Hollow.m_EnterFX = LevelScene.AddAnimation(LevelScene.Child(l_Object, "EnterFX"), "fxEnter");
        l_Hollow.m_ExitFX = LevelScene.AddAnimation(LevelScene.Child(l_Object, "ExitFX"), "fxExit");
        i_Level.AddPlanet<Planet>(new Vector2(20f, 0f), 2f);
        return l_Hollow;
    }

    // A press on the hollow planet's input as the level wires it (the wiring is scene data).
    static void PressGate(HollowPlanet i_Hollow)
    {
        // Each message is followed by a step so press and release land in separate frames.
        i_Hollow.SendMessage("PressFinger");
        Host.Step();
        i_Hollow.SendMessage("ReleaseFinger");
        Host.Step();
    }

    [Fact]
    public void HollowPlanetGateLeadsThroughTheCrustToTheInsideWithGravityOutwardAndBack()
    {
        HollowPlanet l_Hollow = null;
        LevelScene l_Level = LevelScene.Load(l => l_Hollow = AddHollow(l));
        l_Level.Play();
        Player l_Player = l_Level.Player;
        InsidePlanet l_Inside = l_Hollow.m_InsidePlanet;
        // A fresh profile has discovered no hollow planet other than this one.
        for (HollowPlanet.AllHollowPlanets l_ID = 0; l_ID < HollowPlanet.AllHollowPlanets.COUNT; ++l_ID)
        {
            Assert.False(l_ID != l_Hollow.m_HollowID && Singleton<ProfileManager>.Instance.CurrentProfile.HollowPlanetDiscovered(l_ID));
        }

        PressGate(l_Hollow);
        Assert.True(l_Hollow.m_OutsideGate.enabled);
        // Touching the open gate turns the player's collider off and earns InnerSpace.
        Host.CollisionEnter(l_Player.gameObject, l_Hollow.m_OutsideGate.gameObject, l_Player.transform.position);
        Assert.False(l_Player.collider2D.enabled);
        Assert.True(Earned(BadgeID.ID.InnerSpace));
        // The move to the inside planet takes about 2.4 s, behind the screen transition.
        Assert.Equal(2.4f, StepUntil(() => l_Player.PlanetOrbiting == l_Inside), 0.1f);
        Assert.True(Singleton<ScreenTransition>.Instance.gameObject.activeSelf);
        Assert.Equal(l_Hollow.m_InsideGate.transform.position, l_Player.transform.position);
        // The camera centres on the inside at its usual z of -50.
        Assert.Equal(c_Inside + new Vector3(0f, 0f, -50f), Camera.main.transform.position);

        // On the inner surface, head to the centre: a jump leaves inward and the fall pulls outward.
        Host.StepSeconds(0.5f);
        Vector3 l_Out = l_Player.transform.position - c_Inside;
        // The player stands 3.5 from the inner centre, the depth of the inside gate.
        Assert.Equal(3.5f, l_Out.magnitude, 1);
        // The player's up points toward the centre.
        Assert.True(Vector3.Dot(l_Player.transform.up, l_Out) < 0f);
        Host.SetMouse(true, Vector3.zero);
        Host.Step(2);
        // Two frames of press give a jump velocity toward the centre.
        Assert.True(Vector2.Dot(l_Player.rigidbody2D.velocity, l_Out) < 0f);
        Host.SetMouse(false, Vector3.zero);
        Host.StepSeconds(1f);
        // A second later the velocity points outward, the reversed gravity at work.
        Assert.True(Vector2.Dot(l_Player.rigidbody2D.velocity, l_Player.transform.position - c_Inside) > 0f);
        // Puts the player back on the inner surface before the way out.
        l_Level.Land(l_Inside.gameObject);

        PressGate(l_Hollow);
        Host.CollisionEnter(l_Player.gameObject, l_Hollow.m_InsideGate.gameObject, l_Player.transform.position);
        // Back out, the player stands at the outside gate and the inside planet is deactivated.
        StepUntil(() => l_Player.PlanetOrbiting != l_Inside);
        Assert.Equal(l_Hollow.m_OutsideGate.transform.position, l_Player.transform.position);
        Assert.False(l_Inside.gameObject.activeSelf);
        Host.StepSeconds(0.25f);
        Assert.True(l_Player.OnPlanet());
        Assert.Empty(Host.Errors);
    }

    // Records every other external planet in the profile; true once the whole set is found.
    static bool FindAllExternalPlanetsBut(ExternalPlanet.AllExternalPlanets i_ID)
    {
        bool l_All = false;
        for (ExternalPlanet.AllExternalPlanets l_ID = 0; l_ID < ExternalPlanet.AllExternalPlanets.COUNT; ++l_ID)
        {
            // i_ID is skipped; l_All ends as what the call returned for the last ID checked.
            l_All = l_ID == i_ID ? l_All : Singleton<ProfileManager>.Instance.CurrentProfile.ExternalPlanetDiscovered(l_ID);
        }
        return l_All;
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ExternalPlanetTakesTheCameraWhileNearAndIsKeptAsDiscovered(bool i_OthersFound)
    {
        ExternalPlanet l_External = null;
        LevelScene l_Level = LevelScene.Load(l =>
        {
            l.AddPlanet<Planet>(Vector2.zero, 2f);
            Planet l_Far = l.AddPlanet<Planet>(new Vector2(20f, 0f), 2f);
            GameObject l_Orbit = LevelScene.Child(l_Far.gameObject, "Orbit");
            l_Orbit.AddComponent<CircleCollider2D>().isTrigger = true;
            l_External = l_Orbit.AddComponent<ExternalPlanet>();
            l_External.m_ExternalID = ExternalPlanet.AllExternalPlanets.ExternalPlanet07;
            l_External.m_Planet = l_Far;
        });
        l_Level.Play();
        // With others found, the first call records them and the set is not yet complete; with
        // none found, short-circuiting skips the call.
        Assert.False(i_OthersFound && FindAllExternalPlanetsBut(l_External.m_ExternalID));

        // Entering the orbit trigger marks this planet found, which completes the set only when
        // the others were recorded.
        Host.TriggerEnter(l_External.gameObject, l_Level.Player.gameObject);
        Assert.Equal(i_OthersFound, Earned(BadgeID.ID.Off_the_Map));
        Host.StepSeconds(15f);
        // After 15 s near, the camera centres on the far planet at (20, 0).
        Assert.Equal(new Vector3(20f, 0f, -50f), Camera.main.transform.position, new VectorNear(0.05f));
        Host.TriggerExit(l_External.gameObject, l_Level.Player.gameObject);
        Host.StepSeconds(8f);
        // 8 s after leaving, the camera is back within 6 units of the start.
        Assert.InRange(Camera.main.transform.position.x, -6f, 6f);
        // The profile keeps this one: the others complete the set.
        Assert.True(FindAllExternalPlanetsBut(l_External.m_ExternalID));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WaterPlanetSinksAndSlowsThePlayerAndFillsBackOnceLeft()
    {
        WaterPlanet l_Water = null;
        LevelScene l_Level = LevelScene.Load(l =>
        {
            l.AddPlanet<Planet>(Vector2.zero, 2f);
            l.AddPlayer(new Vector2(0f, 2.5f));
            // A water planet 8 units above the start, radius 2, sinking at 1 unit a second.
            l_Water = l.AddPlanet<WaterPlanet>(new Vector2(0f, 8f), 2f);
            l_Water.m_SinkSpeed = 1f;
            l.AddPlanet<Planet>(new Vector2(20f, 0f), 2f);
        });
        l_Level.Play();
        Player l_Player = l_Level.Player;

        l_Level.Land(l_Water.gameObject);
        Host.Step();
        // The liquid trail plays its in clip on landing.
        Assert.True(l_Player.m_LiquidTrailFX.IsPlaying("fxLiquidTrail_IN"));
        Host.StepSeconds(1f);
        // After 1 s on water the speed factor is 0.25 and the player has sunk to the checked
        // distance from the centre.
        Assert.Equal(0.25f, l_Water.SpeedMod, 2);
        Assert.Equal(0.4f + 0.5f, Offset(l_Water, l_Player).magnitude, 1);

        l_Level.Land(l_Level.Planets[0].gameObject);
        Host.Step();
        // Leaving plays the trail's out clip, and after 1 s the player radius is back to the full
        // 2.
        Assert.True(l_Player.m_LiquidTrailFX.IsPlaying("fxLiquidTrail_OUT"));
        Host.StepSeconds(1f);
        Assert.Equal(2f, l_Water.RadiusForPlayer);
    }

    [Fact]
    public void IcePlanetGlintsAndItsSlideStartsAgainOnEachLanding()
    {
        IcePlanet l_Ice = null;
        LevelScene l_Level = LevelScene.Load(l =>
        {
            l_Ice = l.AddPlanet<IcePlanet>(Vector2.zero, 2f);
            l_Ice.m_SpeedMod = 0.5f;
            l_Ice.m_Acceleration = 1f;
            l_Ice.m_PlanetReflect = l_Ice.gameObject.AddComponent<Animator>();
            l.AddPlanet<Planet>(new Vector2(20f, 0f), 2f);
        });
        l_Level.Play();

        // The first glint comes within 5.25 s and lasts about 0.25 s.
        Assert.InRange(StepUntil(() => l_Ice.m_PlanetReflect.GetBool("Reflect")), 0f, 5.25f);
        Assert.Equal(0.25f, StepUntil(() => !l_Ice.m_PlanetReflect.GetBool("Reflect")), 0.06f);
        Host.StepSeconds(1f);
        // Unlanded for a second, the factor has settled at m_SpeedMod.
        Assert.Equal(0.5f, l_Ice.SpeedMod);
        l_Level.Player.SetFall();
        l_Level.Land(l_Ice.gameObject);
        // A new landing restarts the slide from 1 and moves it toward 0.5 at m_Acceleration; with
        // a 0.05 s frame that is 0.975.
        Assert.Equal(1f - 0.5f * Time.deltaTime, l_Ice.SpeedMod, 2);
    }

    /// <summary>
    /// A level whose asteroid starts at (0, 10) on a spline through i_Nodes.
    /// </summary>
    static LevelScene AsteroidLevel(float i_Speed, bool i_Closed, params Vector3[] i_Nodes)
    {
        return LevelScene.Load(l =>
        {
            l.AddPlanet<Planet>(Vector2.zero, 2f);
            // The asteroid sits on the spline's first node.
            Asteroid l_Asteroid = l.AddPlanet<Asteroid>(new Vector2(0f, 10f), 1f);
            l_Asteroid.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0f;
            GameObject l_Spline = l.Add("Spline");
            foreach (Vector3 l_Node in i_Nodes)
            {
                // Each Node child takes its world position in the order given.
                LevelScene.Child(l_Spline, "Node").transform.position = l_Node;
            }
            l_Asteroid.m_Spline = l_Spline.AddComponent<Spline>();
            l_Asteroid.m_Spline.autoClose = i_Closed;
            l_Asteroid.m_Speed = i_Speed;
            // A far planet 40 units away.
            l.AddPlanet<Planet>(new Vector2(40f, 0f), 2f);
        });
    }

    [Fact]
    public void AsteroidCarriesThePlayerAlongItsSplineAndStopsWithTime()
    {
        LevelScene l_Level = AsteroidLevel(2f, false, new Vector3(0f, 10f, 0f), new Vector3(20f, 10f, 0f));
        Asteroid l_Asteroid = (Asteroid)l_Level.Planets[1];
        l_Level.Play();
        l_Level.Land(l_Asteroid.gameObject);
        Vector3 l_Start = l_Asteroid.transform.position;

        Host.StepSeconds(1f);
        // At speed 2 the asteroid moves 2 units along the straight spline in 1 s.
        Assert.Equal(l_Start + new Vector3(2f, 0f, 0f), l_Asteroid.transform.position, new VectorNear(0.1f));
        // The player rides along at 1.5 from the asteroid's centre.
        Assert.Equal(1.5f, Offset(l_Asteroid, l_Level.Player).magnitude, 1);
        // While the game is paused the asteroid does not move.
        LevelManager.Instance.PauseGame(true);
        l_Start = l_Asteroid.transform.position;
        Host.StepSeconds(1f);
        Assert.Equal(l_Start, l_Asteroid.transform.position);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AsteroidGoesRoundAClosedSplineBackward()
    {
        // A square of four nodes with autoClose, travelled at negative speed.
        LevelScene l_Level = AsteroidLevel(-2f, true, new Vector3(0f, 10f, 0f), new Vector3(10f, 10f, 0f), new Vector3(10f, 20f, 0f), new Vector3(0f, 20f, 0f));
        Asteroid l_Asteroid = (Asteroid)l_Level.Planets[1];
        l_Level.Play();
        Vector3 l_Start = l_Asteroid.transform.position;

        Host.StepSeconds(1f);
        // In 1 s it covers about 2 units; the range leaves room for the spline's curve.
        Assert.InRange((l_Asteroid.transform.position - l_Start).magnitude, 1.5f, 2.1f);
    }

    [Fact]
    public void VolcanoEruptsAfterItsWaitAndWaitsAgain()
    {
        Animator l_Animator = null;
        LevelScene.Load(l =>
        {
            GameObject l_Object = l.Add("Volcano");
            l_Animator = l_Object.AddComponent<Animator>();
            Volcano l_Volcano = l_Object.AddComponent<Volcano>();
            // Equal bounds make the random wait a fixed 2 s.
            l_Volcano.m_MinRand = l_Volcano.m_MaxRand = 2f;
        });

        StepUntil(() => l_Animator.GetBool("explode"));
        // Clearing the trigger lets GetBool detect the next eruption.
        l_Animator.ResetTrigger("explode");
        // The gap expected between eruptions is written as 1.5 + 2, the 2 being the fixed random
        // wait.
        Assert.Equal(1.5f + 2f, StepUntil(() => l_Animator.GetBool("explode")), 0.06f);
    }

    [Fact]
    public void MoonOrbitsWithoutJumpingAndHitsThePlayerWithItsEffect()
    {
        Moon l_Moon = null;
        LevelScene l_Level = LevelScene.Load(l =>
        {
            l.AddPlanet<Planet>(new Vector2(0f, 10f), 2f);
            l.AddPlanet<Planet>(new Vector2(20f, 0f), 2f);
            GameObject l_Object = l.Add("Moon");
            l_Object.transform.position = new Vector3(0f, 14f, 0f);
            l_Object.AddComponent<Rigidbody2D>().gravityScale = 0f;
            l_Object.AddComponent<CircleCollider2D>();
            l_Object.AddComponent<SpriteRenderer>();
            l_Moon = l_Object.AddComponent<Moon>();
            l_Moon.m_DistFromPlanet = 1f;
            l.AddPlayer(new Vector2(0f, 2.5f));
            LevelScene.AddPoolPrefab("fxMoon_Hit", "fxMoon_Hit");
        });
        l_Level.Play();
        // Holding the press asks for a jump; the moon must stay put.
        Host.SetMouse(true, Vector3.zero);
        Host.StepSeconds(1f);
        // The moon keeps 3 from its planet's centre: radius 2 plus m_DistFromPlanet 1.
        Assert.Equal(3f, Offset(l_Level.Planets[0], l_Moon).magnitude, 2);
        Assert.True(l_Moon.OnPlanet());

        // The hit effect appears at the contact point, plays, and is inactive 1.5 s later.
        Host.CollisionEnter(l_Moon.gameObject, l_Level.Player.gameObject, new Vector2(1f, 1f));
        GameObject l_Hit = GameObject.Find("fxMoon_Hit");
        Assert.Equal(new Vector3(1f, 1f, 0f), l_Hit.transform.position);
        Assert.True(l_Hit.animation.isPlaying);
        Host.StepSeconds(1.5f);
        Assert.False(l_Hit.activeSelf);
        Assert.Empty(Host.Errors);
    }

    static TractorField AddTractorField(LevelScene i_Level, Vector3 i_Position)
    {
        GameObject l_Object = i_Level.Add("TractorField");
        l_Object.transform.position = i_Position;
        // A unit-radius collider, the area a tap must hit.
        l_Object.AddComponent<CircleCollider2D>().radius = 1f;
        TractorField l_Field = l_Object.AddComponent<TractorField>();
        l_Field.m_Animation = LevelScene.AddAnimation(l_Object);
        l_Field.m_AnimActivate = Clip(l_Field.m_Animation, "On");
        l_Field.m_AnimDeactivated = Clip(l_Field.m_Animation, "Off");
        return l_Field;
    }

    // Presses and releases the screen where i_Object is.
    static void Tap(Component i_Object)
    {
        // Presses at the object's screen position; the release is sent at the origin.
        Host.SetMouse(true, Camera.main.WorldToScreenPoint(i_Object.transform.position));
        Host.Step();
        Host.SetMouse(false, Vector3.zero);
        Host.Step();
    }

    [Fact]
    public void PressedTractorFieldAlonePullsThePlayerAndFourInARowEarnFieldFrenzy()
    {
        TractorField[] l_Fields = new TractorField[4];
        LevelScene l_Level = LevelScene.Load(l =>
        {
            for (int i = 0; i < 4; ++i)
            {
                // Four fields 6 units from the origin at 0, 90, 180 and 270 degrees.
                l_Fields[i] = AddTractorField(l, Quaternion.Euler(0f, 0f, 90f * i) * new Vector3(6f, 0f, 0f));
            }
        });
        l_Level.Play();
        Player l_Player = l_Level.Player;

        Tap(l_Fields[0]);
        float l_Distance = Offset(l_Fields[0], l_Player).magnitude;
        Host.StepSeconds(0.5f);
        // In 0.5 s the pull brings the player more than 0.5 closer and off the planet.
        Assert.True(Offset(l_Fields[0], l_Player).magnitude < l_Distance - 0.5f);
        Assert.False(l_Player.OnPlanet());
        // A field pressed again only cuts the row back to the fields after it.
        foreach (int i in new int[] { 1, 2, 0 })
        {
            Tap(l_Fields[i]);
        }
        // Re-tapping field 0 leaves it on, while field 2 is off.
        Assert.True(l_Fields[0].m_Animation.IsPlaying("On"));
        Assert.True(l_Fields[2].m_Animation.IsPlaying("Off"));
        Assert.True(Singleton<FabricManager>.Instance.IsAudioPlaying(FabricManagerID.SoundEvent.ob_gfk_tractor_activate));
        Assert.False(Earned(BadgeID.ID.Field_Frenzy));
        // Field 3 makes four in a row and earns Field_Frenzy.
        Tap(l_Fields[3]);
        Assert.True(Earned(BadgeID.ID.Field_Frenzy));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ReleasedTractorFieldLetsGoAfterItsTime()
    {
        TractorField l_Field = null;
        LevelScene l_Level = LevelScene.Load(l => l_Field = AddTractorField(l, new Vector3(6f, 0f, 0f)));
        l_Level.Play();

        Tap(l_Field);
        // Pressed again within the delay, it lets go only after the delay from the last release.
        Host.StepSeconds(1f);
        Tap(l_Field);
        Host.StepSeconds(1.9f);
        // 1.9 s after the second tap the field still holds the player's input lock, its on clip
        // and its sound.
        Assert.True(InputLock.Locked(InputLock.LockType.Player));
        Assert.True(l_Field.m_Animation.IsPlaying("On"));
        Assert.True(Singleton<FabricManager>.Instance.IsAudioPlaying(FabricManagerID.SoundEvent.ob_gfk_tractor_activate));
        Host.StepSeconds(0.15f);
        // Within 0.15 s more it lets go: the lock clears, the off clip plays and the sound stops.
        Assert.False(InputLock.Locked(InputLock.LockType.Player));
        Assert.True(l_Field.m_Animation.IsPlaying("Off"));
        Assert.False(Singleton<FabricManager>.Instance.IsAudioPlaying(FabricManagerID.SoundEvent.ob_gfk_tractor_activate));
    }

    [Fact]
    public void FishCannonCatchesThePlayerTurnsAndFiresItOnAPress()
    {
        FishCannon l_Cannon = null;
        LevelScene l_Level = LevelScene.Load(l =>
        {
            GameObject l_Object = l.Add("FishCannon");
            l_Object.tag = "FishCannon";
            // A trigger collider whose ColliderEvent forwards player triggers to
            // CollidedWithPlayer on the cannon itself.
            l_Object.AddComponent<CircleCollider2D>().isTrigger = true;
            l_Object.AddComponent<ColliderEvent>().m_Callbacks.Add(new Info { m_Callback = "CollidedWithPlayer", m_CollisionTag = "Player", m_Object = l_Object, m_CollisionType = Info.CollisionType.Trigger });
            l_Cannon = l_Object.AddComponent<FishCannon>();
            l_Cannon.m_Animator = l_Object.AddComponent<Animator>();
            l_Cannon.m_PlayerPos = LevelScene.Child(l_Object, "PlayerPos").transform;
            l_Object.transform.position = new Vector3(0f, 8f, 0f);
            l_Cannon.m_RotationSpeed = 90f;
        });
        l_Level.Play();
        Player l_Player = l_Level.Player;
        // The cannon starts pointing at the player.
        Assert.True(Vector3.Angle(l_Cannon.transform.up, Offset(l_Cannon, l_Player)) < 1f);

        // Flying in: the seat holds the player still.
        l_Player.rigidbody2D.velocity = new Vector2(0f, 8f);
        Host.TriggerEnter(l_Cannon.gameObject, l_Player.gameObject);
        // Caught on entry, the player is snapped to the cannon.
        Assert.Equal(l_Cannon.transform.position, l_Player.transform.position);
        Vector3 l_Up = l_Cannon.transform.up;
        Host.StepSeconds(1f);
        Assert.Equal(l_Cannon.m_PlayerPos.position, l_Player.transform.position);
        // At 90 degrees a second the cannon turns 90 degrees clockwise in 1 s with the player held
        // at the PlayerPos child.
        Assert.Equal(Quaternion.Euler(0f, 0f, -90f) * l_Up, l_Cannon.transform.up, new VectorNear(0.02f));

        // Two frames of press fire the player.
        Host.SetMouse(true, Vector3.zero);
        Host.Step(2);
        Assert.Null(l_Player.transform.parent);
        // Unparented, the player leaves along the cannon's up at 500 times the fixed time step,
        // and the Burst flag is set.
        Assert.Equal((Vector2)l_Cannon.transform.up * 500f * Time.fixedDeltaTime, l_Player.rigidbody2D.velocity);
        Assert.True(l_Cannon.m_Animator.GetBool("Burst"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ForceFieldSitsOnItsPlanetAndTurnsWithPhysicsTime()
    {
        ForceField l_Field = null;
        LevelScene l_Level = LevelScene.Load(l =>
        {
            l_Field = l.Add("ForceField").AddComponent<ForceField>();
            l_Field.m_PlanetAssigned = l.AddPlanet<Planet>(new Vector2(5f, 5f), 2f);
            l.AddPlanet<Planet>(Vector2.zero, 2f);
        });
        // Load alone already places the field on its assigned planet.
        Assert.Equal(new Vector3(5f, 5f, 0f), l_Field.transform.position);
        Host.StepSeconds(1f);
        // Before Play the field does not turn.
        Assert.Equal(0f, l_Field.transform.eulerAngles.z);

        l_Level.Play();
        float l_Angle = l_Field.transform.eulerAngles.z;
        Host.StepSeconds(1f);
        // After Play it turns by 50 degrees in 1 s.
        Assert.Equal(50f, Mathf.DeltaAngle(l_Angle, l_Field.transform.eulerAngles.z), 1);
    }
}
