/*
 * Drives GameCamera, the spline animators, the spline gravity simulator, GameMouseEvent and the
 * background components by stepping frames with Host and checking positions, colours and locks.
 * xUnit builds a new instance for each test, so the constructor and Dispose release all input
 * locks around every test, and Dispose also fails the test if Host logged any error. MakeSpline
 * supplies a straight 10-unit spline along x. AddAsInScene lets a component's fields be filled
 * before Unity wakes it, which matches what a loaded scene does.
 */
using UnityEngine;
using Xunit;
using Info = ColliderEvent.CallbackInfo;

// The game camera, splines, GameMouseEvent and the backgrounds.
public class CameraSplinesEffectsTests : StandInTest, System.IDisposable
{
    /// <summary>
    /// End node of the test spline, so every spline parameter t maps to x = 10 * t.
    /// </summary>
    static readonly Vector3 c_End = new Vector3(10f, 0f, 0f);

    public CameraSplinesEffectsTests()
    {
        InputLock.ReleaseAllLocks();
    }

    public void Dispose()
    {
        InputLock.ReleaseAllLocks();
        // Any error Host recorded during the test fails it here, even when all the assertions
        // passed.
        Assert.Empty(Host.Errors);
    }

    // A straight spline of length 10 along x; its nodes are its children.
    static Spline MakeSpline()
    {
        Spline l_Spline = new GameObject("Spline").AddComponent<Spline>();
        foreach (Vector3 l_Position in new Vector3[] { Vector3.zero, c_End })
        {
            Transform l_Node = new GameObject("Node").transform;
            l_Node.position = l_Position;
            l_Node.parent = l_Spline.transform;
        }
        return l_Spline;
    }

    // Adds T to an inactive object, fills its inspector fields, then wakes it as a scene would.
    static T AddAsInScene<T>(GameObject i_Object, System.Action<T> i_Setup) where T : Component
    {
        // Unity holds back Awake and OnEnable on an inactive object, so i_Setup runs before the
        // component first reads its fields.
        i_Object.SetActive(false);
        T l_Component = i_Object.AddComponent<T>();
        i_Setup(l_Component);
        i_Object.SetActive(true);
        return l_Component;
    }

    #region GameCamera

    static void AssertCamera(float i_X, float i_Y, float i_Size)
    {
        Camera l_Camera = GameCamera.Instance.GetComponent<Camera>();
        // Position is checked within 0.05 units, with z fixed at -50; size is checked to one
        // decimal place.
        Assert.Equal(new Vector3(i_X, i_Y, -50f), l_Camera.transform.position, new VectorNear(0.05f));
        Assert.Equal(i_Size, l_Camera.orthographicSize, 1);
    }

    [Fact]
    public void GameCameraFollowsThePlayerAheadTeleportsWithItAndStopsWhilePaused()
    {
        LevelScene l_Level = LevelScene.Load();
        l_Level.Play();
        Transform l_Camera = GameCamera.Instance.transform;
        // 0.25 times the orthographic size 10 times the aspect; for example, an aspect of 2 gives
        // 5 units.
        float l_Ahead = 0.25f * 10f * Camera.main.aspect;

        // On a planet: its centre, a quarter of the view ahead.
        Host.StepSeconds(8f);
        // Only the distance ahead is fixed; the sign comes from the camera's own x, since the test
        // does not set which way the player moves.
        AssertCamera(l_Ahead * Mathf.Sign(l_Camera.position.x), 0f, 10f);

        // The teleporter holds the player still and moves it: the camera catches up, not looking ahead.
        l_Level.Player.SetStatic();
        l_Level.Player.rigidbody2D.velocity = Vector2.zero;
        l_Level.Player.transform.position = new Vector3(20f, 15f, 0f);
        GameCamera.Instance.SetTeleportMode(true);
        Host.StepSeconds(3f);
        AssertCamera(20f, 15f, 10f);

        // Off a planet and above the heading line: ahead on both axes.
        GameCamera.Instance.SetTeleportMode(false);
        Host.StepSeconds(8f);
        // Once teleport mode is off, the camera leads the player on both axes: l_Ahead on x and
        // 0.25 * 10 = 2.5 on y.
        Assert.Equal(l_Ahead, Mathf.Abs(l_Camera.position.x - 20f), 1);
        Assert.Equal(2.5f, Mathf.Abs(l_Camera.position.y - 15f), 1);

        LevelManager.Instance.PauseGame(false);
        GameCamera.Instance.SetFocusPlanet(l_Level.Planets[1].transform);
        // While paused, changing the focus planet must not move the camera during the next second.
        Vector3 l_Paused = l_Camera.position;
        Host.StepSeconds(1f);
        Assert.Equal(l_Paused, l_Camera.position);
        LevelManager.Instance.ResumeGame();
        Host.StepSeconds(8f);
        // After resuming, the camera settles on Planets[1] at (20, 0) at its normal size of 10.
        AssertCamera(20f, 0f, 10f);
    }

