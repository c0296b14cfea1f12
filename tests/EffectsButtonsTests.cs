/*
 * Tests the effect components, the menu and badge buttons and the input helpers, mostly by faking
 * Unity messages, collisions, presses and clicks through Host and SendMessage, then stepping time.
 * Recorder counts calls made by method name, so a test can see which callbacks reached it. Each
 * test starts and ends with all input locks released. Dispose also clears the static
 * MenuButton.m_LockInputs, so one test cannot lock the menus of the next, and fails the test if
 * Host recorded errors. Make can create an inactive object so that a component's fields are set
 * before Unity wakes it.
 */
using System;
using Android;
using UnityEngine;
using Xunit;
using Info = ColliderEvent.CallbackInfo;

// Effects, buttons and input helpers.
public class EffectsButtonsTests : StandInTest, IDisposable
{
    public class Recorder : MonoBehaviour
    {
        public int m_Calls;

        /// <summary>
        /// Private on purpose: only name-based calls such as SendMessage or named delegates reach
        /// it.
        /// </summary>
        void Ping()
        {
            m_Calls++;
        }
    }

    public EffectsButtonsTests()
    {
        InputLock.ReleaseAllLocks();
    }

    public void Dispose()
    {
        InputLock.ReleaseAllLocks();
        MenuButton.m_LockInputs = false;
        Assert.Empty(Host.Errors);
    }

    static Recorder MakeRecorder()
    {
        return new GameObject("Receiver").AddComponent<Recorder>();
    }

    // A GameObject, inactive when asked so its scripts wake only once their fields are set.
    static GameObject Make(string i_Name, bool i_Active = true)
    {
        GameObject l_Object = new GameObject(i_Name);
        l_Object.SetActive(i_Active);
        return l_Object;
    }

    #region Effects

