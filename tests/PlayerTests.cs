/*
 * Drives the player through scripted levels. Each test loads a LevelScene, sometimes adding
 * planets, blockers or pickups in its setup callback, and calls Play. It then advances time with
 * Host steps and feeds in mouse presses, collisions and trigger events. Finally it checks the
 * player's transform, rigidbody, shield and effects, and the singleton managers. Small helpers
 * measure orbit angle, script presses and jumps, and build blockers, pickups and vehicle prefabs
 * in code. Jump leaves its launch velocity and normal in two static fields, which the jump test
 * reads right after calling it.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The player in a small level (LevelScene): orbit, jump and fall, damage, push and freeze,
/// power-ups, vehicles, water planets and the crust, and presses on objects.
/// </summary>
public class PlayerTests : StandInTest
{
    /// <summary>
    /// The angle in radians the player turns around the planet in i_Seconds (clockwise is negative).
    /// </summary>
    static float Turn(Player i_Player, Planet i_Planet, float i_Seconds)
    {
        Vector2 l_Before = i_Player.transform.position - i_Planet.transform.position;
        Host.StepSeconds(i_Seconds);
        Vector2 l_After = i_Player.transform.position - i_Planet.transform.position;
        // The cross product of the two offsets gives the sine and the dot product the cosine of
        // the angle between them, so Atan2 returns the signed turn in (-π, π]. For example, (0,
        // 2.5) to (2.5, 0) gives Atan2(-6.25, 0) = -π/2, a clockwise quarter turn. A turn of more
        // than half a revolution within i_Seconds wraps around.
        return Mathf.Atan2(l_Before.x * l_After.y - l_Before.y * l_After.x, Vector2.Dot(l_Before, l_After));
    }

    /// <summary>
    /// The expected turn is the rate times the half second measured: -2 × 0.5 = -1 rad on a plain
    /// planet, and -1 × 0.5 = -0.5 rad on ice, where m_SpeedMod is 0.5.
    /// </summary>
    [Theory]
    [InlineData(false, 2.0f)]
    [InlineData(true, 1.0f)]
    public void OrbitWalksAroundThePlanetUprightSlowerOnIce(bool i_Ice, float i_RadiansPerSecond)
    {
        LevelScene l_Level = LevelScene.Load(l =>
        {
            if (i_Ice)
            {
                IcePlanet l_Ice = l.AddPlanet<IcePlanet>(Vector2.zero, 2f);
                l_Ice.m_SpeedMod = 0.5f;
                // Set very high so the turn measured over half a second can be compared with the
                // steady rate alone.
                l_Ice.m_Acceleration = 1000f;
                l_Ice.m_PlanetReflect = l_Ice.gameObject.AddComponent<Animator>();
            }
            else
            {
                l.AddPlanet<Planet>(Vector2.zero, 2f);
            }
            // Both cases get a second planet at (0, 10); only Planets[0] is measured.
            l.AddPlanet<Planet>(new Vector2(0f, 10f), 2f);
        });
        l_Level.Play();
        Planet l_Planet = l_Level.Planets[0];
        // One step runs before measuring, so Turn starts from a level that has already gone
        // through a frame.
        Host.Step();

        Assert.Equal(-i_RadiansPerSecond * 0.5f, Turn(l_Level.Player, l_Planet, 0.5f), 2);
        Vector2 l_Up = l_Level.Player.transform.position - l_Planet.transform.position;
        // The player orbits 2.5 from the centre of a radius-2 planet, and walking must keep that
        // distance.
        Assert.Equal(2.5f, l_Up.magnitude, 2);
        // Upright means the player's up axis stays within 1 degree of the line from the planet
        // centre out to the player.
        Assert.True(Vector2.Angle(l_Level.Player.transform.up, l_Up) < 1f);
        Assert.Empty(Host.Errors);
    }

    static void Press(bool i_Down)
    {
        // Presses are made at screen position zero; the single step lets the player read the new
        // button state.
        Host.SetMouse(i_Down, Vector3.zero);
        Host.Step();
    }

    /// <summary>
    /// Static, so they keep the values of the latest Jump call; read them only right after calling
    /// Jump.
    /// </summary>
    static Vector2 s_JumpVelocity, s_JumpNormal;

    /// <summary>
    /// Jumps at 50 frames a second, held or released at once; returns the jump's fixed steps and keeps
    /// its velocity and the planet normal it left from.
    /// </summary>
    static int Jump(Player i_Player, bool i_Hold)
    {
        // A frame time of 0.02 s gives the 50 frames a second of the summary.
        Host.FrameTime = 0.02f;
        Press(true);
        // Taken after the first pressed frame, pointing from the planet centre out to the player,
        // while the player still has an orbiting planet.
        s_JumpNormal = (i_Player.transform.position - i_Player.PlanetOrbiting.transform.position).normalized;
        // The second frame keeps the button down for a held jump, or releases it at once.
        Press(i_Hold);
        s_JumpVelocity = i_Player.rigidbody2D.velocity;
        // Counting starts at 1 for the frame already stepped at the launch velocity. Each further
        // step whose velocity is still exactly that velocity adds one, and the first step where it
        // changes ends the loop. A 0.75 s held jump at 0.02 s a step counts about 37 or 38.
        int l_Steps = 1;
        for (Host.Step(); i_Player.rigidbody2D.velocity == s_JumpVelocity; Host.Step())
        {
            ++l_Steps;
        }
        // Releases the button so later steps start with it up, whether or not it was held.
        Host.SetMouse(false, Vector3.zero);
        return l_Steps;
    }

    [Theory]
    [InlineData(true, 0.75f)]
    [InlineData(false, 0.25f)]
    public void PressJumpsOutwardAsLongAsHeldWithinLimitsThenTheFallLandsAndReportsAirTime(bool i_Hold, float i_JumpTime)
    {
        LevelScene l_Level = LevelScene.Load();
        l_Level.Play();
        Player l_Player = l_Level.Player;
        Planet l_Planet = l_Level.Planets[0];
        float l_Start = Time.time;

        // Steps times the fixed step gives the jump's length: 0.75 s held, 0.25 s released, within
        // one 0.02 s step.
        Assert.Equal(i_JumpTime, Jump(l_Player, i_Hold) * Time.fixedDeltaTime, 0.02f);
        // Projecting the launch velocity on the launch normal gives its outward part. This must
        // equal the x of m_JumpForce applied over one fixed step.
        Assert.Equal(l_Player.m_JumpForce.x * Time.fixedDeltaTime, Vector2.Dot(s_JumpVelocity, s_JumpNormal), 3);

        // Steps the fall until the player is within 3 of the centre (0.5 outside its 2.5 orbit),
        // or until 200 steps have run; Land then settles it on the planet.
        for (int i = 0; i < 200 && (l_Player.transform.position - l_Planet.transform.position).magnitude > 3f; ++i)
        {
            Host.Step();
        }
        l_Level.Land(l_Planet.gameObject);
        Assert.True(l_Player.OnPlanet());
        // The Out_of_Touch badge holds the time since l_Start within 0.05 s, covering both the
        // jump and the fall.
        Assert.Equal(Time.time - l_Start, Singleton<BadgeManager>.Instance.GetBadge(BadgeID.ID.Out_of_Touch).m_CurrentValue, 0.05f);
        Assert.Equal(-1f, Singleton<BadgeManager>.Instance.GetBadge(BadgeID.ID.Jetsetter).m_CurrentValue);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheFallPullsHarderOnceTheSameAttractorStaysNearestLongerThanAllowed()
    {
        LevelScene l_Level = LevelScene.Load();
        l_Level.Play();
        Player l_Player = l_Level.Player;
        Vector3 l_Centre = l_Player.PlanetOrbiting.transform.position;
        // A huge max speed keeps the speed cap from clipping the velocity change being measured.
        l_Player.m_MaxSpeed = 1e6f;
        // With these values the assertions below expect an extra pull of (time the same attractor
        // has been nearest − 0.1) × 20.
        l_Player.m_SameAttractorMaxTime = 0.1f;
        l_Player.m_FailSafeAttractorFactor = 20f;
        Jump(l_Player, false);

        // Pull per fixed step: the velocity gained over the distance to the centre.
        Func<float> l_Pull = () =>
        {
            Vector2 l_Before = l_Player.rigidbody2D.velocity;
            // Velocity and distance are both taken before the step. Dividing the velocity gained
            // by that distance and the fixed step gives the pull per unit of distance per second,
            // which is compared with m_ConstantPlanetGravity.
            float l_Distance = (l_Centre - l_Player.transform.position).magnitude;
            Host.Step();
            return (l_Player.rigidbody2D.velocity - l_Before).magnitude / (l_Distance * Time.fixedDeltaTime);
        };
        // The first measured step comes right after the jump, inside the 0.1 s limit, so only the
        // constant gravity acts.
        Assert.Equal(RefManager.Instance.m_ConstantPlanetGravity, l_Pull(), 0.01f);
        // At 0.02 s a step, the first measurement ends at 0.02 s and these 13 steps bring it to
        // 0.28 s. The next measured step therefore ends at 0.3 s, 0.2 s past the limit, for an
        // extra pull of 0.2 × 20 = 4.
        Host.Step(13);
        Assert.Equal(RefManager.Instance.m_ConstantPlanetGravity + (0.3f - 0.1f) * 20f, l_Pull(), 0.05f);
    }

    static Blocker AddBlocker(LevelScene i_Level, string i_Tag)
    {
        // The tag decides what else reacts to the blocker: "Blocker" is the tag the Oinker
        // prefab's m_DestroyTags names. The box collider gives collision events a collider to
        // report.
        GameObject l_Object = i_Level.Add("Blocker");
        l_Object.tag = i_Tag;
        l_Object.AddComponent<BoxCollider2D>();
        return l_Object.AddComponent<Blocker>();
    }

    [Fact]
    public void HurtTakesAShieldPointFreezesBrieflyAndLeavesAWindowWithoutHurtThenHealthHeals()
    {
        Blocker l_Blocker = null;
        GameObject l_Health = null;
        LevelScene l_Level = LevelScene.Load(l =>
        {
            l_Blocker = AddBlocker(l, "Untagged");
            l_Blocker.m_Damage = true;
            l_Health = l.Add("Health");
            l_Health.AddComponent<CircleCollider2D>().isTrigger = true;
            l_Health.AddComponent<Health>();
        });
        l_Level.Play();
        Player l_Player = l_Level.Player;

        // The first hit, at the player's own position, takes one of the two shield points.
        Host.CollisionEnter(l_Player.gameObject, l_Blocker.gameObject, l_Player.transform.position);
        // The position is captured just after the hit to check the freeze: the player is still
        // after 0.15 s and has moved more than 0.1 by 0.25 s.
        Vector3 l_Position = l_Player.transform.position;
        Assert.Equal(1, l_Player.m_ShieldLife);
        Assert.Equal(1321267574, l_Player.m_Mecanim.Target);
        Host.StepSeconds(0.15f);
        Assert.True((l_Position - l_Player.transform.position).magnitude < 0.001f);
        Host.StepSeconds(0.1f);
        Assert.True((l_Position - l_Player.transform.position).magnitude > 0.1f);

        // A second hit inside the window after the first leaves the shield at 1.
        Host.CollisionEnter(l_Player.gameObject, l_Blocker.gameObject, l_Player.transform.position);
        Assert.Equal(1, l_Player.m_ShieldLife);
        // Collecting the Health pickup restores a point, bringing the shield to 2, and deactivates
        // the pickup object.
        Host.TriggerEnter(l_Health, l_Player.gameObject);
        Assert.Equal(2, l_Player.m_ShieldLife);
        Assert.False(l_Health.activeSelf);
        // Waiting the full m_HurtTime ends the window, so the next hit takes a point again.
        Host.StepSeconds(l_Player.m_HurtTime);
        Host.CollisionEnter(l_Player.gameObject, l_Blocker.gameObject, l_Player.transform.position);
        Assert.Equal(1, l_Player.m_ShieldLife);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheLastShieldPointKillsThePlayerAndFailsTheLevel()
    {
        LevelScene l_Level = LevelScene.Load(l =>
        {
            l.AddPlanet<Planet>(Vector2.zero, 2f);
            l.AddPlanet<Planet>(new Vector2(20f, 0f), 2f);
            // With a maximum shield of 1, a single hurt empties it.
            l.AddPlayer(new Vector2(0f, 2.5f)).m_MaxShield = 1;
        });
        l_Level.Play();

        // The hurt arrives by message, with the second planet as its source object.
        l_Level.Player.SendMessage("Hurt", l_Level.Planets[1].gameObject);
        Assert.Equal(0, l_Level.Player.m_ShieldLife);
        Assert.Equal(258661925, l_Level.Player.m_Mecanim.Target);
        // Dying locks every kind of input at once; 1.25 s later the fail popup is open and the
        // level-fail sound plays.
        Assert.True(InputLock.Locked(InputLock.LockType.All));
        Host.StepSeconds(1.25f);
        Assert.NotNull(Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.FailPopup));
        Assert.True(Singleton<FabricManager>.Instance.IsAudioPlaying(FabricManagerID.SoundEvent.stng_gfk_level_fail));
        Assert.Empty(Host.Errors);
    }

    // A push that hurts starts in the hurt freeze, and lasts its time plus the freeze's.
    [Theory]
    [InlineData(false, 0.5f)]
    [InlineData(true, 0.7f)]
    public void APushMovesThePlayerForItsTimeThenItFalls(bool i_Damage, float i_Time)
    {
        Blocker l_Blocker = null;
        LevelScene l_Level = LevelScene.Load(l =>
        {
            l_Blocker = AddBlocker(l, "Untagged");
            l_Blocker.m_Type = Blocker.Type.Push;
            l_Blocker.m_Damage = i_Damage;
            l_Blocker.m_PushForce = 300f;
            l_Blocker.m_PushTime = 0.5f;
        });
        l_Level.Play();
        Player l_Player = l_Level.Player;
        Host.FrameTime = 0.02f;
        // The expected push direction points straight away from the blocker, tilted by 0.2 of the
        // blocker's up axis, then normalised. The velocity is that direction times the push force
        // of 300 over one fixed step.
        Vector2 l_Direction = ((l_Player.transform.position - l_Blocker.transform.position).normalized + l_Blocker.transform.up * 0.2f).normalized;

        Host.CollisionEnter(l_Player.gameObject, l_Blocker.gameObject, l_Player.transform.position);
        // Waits for the first step at the push velocity, since a hurting push first goes through
        // the freeze. The loop below then counts the steps that keep it exactly.
        WorldTests.StepUntil(() => l_Player.rigidbody2D.velocity == l_Direction * 300f * Time.fixedDeltaTime);
        int l_Steps = 0;
        for (; l_Player.rigidbody2D.velocity == l_Direction * 300f * Time.fixedDeltaTime; Host.Step())
        {
            ++l_Steps;
        }
        // 0.5 s for a plain push; 0.7 s when it hurts, leaving 0.2 s for the freeze. The tolerance
        // is one 0.02 s step.
        Assert.Equal(i_Time, l_Steps * Time.fixedDeltaTime, 0.02f);
        Host.StepSeconds(0.5f);
        // Half a second after the push the velocity points toward the planet centre while the
        // player is off the surface, so it is falling back.
        Assert.True(Vector2.Dot(l_Player.rigidbody2D.velocity, l_Player.PlanetOrbiting.transform.position - l_Player.transform.position) > 0f);
        Assert.False(l_Player.OnPlanet());
    }

    [Fact]
    public void FreezeHoldsThePlayerInThePlanetFrameUntilUnfreeze()
    {
        Blocker l_Blocker = null;
        LevelScene l_Level = LevelScene.Load(l =>
        {
            l_Blocker = AddBlocker(l, "Untagged");
            l_Blocker.m_Type = Blocker.Type.Freeze;
        });
        l_Level.Play();
        Player l_Player = l_Level.Player;
        Transform l_Planet = l_Player.PlanetOrbiting.transform;

        Host.CollisionEnter(l_Player.gameObject, l_Blocker.gameObject, l_Player.transform.position);
        // The offset from the planet centre is taken as the freeze begins. Turning the planet 90
        // degrees must carry the frozen player to that offset turned by the same amount.
        Vector3 l_Offset = l_Player.transform.position - l_Planet.position;
        l_Planet.rotation = Quaternion.Euler(0f, 0f, 90f);
        Host.StepSeconds(1f);
        // The body keeps the orbit velocity it had, so each physics step carries it one step ahead.
        Assert.True((l_Planet.rotation * l_Offset - (l_Player.transform.position - l_Planet.position)).magnitude < 0.15f);

        // Touched again within the unfreeze delay, it stays frozen.
        Host.CollisionExit(l_Player.gameObject, l_Blocker.gameObject, l_Player.transform.position);
        // Only one step passes between leaving and touching again.
        Host.Step();
        Host.CollisionEnter(l_Player.gameObject, l_Blocker.gameObject, l_Player.transform.position);
        // After 0.15 s more, one step still moves the player less than 0.01.
        Host.StepSeconds(0.15f);
        Vector3 l_Position = l_Player.transform.position;
        Host.Step();
        Assert.True((l_Player.transform.position - l_Position).magnitude < 0.01f);

        // Leaving without touching again, 0.15 s is enough to unfreeze. After that a step moves
        // the player more than 0.1 and it is back on the planet.
        Host.CollisionExit(l_Player.gameObject, l_Blocker.gameObject, l_Player.transform.position);
        Host.StepSeconds(0.15f);
        l_Position = l_Player.transform.position;
        Host.Step();
        Assert.True((l_Player.transform.position - l_Position).magnitude > 0.1f);
        Assert.True(l_Player.OnPlanet());
    }

    static T AddPickup<T>(LevelScene i_Level, float i_Duration) where T : Collectable
    {
        // The object is named after the pickup type; its trigger collider lets TriggerEnter
        // collect it.
        GameObject l_Object = i_Level.Add(typeof(T).Name);
        l_Object.AddComponent<CircleCollider2D>().isTrigger = true;
        l_Object.AddComponent<SpriteRenderer>();
        T l_Pickup = l_Object.AddComponent<T>();
        // Only power-ups take a duration; vehicles from AddVehicle pass 0, and the value goes
        // unused.
        if (l_Pickup is PowerUp)
        {
            (l_Pickup as PowerUp).m_Duration = i_Duration;
        }
        return l_Pickup;
    }

    [Fact]
    public void TheJetpackLengthensJumpsAndBlinksBeforeItEnds()
    {
        CollectableJetPack l_JetPack = null;
        LevelScene l_Level = LevelScene.Load(l =>
        {
            // A 4 s jetpack whose held jump lasts 1.5 s.
            l_JetPack = AddPickup<CollectableJetPack>(l, 4f);
            l_JetPack.m_JumpTime = 1.5f;
        });
        l_Level.Play();
        Player l_Player = l_Level.Player;
        float l_Start = Time.time;

        Host.TriggerEnter(l_JetPack.gameObject, l_Player.gameObject);
        // The in-animation starts as soon as the pickup is collected.
        Assert.True(l_Player.m_JetPackFX.IsPlaying("fxJetPack_IN"));
        Assert.Equal(1.5f, Jump(l_Player, true) * Time.fixedDeltaTime, 0.02f);
        Assert.False(l_Player.m_JetPackFX.IsPlaying("fxVanish"));
        // Steps to 0.05 s after l_Start + 4 − 1.8 = l_Start + 2.2, which is when the blinking
        // starts, 1.8 s before the end. Subtracting Time.time turns that absolute time into the
        // amount still to step.
        Host.StepSeconds(l_Start + 4f - 1.8f - Time.time + 0.05f);
        Assert.True(l_Player.m_JetPackFX.IsPlaying("fxVanish"));
        // 1.8 s more runs past the 4 s duration: the out-animation plays and the pickup is
        // destroyed, which Unity's == null reports.
        Host.StepSeconds(1.8f);
        Assert.True(l_Player.m_JetPackFX.IsPlaying("fxJetPack_OUT"));
        Assert.True(l_JetPack == null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void InvulnerabilityStopsHurtsWhileItLasts()
    {
        Invulnerability l_Invulnerability = null;
        LevelScene l_Level = LevelScene.Load(l => l_Invulnerability = AddPickup<Invulnerability>(l, 3f));
        l_Level.Play();
        Player l_Player = l_Level.Player;

        Host.TriggerEnter(l_Invulnerability.gameObject, l_Player.gameObject);
        // The player is hurt with itself as the source, and the shield stays at 2 while
        // invulnerable.
        l_Player.Hurt(l_Player.gameObject);
        Assert.Equal(2, l_Player.m_ShieldLife);
        Assert.True(l_Player.m_InvulnerabilityFX.gameObject.activeSelf);
        // The invulnerability sound is checked only after one step.
        Host.Step();
        Assert.True(Singleton<FabricManager>.Instance.IsAudioPlaying(FabricManagerID.SoundEvent.pu_gfk_invulnerable));
        // 3.05 s runs past the 3 s duration, so the effect and sound end and the next hurt takes a
        // point.
        Host.StepSeconds(3.05f);
        Assert.False(l_Player.m_InvulnerabilityFX.gameObject.activeSelf);
        Assert.False(Singleton<FabricManager>.Instance.IsAudioPlaying(FabricManagerID.SoundEvent.pu_gfk_invulnerable));
        l_Player.Hurt(l_Player.gameObject);
        Assert.Equal(1, l_Player.m_ShieldLife);
    }

    [Fact]
    public void SlowTimeSlowsTheWorldButNotThePlayer()
    {
        SlowTime l_SlowTime = null;
        LevelScene l_Level = LevelScene.Load(l => l_SlowTime = AddPickup<SlowTime>(l, 3f));
        l_Level.Play();
        Player l_Player = l_Level.Player;

        Host.TriggerEnter(l_SlowTime.gameObject, l_Player.gameObject);
        Assert.Equal(0.5f, Singleton<PhysicsManager>.Instance.TimeScale);
        // The player still turns -1 rad in 0.5 s, the same 2 rad/s as in the orbit test, so it is
        // not slowed.
        Assert.Equal(-1f, Turn(l_Player, l_Level.Planets[0], 0.5f), 2);
        // The 0.5 s inside Turn plus 2.55 s gives 3.05 s, just past the 3 s duration, when the
        // scale is back at 1.
        Host.StepSeconds(2.55f);
        Assert.Equal(1f, Singleton<PhysicsManager>.Instance.TimeScale);
        Assert.Empty(Host.Errors);
    }

    internal static CollectableVehicle AddVehicle(LevelScene i_Level, Vehicle i_Vehicle)
    {
        // Vehicle pickups get 0 because the spawned vehicle carries its own m_Duration.
        CollectableVehicle l_Pickup = AddPickup<CollectableVehicle>(i_Level, 0f);
        l_Pickup.m_ObjToSpawn = i_Vehicle.gameObject;
        return l_Pickup;
    }

    internal static Oinker OinkerPrefab()
    {
        // fxVanish plays when the ride's time runs out, and fxVanish_Short plays when another
        // vehicle replaces it, as the Oinker and vehicle-swap tests check.
        GameObject l_Prefab = LevelScene.Prefab("Oinker");
        l_Prefab.AddComponent<CircleCollider2D>();
        Oinker l_Oinker = l_Prefab.AddComponent<Oinker>();
        l_Oinker.m_Duration = 3f;
        l_Oinker.m_DestroyTags = new string[] { "Blocker" };
        l_Oinker.m_Animation = LevelScene.AddAnimation(l_Prefab, "fxVanish", "fxVanish_Short");
        GameObject l_Sprite = LevelScene.Child(l_Prefab, "Sprite");
        l_Oinker.m_Renderer = l_Sprite.AddComponent<SpriteRenderer>();
        l_Oinker.m_Animator = l_Sprite.AddComponent<Animator>();
        return l_Oinker;
    }

    static Teleporter TeleporterPrefab()
    {
        // Lasts 8 s with a reach of 4; the range child's scale grows at 1 per second. The separate
        // TeleportFX prefab holds the in and out animations.
        GameObject l_Prefab = LevelScene.Prefab("Teleporter");
        l_Prefab.AddComponent<Animator>();
        Teleporter l_Teleporter = l_Prefab.AddComponent<Teleporter>();
        l_Teleporter.m_Duration = 8f;
        l_Teleporter.m_MaxDistance = 4f;
        l_Teleporter.m_RangeGrowSpeed = 1f;
        l_Teleporter.m_TeleportRange = LevelScene.Child(l_Prefab, "Range").transform;
        l_Teleporter.m_Vanish = LevelScene.AddAnimation(LevelScene.Child(l_Prefab, "Vanish"), "fxVanish");
        l_Teleporter.m_TeleportFX = LevelScene.AddAnimation(LevelScene.Prefab("TeleportFX"), "fxTeleportIN", "fxTeleportOUT");
        return l_Teleporter;
    }

    [Fact]
    public void RidingTheOinkerKeepsTheShieldOffSmashesWhatItsTagsNameAndEndsAfterItsDuration()
    {
        CollectableVehicle l_Pickup = null;
        Blocker l_Blocker = null;
        LevelScene l_Level = LevelScene.Load(l =>
        {
            l_Pickup = AddVehicle(l, OinkerPrefab());
            l_Blocker = AddBlocker(l, "Blocker");
            l_Blocker.m_Damage = true;
        });
        l_Level.Play();
        Player l_Player = l_Level.Player;

        // The vehicle appears on the step after collecting, as a child the player finds with
        // GetComponentInChildren.
        Host.TriggerEnter(l_Pickup.gameObject, l_Player.gameObject);
        Host.Step();
        Oinker l_Oinker = l_Player.GetComponentInChildren<Oinker>();
        Assert.True(l_Player.HasVehicle());
        Assert.False(l_Player.m_PlayerShieldFX.gameObject.activeSelf);

        // The blocker tagged "Blocker" is destroyed instead of hurting: it is gone after a step,
        // the shield stays at 2, and the Hog_Wild badge counts 1.
        Host.CollisionEnter(l_Player.gameObject, l_Blocker.gameObject, l_Player.transform.position);
        Host.Step();
        Assert.True(l_Blocker == null);
        Assert.Equal(2, l_Player.m_ShieldLife);
        Assert.Equal(1f, Singleton<BadgeManager>.Instance.GetBadge(BadgeID.ID.Hog_Wild).m_CurrentValue);

        // After its 3 s the shield effect is back and the vanish animation plays; 1.5 s later the
        // ride is over and the Oinker is destroyed.
        Host.StepSeconds(3f);
        Assert.True(l_Player.m_PlayerShieldFX.gameObject.activeSelf);
        Assert.True(l_Oinker.m_Animation.IsPlaying("fxVanish"));
        Host.StepSeconds(1.5f);
        Assert.False(l_Player.HasVehicle());
        Assert.True(l_Oinker == null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheTeleporterLocksInputAndMovesThePlayerTowardEachPressWithinAGrowingRange()
    {
        CollectableVehicle l_Pickup = null;
        LevelScene l_Level = LevelScene.Load(l => l_Pickup = AddVehicle(l, TeleporterPrefab()));
        l_Level.Play();
        Player l_Player = l_Level.Player;

        // Collecting the teleporter locks player input and places the teleport effect at the
        // player.
        Host.TriggerEnter(l_Pickup.gameObject, l_Player.gameObject);
        Host.Step();
        Teleporter l_Teleporter = l_Player.GetComponentInChildren<Teleporter>();
        Assert.True(InputLock.Locked(InputLock.LockType.Player));
        Assert.Equal(l_Player.transform.position, l_Teleporter.m_TeleportFX.transform.position);
        // After 1 s the range has grown from scale 1 to 2 at 1 per second; it resets to 1 after
        // each teleport below.
        Host.StepSeconds(1f);
        Assert.Equal(2f, l_Teleporter.m_TeleportRange.localScale.x, 0.1f);

        for (int i = 1; i <= 2; ++i)
        {
            // Each round waits 3 s, presses at the screen point 20 units right of the player, and
            // releases; each teleport adds one to the Telerific badge.
            Host.StepSeconds(3f);
            Host.SetMouse(true, Camera.main.WorldToScreenPoint(l_Player.transform.position + new Vector3(20f, 0f, 0f)));
            Host.Step();
            Host.SetMouse(false, Vector3.zero);
            Host.Step();
            Assert.Equal(i, Singleton<BadgeManager>.Instance.GetBadge(BadgeID.ID.Telerific).m_CurrentValue);
            // The event at the end of the teleport-out animation.
            Vector3 l_Start = l_Player.transform.position;
            // OutFinished moves the player about 4/√2 ≈ 2.83, mostly rightward toward the press,
            // far short of the 20 units pressed.
            l_Teleporter.SendMessage("OutFinished");
            Vector3 l_Moved = l_Player.transform.position - l_Start;
            Assert.Equal(4f / Mathf.Sqrt(2f), l_Moved.magnitude, 0.05f);
            Assert.True(l_Moved.x > 2.5f);
            Host.Step();
            Assert.Equal(1f, l_Teleporter.m_TeleportRange.localScale.x, 0.1f);
        }
        // Time since pickup is 1 s, plus two rounds of 3 s and three steps, plus 2 s. That is past
        // the 8 s duration, so input is unlocked and the teleporter is destroyed.
        Host.StepSeconds(2f);
        Assert.False(InputLock.Locked(InputLock.LockType.Player));
        Assert.True(l_Teleporter == null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ANewVehicleOrPowerUpEndsTheCurrentOne()
    {
        CollectableJetPack l_JetPack = null;
        Invulnerability l_Invulnerability = null;
        CollectableVehicle l_Oinker = null;
        CollectableVehicle l_Teleporter = null;
        LevelScene l_Level = LevelScene.Load(l =>
        {
            l_JetPack = AddPickup<CollectableJetPack>(l, 10f);
            l_Invulnerability = AddPickup<Invulnerability>(l, 10f);
            l_Oinker = AddVehicle(l, OinkerPrefab());
            l_Teleporter = AddVehicle(l, TeleporterPrefab());
        });
        l_Level.Play();
        Player l_Player = l_Level.Player;

        // Each newly collected item ends the one before: the jetpack plays its out-animation once
        // invulnerability is taken.
        Host.TriggerEnter(l_JetPack.gameObject, l_Player.gameObject);
        Host.TriggerEnter(l_Invulnerability.gameObject, l_Player.gameObject);
        Assert.True(l_Player.m_JetPackFX.IsPlaying("fxJetPack_OUT"));
        // Taking the Oinker ends the invulnerability; after one step both power-up pickups have
        // been destroyed.
        Host.TriggerEnter(l_Oinker.gameObject, l_Player.gameObject);
        Host.Step();
        Oinker l_Ride = l_Player.GetComponentInChildren<Oinker>();
        Assert.True(l_JetPack == null && l_Invulnerability == null);
        // The teleporter replaces the Oinker, which plays its short vanish and is gone 0.25 s
        // later while the player keeps a vehicle.
        Host.TriggerEnter(l_Teleporter.gameObject, l_Player.gameObject);
        Host.Step();
        Assert.True(l_Ride.m_Animation.IsPlaying("fxVanish_Short"));
        Assert.NotNull(l_Player.GetComponentInChildren<Teleporter>());
        Host.StepSeconds(0.25f);
        Assert.True(l_Ride == null);
        Assert.True(l_Player.HasVehicle());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ASunkenWaterPlanetBurstsOnAPressInsteadOfLettingThePlayerJump()
    {
        WaterPlanet l_Water = null;
        LevelScene l_Level = LevelScene.Load(l =>
        {
            l.AddPlanet<Planet>(Vector2.zero, 2f);
            l.AddPlayer(new Vector2(0f, 2.5f));
            l_Water = l.AddPlanet<WaterPlanet>(new Vector2(4f, 10f), 2f);
            l_Water.m_SinkSpeed = 1f;
            l_Water.m_RatioToAddOnClick = 0.8f;
            l.AddPlanet<Planet>(new Vector2(20f, 0f), 2f);
        });
        l_Level.Play();
        Player l_Player = l_Level.Player;
        // A held jump followed by Land puts the player on the water planet; after 1 s it has sunk
        // and refuses jumps.
        Jump(l_Player, true);
        l_Level.Land(l_Water.gameObject);
        Host.StepSeconds(1f);
        Assert.Same(l_Water, l_Player.PlanetOrbiting);
        Assert.False(l_Water.CanJump());

        // A press and release while sunk keeps the player on the planet and plays the blob sound
        // instead.
        Press(true);
        Press(false);
        Assert.True(l_Player.OnPlanet());
        Assert.True(Singleton<FabricManager>.Instance.IsAudioPlaying(FabricManagerID.SoundEvent.ob_gfk_blob));
        // 0.8 s later the planet allows jumps again, and a press now takes the player off it.
        Host.StepSeconds(0.8f);
        Assert.True(l_Water.CanJump());
        Press(true);
        Assert.False(l_Player.OnPlanet());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CrossingThePlanetCrustRunsThroughItWithTheColliderOffAndBack()
    {
        LevelScene l_Level = LevelScene.Load();
        l_Level.Play();
        Player l_Player = l_Level.Player;
        Vector3 l_Centre = l_Player.PlanetOrbiting.transform.position;

        // CrossCrust reports it started. For 0.2 s the player moves inward at m_Speed with its
        // collider off, ending about 2.5 − 0.2 × m_Speed from the centre.
        Assert.True(l_Player.CrossCrust());
        Host.StepSeconds(0.2f);
        Assert.False(l_Player.collider2D.enabled);
        Assert.Equal(2.5f - l_Player.m_Speed * 0.2f, (l_Player.transform.position - l_Centre).magnitude, 0.1f);

        // SetIdle ends the crossing: after one step the collider is on and the player is back at
        // the 2.5 orbit.
        l_Player.SetIdle();
        Host.Step();
        Assert.True(l_Player.collider2D.enabled);
        Assert.Equal(2.5f, (l_Player.transform.position - l_Centre).magnitude, 0.01f);
    }

    [Fact]
    public void APressOnAGameMouseEventRotatesItsObjectWhileHeldInsteadOfJumping()
    {
        GameMouseEvent l_Event = null;
        LevelScene l_Level = LevelScene.Load(l =>
        {
            GameObject l_Object = l.Add("GameMouseEvent");
            // Placed at (6, 6) with a box collider so a press at its screen point hits it; it
            // turns at 90 degrees a second.
            l_Object.transform.position = new Vector3(6f, 6f, 0f);
            l_Object.AddComponent<BoxCollider2D>();
            l_Event = l_Object.AddComponent<GameMouseEvent>();
            l_Event.m_Object = l_Object.transform;
            l_Event.m_RotateSpeed = 90f;
        });
        l_Level.Play();

        // Holding the press on it for 1 s turns it between 80 and 90 degrees, while the player
        // stays on its planet instead of jumping.
        Host.SetMouse(true, Camera.main.WorldToScreenPoint(l_Event.transform.position));
        Host.StepSeconds(1f);
        Assert.InRange(l_Event.transform.eulerAngles.z, 80f, 90f);
        Assert.True(l_Level.Player.OnPlanet());
        // After release the angle holds for 0.5 s, and no input lock is left behind.
        Press(false);
        float l_Angle = l_Event.transform.eulerAngles.z;
        Host.StepSeconds(0.5f);
        Assert.Equal(l_Angle, l_Event.transform.eulerAngles.z);
        Assert.False(InputLock.Locked());
    }
}