    [Fact]
    public void GameCameraZoomsForAHollowPlanetAndFramesAnExternalPlanetOnItsTrigger()
    {
        LevelScene l_Level = LevelScene.Load();
        l_Level.Play();
        Transform l_Home = l_Level.Planets[0].transform;
        GameObject l_External = l_Level.Planets[1].gameObject;
        GameObject l_Player = l_Level.Player.gameObject;
        // The external planet's orbit trigger tells the planet, as a level wires it.
        ColliderEvent l_Trigger = l_External.AddComponent<ColliderEvent>();
        // The names are sent to the planet object. The first entry fires on trigger enter, because
        // it leaves CollisionState unset; the second fires only on exit.
        l_Trigger.m_Callbacks.Add(new Info { m_Callback = "ApproachExternalPlanet", m_CollisionTag = "Player", m_Object = l_External, m_CollisionType = Info.CollisionType.Trigger });
        l_Trigger.m_Callbacks.Add(new Info { m_Callback = "LeaveExternalPlanet", m_CollisionTag = "Player", m_Object = l_External, m_CollisionType = Info.CollisionType.Trigger, m_CollisionState = Info.CollisionState.Exit });

        // A hollow planet's zoom is not pulled away by an external planet.
        GameCamera.Instance.SetHollowPlanetZoom(l_Home);
        // The external planet's trigger fires during the hollow-planet zoom; the camera stays on
        // the home planet at size 1.
        Host.TriggerEnter(l_External, l_Player);
        Host.StepSeconds(3f);
        AssertCamera(0f, 0f, 1f);
        // Idle and zoomed take effect at once: no frames are stepped before these asserts.
        GameCamera.Instance.SetHollowPlanetIdle(l_Home);
        AssertCamera(0f, 0f, 10f);
        GameCamera.Instance.SetZoomedHollowPlanet(l_External.transform);
        AssertCamera(20f, 0f, 1f);

        GameCamera.Instance.SetFollowPlayer();
        // In follow mode, the trigger frames the external planet at size 10 after enough time to
        // settle.
        Host.TriggerEnter(l_External, l_Player);
        Host.StepSeconds(15f);
        AssertCamera(20f, 0f, 10f);
        Host.TriggerExit(l_External, l_Player);
        Host.StepSeconds(8f);
        // Leaving the trigger hands the camera back to the player near the home planet; a range is
        // used because the lead direction varies.
        Assert.InRange(GameCamera.Instance.transform.position.x, -6f, 6f);
    }

    #endregion

    #region Splines

    [Theory]
    [InlineData(WrapMode.Once, 10f)]
    [InlineData(WrapMode.Loop, 2.5f)]
    [InlineData(WrapMode.PingPong, 7.5f)]
    public void SplineAnimatorMovesAlongTheSplineAsItsWrapModeSays(WrapMode i_Mode, float i_X)
    {
        SplineAnimator l_Animator = new GameObject("Mover").AddComponent<SplineAnimator>();
        l_Animator.spline = MakeSpline();
        l_Animator.wrapMode = i_Mode;
        l_Animator.speed = 0.5f;

        // At speed 0.5, 2.5 s gives a parameter of 1.25. Once clamps it to 1 (x 10). Loop wraps it
        // to 0.25 (x 2.5). PingPong bounces back 0.25 from the end (x 7.5).
        Host.StepSeconds(2.5f);

        Assert.Equal(i_X, l_Animator.transform.position.x, 2);
        // On a straight spline along x, the mover faces +x in every wrap mode.
        Assert.Equal(Vector3.right, l_Animator.transform.forward, new VectorNear(0.001f));
    }