    [Fact]
    public void AnimationDelegateSendsTheNamedCallbackOfTheEvent()
    {
        Recorder l_Receiver = MakeRecorder();
        AnimationDelegate l_Delegate = Make("Anim").AddComponent<AnimationDelegate>();
        l_Delegate.m_Delegates = new AnimationDelegate.Delegate[]
        {
            new AnimationDelegate.Delegate { m_Callback = string.Empty, m_Object = l_Receiver.gameObject },
            new AnimationDelegate.Delegate { m_Callback = "Ping", m_Object = l_Receiver.gameObject },
        };

        // As the clip's animation events call it.
        l_Delegate.SendMessage("SendCallback", 0);
        l_Delegate.SendMessage("SendCallback", 1);

        Assert.Equal(1, l_Receiver.m_Calls);
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(0, 1)]
    [InlineData(0, 2)]
    [InlineData(1, 0)]
    [InlineData(1, 1)]
    [InlineData(1, 2)]
    public void ColliderEventSendsTheCallbacksMatchingTheContactAndTag(int i_Type, int i_State)
    {
        Recorder l_Receiver = MakeRecorder();
        GameObject l_Self = new GameObject("Self", typeof(CircleCollider2D));
        GameObject l_Other = new GameObject("Other", typeof(CircleCollider2D));
        l_Other.tag = "Player";
        ColliderEvent l_Event = l_Self.AddComponent<ColliderEvent>();
        foreach (string l_Tag in new string[] { string.Empty, "Player", "Enemy" })
        {
            for (int i = 0; i < 6; ++i)
            {
                // 3 tags × 6 entries = 18 callbacks. For i = 0..5, i / 3 gives the type (0, 0, 0,
                // 1, 1, 1) and i % 3 gives the state (0, 1, 2, 0, 1, 2).
                l_Event.m_Callbacks.Add(new Info { m_Callback = "Ping", m_CollisionTag = l_Tag, m_Object = l_Receiver.gameObject, m_CollisionType = (Info.CollisionType)(i / 3), m_CollisionState = (Info.CollisionState)(i % 3) });
            }
        }

        // Type 0 collision, 1 trigger; state 0 enter, 1 exit, 2 stay.
        if (i_Type == 1)
        {
            new Action<GameObject, GameObject>[] { Host.TriggerEnter, Host.TriggerExit, Host.TriggerStay }[i_State](l_Self, l_Other);
        }
        else
        {
            new Action<GameObject, GameObject, Vector2>[] { Host.CollisionEnter, Host.CollisionExit, Host.CollisionStay }[i_State](l_Self, l_Other, Vector2.zero);
        }

        // The untagged entry and the "Player" entry of that contact only.
        Assert.Equal(2, l_Receiver.m_Calls);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AnimationRandomStartGivesARandomSpeedAndMaybeARandomFrame(bool i_RandomFrame)
    {
        // Left inactive, so AnimationRandomStart reads the speeds and flag set below when it
        // wakes.
        GameObject l_Object = Make("Anim", false);
        AnimationState l_State = LevelScene.AddAnimation(l_Object, "Idle")["Idle"];
        AnimationRandomStart l_Random = l_Object.AddComponent<AnimationRandomStart>();
        l_Random.m_MinSpeed = 2f;
        l_Random.m_MaxSpeed = 3f;
        l_Random.m_RandomFrameStart = i_RandomFrame;

        l_Object.SetActive(true);

        // The speed lands between the configured minimum and maximum. The start time moves off 0
        // only when a random frame is asked for, and it stays within the clip's length.
        Assert.InRange(l_State.speed, 2.001f, 3f);
        Assert.Equal(i_RandomFrame, l_State.time > 0f);
        Assert.InRange(l_State.time, 0f, LevelScene.CLIP_LENGTH);
    }

    [Fact]
    public void AnimationExtensionsPlayQueueAndCrossFadeClipsByName()
    {
        Animation l_Animation = LevelScene.AddAnimation(Make("Anim"), "A", "B");
        AnimationClip l_A = l_Animation["A"].clip;

        l_Animation.Play(l_A);
        l_Animation.PlayQueued(l_Animation["B"].clip);
        Assert.True(l_Animation.IsPlaying("A"));
        // A little past one clip length, A has ended and the queued B is playing.
        Host.StepSeconds(LevelScene.CLIP_LENGTH + 0.05f);
        Assert.True(l_Animation.IsPlaying("B"));
        l_Animation.CrossFade(l_A, 0.2f);
        // Neither a null clip nor a null Animation may change playback or log an error; Dispose
        // would catch an error.
        l_Animation.Play((AnimationClip)null);
        ((Animation)null).CrossFade(l_A, 0.2f);
        Assert.True(l_Animation.IsPlaying("A"));
    }

    [Fact]
    public void FaceCameraTurnsItsObjectsOrElseItselfToTheCamera()
    {
        Camera l_Camera = Make("Camera").AddComponent<Camera>();
        l_Camera.transform.rotation = Quaternion.Euler(0f, 0f, 30f);
        FaceCamera l_Self = Make("Self").AddComponent<FaceCamera>();
        FaceCamera l_Lister = Make("Lister").AddComponent<FaceCamera>();
        // l_Self has no listed objects, so it turns itself. l_Lister turns only its listed object
        // and keeps its own rotation at 0.
        l_Self.m_Camera = l_Lister.m_Camera = l_Camera;
        l_Self.m_GameObjects = new GameObject[0];
        l_Lister.m_GameObjects = new GameObject[] { Make("Listed") };

        l_Self.LookAtCamera();
        l_Lister.LookAtCamera();

        Assert.Equal(30f, l_Self.transform.eulerAngles.z, 3);
        Assert.Equal(30f, l_Lister.m_GameObjects[0].transform.eulerAngles.z, 3);
        Assert.Equal(0f, l_Lister.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void JetPackBlinkPlaysTheVanishClipOnceWhenItsPhysicsTimeRunsOut()
    {
        GameObject l_Object = Make("JetPack");
        fxJetPackBlink l_Blink = l_Object.AddComponent<fxJetPackBlink>();
        l_Blink.m_Fade = LevelScene.AddAnimation(l_Object, "fxVanish");
        // At a physics time scale of 0.5, BlinkIn(0.5) takes 1 s of real time. So the clip has not
        // started at 0.95 s, is playing at 1.05 s, and has ended a second later without
        // restarting.
        Singleton<PhysicsManager>.Instance.TimeScale = 0.5f;

        l_Blink.BlinkIn(0.5f);
        Host.StepSeconds(0.95f);
        Assert.False(l_Blink.m_Fade.isPlaying);
        Host.StepSeconds(0.1f);
        Assert.True(l_Blink.m_Fade.isPlaying);
        Host.StepSeconds(1f);
        Assert.False(l_Blink.m_Fade.isPlaying);
    }

    [Fact]
    public void SlowMotionRampsTheFlaresInHoldsRampsOutThenTurnsOff()
    {
        GameObject l_Object = Make("SlowMotion", false);
        fxSlowMotionMain l_Fx = l_Object.AddComponent<fxSlowMotionMain>();
        SpriteRenderer l_Flare = new GameObject("Flare", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        l_Flare.transform.parent = l_Object.transform;
        l_Flare.enabled = false;
        l_Fx.m_FlareRenderers = new SpriteRenderer[] { l_Flare };
        l_Fx.m_AnimFlares = new Animation[] { LevelScene.AddAnimation(l_Flare.gameObject, "Flare") };
        AnimationState l_State = l_Fx.m_AnimFlares[0]["Flare"];

        l_Fx.StartFX(5f);
        // StartFX alone leaves the flare clip at speed 0 until the effect's SlowMotionIN message.
        Assert.Equal(0f, l_State.speed);
        // As the effect's own clip calls it when it starts.
        l_Object.SendMessage("SlowMotionIN");

        Host.StepSeconds(1f);
        // Timeline after SlowMotionIN: ramping in at 1 s; holding at speed 0.13 with the flare
        // hidden at 2.5 s; ramping out with the flare shown at 4 s; and, at 5.1 s, speed 3 with
        // the whole object turned off.
        Assert.InRange(l_State.speed, 1f, 1.4f);
        Host.StepSeconds(1.5f);
        Assert.Equal(0.13f, l_State.speed);
        Assert.False(l_Flare.enabled);
        Host.StepSeconds(1.5f);
        Assert.InRange(l_State.speed, 1f, 2f);
        Assert.True(l_Flare.enabled);
        Host.StepSeconds(1.1f);
        Assert.Equal(3f, l_State.speed);
        Assert.False(l_Object.activeSelf);
    }

    [Fact]
    public void AdNoozePanelSlidesInAndOutOnClicksAndLeavesWithItsClip()
    {
        LoadLauncherScene();
        GameObject l_Object = Make("AdNooze", false);
        AdNoozeCurve l_Panel = l_Object.AddComponent<AdNoozeCurve>();
        l_Panel.m_Curve = AnimationCurve.Linear(0f, 1f, 1f, 0f);
        Animation l_Animation = LevelScene.AddAnimation(l_Object, "ButtonFromTopOUT");
        l_Object.SetActive(true);
        // Earlier launcher calls are cleared, so the count below covers only this panel's two
        // clicks.
        ADMSPlugin.ClearCalls();

        Host.StepSeconds(0.5f);
        l_Panel.Deactivate();
        // A Deactivate before any click only parks the panel at x 600; it does not play the leave
        // clip.
        Assert.Equal(600f, l_Object.transform.position.x);
        Assert.False(l_Animation.isPlaying);

        l_Panel.OnClick_SwitchDirection();
        Host.StepSeconds(0.5f);
        // The panel slides from 600 to 0 over 1 s, so it is at 300 after 0.5 s. Once it is fully
        // in, Deactivate plays the leave clip.
        Assert.Equal(300f, l_Object.transform.position.x, 1);
        Host.StepSeconds(1f);
        Assert.Equal(0f, l_Object.transform.position.x, 1);
        l_Panel.Deactivate();
        Assert.True(l_Animation.isPlaying);
        l_Panel.OnClick_SwitchDirection();
        Host.StepSeconds(0.25f);
        // The second click reverses it from 0, so it is at 150 after 0.25 s; each click was
        // tracked once.
        Assert.Equal(150f, l_Object.transform.position.x, 1);
        Assert.Equal(2, ADMSPlugin.Calls.FindAll(c => c.EndsWith(":home:adnooze)")).Count);
    }

    [Fact]
    public void AdNoozeTextShowsTheLocalizedWarning()
    {
        LoadLauncherScene();
        GameObject l_Object = Make("Text", false);
        UILabel l_Label = l_Object.AddComponent<UILabel>();
        l_Object.AddComponent<AdNoozeText>();

        l_Object.SetActive(true);

        // The label gets the launcher's localized text when the object wakes.
        Assert.Equal("Ask a grown-up before you leave the game.", l_Label.text);
    }

    [Fact]
    public void ComingSoonDropsInAndBackOut()
    {
        GameObject l_Object = Make("ComingSoon", false);
        ComingSoonDrop l_Drop = l_Object.AddComponent<ComingSoonDrop>();
        l_Drop.m_Curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        l_Object.SetActive(true);

        Host.StepSeconds(0.5f);
        // The drop waits for PlayIn. PlayIn then moves it up to 600 over 1 s along the curve, and
        // PlayOut returns it to 0 within a second.
        Assert.Equal(0f, l_Object.transform.localPosition.y);
        l_Drop.PlayIn();
        Host.StepSeconds(0.5f);
        Assert.Equal(300f, l_Object.transform.localPosition.y, 1);
        Host.StepSeconds(1f);
        Assert.Equal(600f, l_Object.transform.localPosition.y, 1);
        l_Drop.PlayOut();
        Host.StepSeconds(1f);
        Assert.Equal(0f, l_Object.transform.localPosition.y, 1);
    }

    #endregion

    #region Buttons and input helpers

    // A button whose sprite widget (scale 2, sprite "btn") shows each state; clicking pings a receiver.
    static MenuButton MakeMenuButton(out UISprite o_Sprite, out Recorder o_Receiver)
    {
        GameObject l_Object = new GameObject("Button", typeof(BoxCollider));
        o_Sprite = LevelScene.Child(l_Object, "Sprite").AddComponent<UISprite>();
        // The state scales multiply this base of 2. Hover 1.5 gives 3, pressed 0.5 gives 1 and
        // disabled 0.25 gives 0.5, as the tests check.
        o_Sprite.transform.localScale = new Vector3(2f, 2f, 1f);
        o_Sprite.spriteName = "btn";
        o_Receiver = MakeRecorder();
        MenuButton l_Button = l_Object.AddComponent<MenuButton>();
        l_Button.m_Widgets.Add(new MenuButton.WidgetDelegate
        {
            m_Target = o_Sprite, m_Sprite = o_Sprite,
            m_NormalSprite = string.Empty, m_HoverSprite = "btn_hover", m_PressedSprite = "btn_down", m_DisabledSprite = "btn_off",
            m_HoverColor = Color.yellow, m_PressedColor = Color.red, m_DisabledColor = Color.gray,
            m_HoverScale = Vector2.one * 1.5f, m_PressedScale = Vector2.one * 0.5f, m_DisabledScale = Vector2.one * 0.25f,
        });
        l_Button.m_Actions.Add(new MenuButton.ActionDelegate { m_Method = "Ping", m_Target = o_Receiver.gameObject });
        // The first sound has no mouse event set and plays on a normal click; the second plays
        // only on a click while disabled.
        l_Button.m_SoundsOnClick.Add(new MenuButton.SoundDelegate { m_SoundEvent = FabricManagerID.SoundEvent.UI_gfk_clic });
        l_Button.m_SoundsOnClick.Add(new MenuButton.SoundDelegate { m_SoundEvent = FabricManagerID.SoundEvent.UI_gfk_locked, m_MouseEvent = MenuButton.MouseEvent.Click_Disabled });
        // One frame lets the button start, which the normal-look check right after creation
        // depends on.
        Host.Step();
        return l_Button;
    }

    static void AssertLook(UISprite i_Sprite, Color i_Color, float i_Scale, string i_SpriteName)
    {
        // Colour and scale are compared exactly, so each state must set them to exactly the
        // configured values.
        Assert.Equal(i_Color, i_Sprite.color);
        Assert.Equal(i_Scale, i_Sprite.transform.localScale.x);
        Assert.Equal(i_SpriteName, i_Sprite.spriteName);
    }

    static bool Playing(FabricManagerID.SoundEvent i_Event)
    {
        return Singleton<FabricManager>.Instance.IsAudioPlaying(i_Event);
    }

    [Fact]
    public void MenuButtonShowsHoverPressAndDisabledStatesAndClicksWithItsSound()
    {
        LoadLauncherScene();
        UISprite l_Sprite;
        Recorder l_Receiver;
        MenuButton l_Button = MakeMenuButton(out l_Sprite, out l_Receiver);
        AssertLook(l_Sprite, Color.white, 2f, "btn");

        l_Button.SendMessage("OnHover", true);
        AssertLook(l_Sprite, Color.yellow, 3f, "btn_hover");
        Host.Press(l_Button.gameObject, true);
        AssertLook(l_Sprite, Color.red, 1f, "btn_down");
        Host.Press(l_Button.gameObject, false);
        // Releasing brings back the normal look, not the hover look.
        AssertLook(l_Sprite, Color.white, 2f, "btn");
        l_Button.SendMessage("OnClick");
        Assert.Equal(1, l_Receiver.m_Calls);
        Assert.True(Playing(FabricManagerID.SoundEvent.UI_gfk_clic));

        // Locked menus ignore everything.
        MenuButton.m_LockInputs = true;
        Host.Click(l_Button.gameObject);
        l_Button.SendMessage("OnHover", true);
        Assert.Equal(1, l_Receiver.m_Calls);
        // With menus locked, neither the click nor the hover changes the count or the look.
        AssertLook(l_Sprite, Color.white, 2f, "btn");

        // Disabled: its own look, no action, only the disabled sound.
        MenuButton.m_LockInputs = false;
        Singleton<FabricManager>.Instance.StopSFX_2D(FabricManagerID.SoundEvent.UI_gfk_clic);
        l_Button.SetEnabled(false);
        Host.Click(l_Button.gameObject);
        l_Button.SendMessage("OnHover", true);
        AssertLook(l_Sprite, Color.gray, 0.5f, "btn_off");
        // Disabling also turns off the collider, and a click then plays only the disabled sound.
        Assert.False(l_Button.collider.enabled);
        Assert.Equal(1, l_Receiver.m_Calls);
        Assert.True(Playing(FabricManagerID.SoundEvent.UI_gfk_locked));
        Assert.False(Playing(FabricManagerID.SoundEvent.UI_gfk_clic));
    }

    [Fact]
    public void MenuButtonPressedWhileAnotherIsHeldDoesNotClick()
    {
        LoadLauncherScene();
        UISprite l_Sprite;
        Recorder l_Receiver;
        MenuButton l_Held = MakeMenuButton(out l_Sprite, out l_Receiver);
        // The second call overwrites l_Receiver, so the counts below are those of l_Other's
        // receiver.
        MenuButton l_Other = MakeMenuButton(out l_Sprite, out l_Receiver);

        Host.Press(l_Held.gameObject, true);
        // While l_Held is down, a click on l_Other is swallowed; once that click is over, the next
        // one goes through.
        Host.Click(l_Other.gameObject);
        Assert.Equal(0, l_Receiver.m_Calls);
        Host.Click(l_Other.gameObject);
        Assert.Equal(1, l_Receiver.m_Calls);
    }

    [Fact]
    public void ButtonEventRunsEveryDelegateOnClick()
    {
        int l_Calls = 0;
        Recorder l_Receiver = MakeRecorder();
        ButtonEvent l_Button = Make("Button").AddComponent<ButtonEvent>();
        l_Button.Callback_OnClick.Add(new EventDelegate(() => l_Calls++));
        l_Button.Callback_OnClick.Add(new EventDelegate(l_Receiver, "Ping"));

        Host.Click(l_Button.gameObject);

        // The lambda and the named Ping on the receiver both run, so the combined count is 2.
        Assert.Equal(2, l_Calls + l_Receiver.m_Calls);
    }

    [Fact]
    public void BlockGameInputHoldsOneLockPerPress()
    {
        GameObject l_Blocker = Make("Blocker");
        l_Blocker.AddComponent<BlockGameInput>();

        Host.Press(l_Blocker, true);
        Host.Press(l_Blocker, true);
        Host.Press(l_Blocker, false);
        // Each press adds a lock and each release removes one. Two presses need two releases
        // before no lock is left.
        Assert.True(InputLock.Locked(InputLock.LockType.All));
        Host.Press(l_Blocker, false);
        Assert.False(InputLock.Locked());
    }

    [Fact]
    public void BadgeButtonOpensTheViewPopupOnItsBadge()
    {
        LoadLauncherScene();
        BadgeButtonDisplay l_Button = Make("Badge").AddComponent<BadgeButtonDisplay>();
        l_Button.m_Info = new BadgeManager.BadgeInfo { m_ID = BadgeID.ID.Hyperspeed };
        ADMSPlugin.ClearCalls();

        Host.Click(l_Button.gameObject);

        // The click stores the badge ID in the popup's static field, opens that window and tracks
        // one event.
        Assert.Equal(BadgeID.ID.Hyperspeed, BadgesViewPopup.m_ID_Badge);
        Assert.NotNull(Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.BadgesViewPopup));
        Assert.Single(ADMSPlugin.Calls, c => c.EndsWith(":playerselection:viewbadges)"));
    }

    [Fact]
    public void BadgeDisplayTintsActiveBadgesGreenAndOthersGrey()
    {
        BadgeDisplay l_Display = Make("Badge").AddComponent<BadgeDisplay>();
        l_Display.m_Sprite = l_Display.gameObject.AddComponent<UISprite>();

        l_Display.Init(true);
        // true tints the sprite green and false tints it grey; each Init replaces the previous
        // tint.
        Assert.Equal(Color.green, l_Display.m_Sprite.color);
        l_Display.Init(false);
        Assert.Equal(Color.gray, l_Display.m_Sprite.color);
    }

    [Fact]
    public void ProfileIconButtonShowsTheCurrentProfilesIcon()
    {
        LoadLauncherScene();
        Singleton<ProfileManager>.Instance.CurrentProfile.m_ProfileIcon = "icoProfile_03";
        GameObject l_Object = Make("Icon");
        UISprite l_Sprite = l_Object.AddComponent<UISprite>();
        l_Object.AddComponent<ChangeIconForProfile>();

        Host.Step();

        // After one frame, the icon takes the profile's icon number: icoProfile_03 becomes
        // btnProfile_03.
        Assert.Equal("btnProfile_03", l_Sprite.spriteName);
    }

    #endregion
}