    [Fact]
    public void ClosestPointAnimatorFollowsTheTargetWithItsOffset()
    {
        SplineAnimatorClosestPoint l_Animator = new GameObject("Mover").AddComponent<SplineAnimatorClosestPoint>();
        l_Animator.spline = MakeSpline();
        l_Animator.target = new GameObject("Target").transform;
        l_Animator.target.position = new Vector3(3f, 5f, 0f);
        l_Animator.offset = 0.1f;

        Host.Step();

        // The closest point to (3, 5) is t = 0.3; adding the offset 0.1 gives t = 0.4, which is x
        // = 4.
        Assert.Equal(new Vector3(4f, 0f, 0f), l_Animator.transform.position, new VectorNear(0.01f));
    }

    [Fact]
    public void CustomValueAnimatorColoursItsObjectFromRedToBlue()
    {
        Spline l_Spline = MakeSpline();
        // Only the end node gets a SplineNode with a custom value of 1; the value at the start
        // node is left unset.
        l_Spline.transform.GetChild(1).gameObject.AddComponent<SplineNode>().customValue = 1f;
        SplineAnimatorCustomValue l_Animator = new GameObject("Mover").AddComponent<SplineAnimatorCustomValue>();
        l_Animator.spline = l_Spline;
        l_Animator.speed = 0.5f;

        Host.StepSeconds(1f);

        // After 1 s at speed 0.5 the mover is at t = 0.5 (x 5), so the colour is halfway between
        // red and blue: (0.5, 0, 0.5).
        Assert.Equal(5f, l_Animator.transform.position.x, 2);
        Color l_Color = l_Animator.renderer.material.color;
        Assert.Equal(new Vector3(0.5f, 0f, 0.5f), new Vector3(l_Color.r, l_Color.g, l_Color.b), new VectorNear(0.01f));
    }

    [Fact]
    public void GravitySimulatorPullsABodyTowardTheSplineByTheInverseSquare()
    {
        GameObject l_Body = new GameObject("Body");
        l_Body.transform.position = new Vector3(5f, 2f, 0f);
        l_Body.AddComponent<Rigidbody>().mass = 2f;
        l_Body.AddComponent<SplineGravitySimulator>().spline = MakeSpline();
        // Frame time is set to one fixed step, so the expected velocity below is exactly one
        // step's worth of pull.
        Host.FrameTime = Time.fixedDeltaTime;

        Host.Step();

        // No engine gravity; at distance 2 the pull accelerates by G / 4 whatever the mass.
        Assert.False(l_Body.rigidbody.useGravity);
        // The closest spline point to (5, 2) is (5, 0), at distance 2, so the acceleration is 9.81
        // / 2² downward. The mass of 2 does not change the result.
        Assert.Equal(new Vector3(0f, -9.81f / 4f * Time.fixedDeltaTime, 0f), l_Body.rigidbody.velocity, new VectorNear(0.0001f));
    }

    [Fact]
    public void BranchingSplinesKeepTheDirectionTheBranchIsUsedIn()
    {
        Spline l_Spline = MakeSpline();

        // The third argument gives the direction; when it is omitted, the parameter runs forward.
        Assert.False(new BranchingSplineParameter(l_Spline, 0.5f, false).Forward);
        Assert.True(new BranchingSplineParameter(l_Spline, 0.5f).Forward);
        Assert.Equal(BranchingSplinePath.Direction.Backwards, new BranchingSplinePath(l_Spline, BranchingSplinePath.Direction.Backwards).direction);
    }

    #endregion

    #region GameMouseEvent

    // A click object with its collider on its target, as in a level, in view of the main camera.
    static GameMouseEvent MakeMouseEvent(GameMouseEvent.EventType i_Type)
    {
        LoadLauncherScene();
        Camera l_Camera = new GameObject("Camera").AddComponent<Camera>();
        // The tag makes this camera Camera.main, which Press uses to find where to click.
        l_Camera.tag = "MainCamera";
        l_Camera.transform.position = new Vector3(5f, 0f, -50f);
        GameObject l_Target = new GameObject("Target");
        GameObject l_Click = new GameObject("Click", typeof(CircleCollider2D));
        // Parenting the click object to its target makes it move with the target unless a test
        // detaches it.
        l_Click.transform.parent = l_Target.transform;
        GameMouseEvent l_Event = AddAsInScene<GameMouseEvent>(l_Click, l_Mouse =>
        {
            l_Mouse.m_Type = i_Type;
            l_Mouse.m_Object = l_Target.transform;
            // Only the MoveOnSpline type gets a spline; the other types leave m_Spline null.
            l_Mouse.m_Spline = i_Type == GameMouseEvent.EventType.MoveOnSpline ? MakeSpline() : null;
            l_Mouse.m_RotateSpeed = 90f;
            l_Mouse.m_MoveSpeed = 5f;
        });
        // One frame lets the component finish starting before a test presses it.
        Host.Step();
        return l_Event;
    }

    // Presses or releases the mouse over the click object; CommonInput passes it on.
    static void Press(GameMouseEvent i_Event, bool i_Down)
    {
        // Turns the click object's current world position into a screen point, so the press
        // follows the object if it has moved.
        Host.SetMouse(i_Down, Camera.main.WorldToScreenPoint(i_Event.transform.position));
        Host.Step();
    }

    [Fact]
    public void PressingAMouseEventRotatesItsTargetWhileHeld()
    {
        GameMouseEvent l_Event = MakeMouseEvent(GameMouseEvent.EventType.Rotate);

        Press(l_Event, true);
        // While held, the event locks both player input and interactive objects.
        Assert.True(InputLock.Locked(InputLock.LockType.Player) && InputLock.Locked(InputLock.LockType.InterObjs));
        Host.StepSeconds(1f);
        Press(l_Event, false);
        float l_Angle = l_Event.m_Object.eulerAngles.z;
        Host.StepSeconds(1f);

        // At 90 degrees a second, 1 s of holding gives about 90. The range allows for frame
        // timing. The second check shows that rotation stops on release.
        Assert.InRange(l_Angle, 88f, 96f);
        Assert.Equal(l_Angle, l_Event.m_Object.eulerAngles.z);
        // Releasing removes every lock the press added.
        Assert.False(InputLock.Locked());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PressingAMouseEventTogglesItsTargetAlongTheSpline(bool i_ClickOnTarget)
    {
        GameMouseEvent l_Event = MakeMouseEvent(GameMouseEvent.EventType.MoveOnSpline);
        Transform l_Target = l_Event.m_Object;
        // When detached, later presses hit the click object's spot rather than the target's new
        // position; both variants must behave the same.
        if (!i_ClickOnTarget)
        {
            // The click object stays where it is while its target moves.
            l_Event.transform.parent = null;
        }

        Press(l_Event, true);
        Press(l_Event, false);
        Host.StepSeconds(1f);
        float l_Halfway = l_Target.position.x;
        Host.StepSeconds(1.5f);
        // The second press stops the target where it is: one second later it has not moved, and it
        // still lies on the spline at y = 0.
        Press(l_Event, true);
        float l_Back = l_Target.position.x;
        Host.StepSeconds(1f);

        // 5 units a second on an open spline of 10: halfway after 1 s, bounced back 2.5 after 2.5 s.
        Assert.InRange(l_Halfway, 4.5f, 6f);
        Assert.InRange(l_Back, 7f, 8f);
        Assert.Equal(new Vector3(l_Back, 0f, 0f), l_Target.position, new VectorNear(0.001f));
    }

    [Fact]
    public void PressingAMouseEventDestroysItsTargetUnlessInputIsLocked()
    {
        GameMouseEvent l_Event = MakeMouseEvent(GameMouseEvent.EventType.Destroy);
        GameObject l_Target = l_Event.m_Object.gameObject;

        InputLock.AddLock(InputLock.LockType.All);
        Press(l_Event, true);
        Press(l_Event, false);
        // Unity's overloaded == makes a destroyed object compare equal to null; here the target
        // survives because the All lock blocks the press.
        Assert.True(l_Target != null);

        InputLock.RemoveLock(InputLock.LockType.All);
        Press(l_Event, true);
        // An extra frame is stepped, because Unity destroys objects only at the end of a frame.
        Host.Step();
        Assert.True(l_Target == null);
    }

    #endregion

    #region Backgrounds

    [Fact]
    public void ParallaxSkyCrossesItsRangeSlowerThanTheCameraCrossesThePlanets()
    {
        Camera l_Camera = new GameObject("Camera").AddComponent<Camera>();
        l_Camera.tag = "MainCamera";
        // With an aspect of 2 and Unity's default orthographic size, the view works out to the
        // range used in the comment below.
        l_Camera.aspect = 2f;
        GameObject l_Sky = LevelScene.Prefab("Sky");
        for (int i = 0; i < 2; ++i)
        {
            GameObject l_Planet = new GameObject("Planet");
            l_Planet.tag = "Planet";
            // The planets at (0, 0) and (100, 50) mark the span the camera crosses.
            l_Planet.transform.position = new Vector3(100f, 50f, 0f) * i;
            Transform l_Stars = new GameObject("Stars", typeof(SpriteRenderer)).transform;
            // The two star children at (-20, -10) and (20, 10) give the sky's extent: 20 on x and
            // 10 on y from its centre.
            l_Stars.position = new Vector3(40f, 20f, 0f) * (i - 0.5f);
            l_Stars.parent = l_Sky.transform;
        }
        PlanetParallax l_Parallax = AddAsInScene<PlanetParallax>(new GameObject("Parallax"), p => p.m_ParallaxSky = l_Sky.transform);

        // Camera view 10 x 5: the sky runs from 0 - 10 * 0.25 + 20 to 100 + 10 * 0.25 - 20, y likewise.
        float[] l_CameraX = { 0f, 25f, 100f };
        // The sky moves linearly across its range. Camera x 25 is a quarter of the way from 0 to
        // 100, so the sky is at 17.5 + 0.25 * 65 = 33.75. Camera y 50 is at the top of the
        // planets' span, which gives a sky y of 50 + 1.25 - 10 = 41.25.
        float[] l_SkyX = { 17.5f, 33.75f, 82.5f };
        for (int i = 0; i < l_CameraX.Length; ++i)
        {
            l_Camera.transform.position = new Vector3(l_CameraX[i], 50f, -50f);
            Host.Step();
            Assert.Equal(new Vector3(l_SkyX[i], 41.25f, 0f), l_Parallax.m_ParallaxSky.position, new VectorNear(0.001f));
        }
        // The component ends up moving a different transform from the one it was given.
        Assert.NotSame(l_Sky.transform, l_Parallax.m_ParallaxSky);
    }

    [Fact]
    public void BackgroundShowsTheSpriteOfTheCurrentWorld()
    {
        LoadLauncherScene();
        // Loading the level as (1, 2) selects m_Sprites[1] for the child renderer.
        Singleton<LevelProgression>.Instance.LoadNewLevel(1, 2);
        BackgroundForWorld l_Background = new GameObject("Background").AddComponent<BackgroundForWorld>();
        l_Background.m_Sprites = new Sprite[] { new Sprite(), new Sprite(), new Sprite() };
        SpriteRenderer l_Renderer = new GameObject("Sky", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        l_Renderer.transform.parent = l_Background.transform;

        Host.Step();

        Assert.Same(l_Background.m_Sprites[1], l_Renderer.sprite);
    }

    #endregion
}

/// <summary>
/// Compares vectors within a distance.
/// </summary>
public class VectorNear : System.Collections.Generic.IEqualityComparer<Vector3>
{
    readonly float m_Distance;

    public VectorNear(float i_Distance)
    {
        m_Distance = i_Distance;
    }

    /// <summary>
    /// Two vectors match when the straight-line distance between them is at most m_Distance,
    /// boundary included.
    /// </summary>
    public bool Equals(Vector3 i_A, Vector3 i_B)
    {
        return Vector3.Distance(i_A, i_B) <= m_Distance;
    }

    public int GetHashCode(Vector3 i_Vector)
    {
        // The constant hash leaves every decision to Equals, which is all Assert.Equal uses with a
        // comparer.
        return 0;
    }
}
