// Test helper: a small level as its scene would hold it, loaded after the launcher scene. RefManager,
// LevelManager, planets (the last one added ends the level), the player with its FX prefabs, then the
// main camera; the pool prefabs a level pulls are added to the launcher's PoolManager.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelScene
{
    public const string NAME = "A_01";
    public const float CLIP_LENGTH = 0.5f;

    public Player Player;
    public readonly List<Planet> Planets = new List<Planet>();
    private readonly List<GameObject> m_Objects = new List<GameObject>();

    /// <summary>
    /// Loads the launcher scene, then the level. i_Build adds planets and other objects; the player
    /// comes after them unless i_Build adds it, and the last planet added ends the level unless
    /// i_Build marks one. Without planets: one at the origin and the last one 20 units to its right, the
    /// player standing on the first.
    /// </summary>
    public static LevelScene Load(Action<LevelScene> i_Build = null)
    {
        ApplicationLauncherScene.Register();
        Application.LoadLevel(ApplicationLauncherScene.NAME);
        Host.Step();

        LevelScene l_Level = new LevelScene();
        Host.RegisterScene(NAME, () => l_Level.Build(i_Build));
        Application.LoadLevel(NAME);
        Host.Step();
        return l_Level;
    }

    /// <summary>
    /// Registers the level under i_Name, built afresh each time it loads, for LevelProgression to load.
    /// </summary>
    public static void Register(string i_Name, Action<LevelScene> i_Build = null)
    {
        Host.RegisterScene(i_Name, () => new LevelScene().Build(i_Build));
        // The menus' scene a level returns to: the menus are the first scene's windows, it holds
        // nothing of its own.
        Host.RegisterScene(SceneID.ID.Navigation.ToString(), () => { });
    }

    /// <summary>
    /// Presses Play on the objectives popup the level opens, waits for the player to spawn and fall,
    /// then lands it on the planet nearest.
    /// </summary>
    public void Play()
    {
        Host.StepSeconds(1.0f);
        (Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.ObjectivesPopup) as ObjectivesPopup).OnClick_Play();
        Host.StepSeconds(3.0f);
        Land(RefManager.Instance.NearestAttractor(Player, Player.transform.position, 0f).gameObject);
    }

    public void Land(GameObject i_Planet)
    {
        Host.CollisionEnter(Player.gameObject, i_Planet, Player.transform.position);
        Host.Step();
    }

    void Build(Action<LevelScene> i_Build)
    {
        AddPoolPrefab("fxLiquidSplash", "fxLiquidSplashIN", "fxLiquidSplashOUT");
        AddPoolPrefab("fxPlayerJump&Land", "fxPlayerJump", "fxPlayerLand");
        AddPoolPrefab("EndLevel").AddComponent<EndLevel>();

        Add("RefManager").AddComponent<RefManager>().m_ElectricMaterial = new Material();

        if (i_Build != null)
        {
            i_Build(this);
        }
        if (Planets.Count == 0)
        {
            AddPlanet<Planet>(Vector2.zero, 2f);
            AddPlanet<Planet>(new Vector2(20f, 0f), 2f);
        }
        if (!Planets.Exists(l_Planet => l_Planet.m_LastPlanet))
        {
            Planets[Planets.Count - 1].m_LastPlanet = true;
        }
        if (Player == null)
        {
            AddPlayer(new Vector2(0f, 2.5f));
        }

        GameObject l_Camera = Add("Main Camera");
        l_Camera.tag = "MainCamera";
        l_Camera.AddComponent<Camera>().orthographicSize = 10f;
        GameCamera l_GameCamera = l_Camera.AddComponent<GameCamera>();
        GameObject l_Border = Child(l_Camera, "LevelBorder");
        l_Border.tag = "LevelBorder";
        l_GameCamera.m_Border = l_Border.AddComponent<PolygonCollider2D>();
        // Started after the level's objects, as in the game: its Start pauses the world, and moving
        // objects (asteroids, spline events) take their speed from the physics clock in their Start.
        Add("LevelManager").AddComponent<LevelManager>();

        foreach (GameObject l_Object in m_Objects)
        {
            l_Object.SetActive(true);
        }
    }

    public T AddPlanet<T>(Vector2 i_Position, float i_Radius) where T : Planet
    {
        GameObject l_Object = Add(typeof(T).Name + Planets.Count);
        l_Object.tag = "Planet";
        l_Object.transform.position = i_Position;
        l_Object.AddComponent<CircleCollider2D>().radius = i_Radius;
        T l_Planet = l_Object.AddComponent<T>();
        Planets.Add(l_Planet);
        return l_Planet;
    }

    public Player AddPlayer(Vector2 i_Position)
    {
        GameObject l_Object = Add("Player");
        l_Object.tag = "Player";
        l_Object.transform.position = i_Position;
        l_Object.AddComponent<Rigidbody2D>().gravityScale = 0f;
        l_Object.AddComponent<CircleCollider2D>().radius = 0.5f;
        ShakeCamera.Preset l_Hurt = new ShakeCamera.Preset();
        l_Hurt.m_Name = "PlayerHurt";
        ShakeCamera.Preset l_Destroy = new ShakeCamera.Preset();
        l_Destroy.m_Name = "OinkerDestroy";
        l_Object.AddComponent<ShakeCamera>().m_Presets = new ShakeCamera.Preset[] { l_Hurt, l_Destroy };

        Player = l_Object.AddComponent<Player>();
        // Inspector values: it walks on its collider's edge, and falls at up to 10 units a second
        // (the fall limit is m_MaxSpeed per fixed step, as the jump is m_JumpForce per fixed step).
        Player.m_DistFromPlanet = 0.5f;
        Player.m_MaxSpeed = 500f;
        Player.m_Animator = l_Object.AddComponent<Animator>();
        Player.m_Mecanim = l_Object.AddComponent<MecanimControl>();
        Player.m_Renderer = Child(l_Object, "Sprite").AddComponent<SpriteRenderer>();
        Player.m_PlayerShieldFX = AddAnimation(Prefab("PlayerShieldFX"), "fxPlayerShield_LOW", "fxPlayerShield_HEAL");
        Player.m_PlayerTrailFX = AddAnimation(Prefab("PlayerTrailFX"), "fxPlayerTrail_IN", "fxPlayerTrail_OUT");
        Player.m_SpawnDeathFX = AddAnimation(Prefab("SpawnDeathFX"), "fxPlayerSpawn", "fxPlayerDeath");
        Player.m_JetPackFX = AddAnimation(Prefab("JetPackFX"), "fxJetPack_IN", "fxJetPack_OUT", "fxVanish");
        Player.m_JetPackFX.gameObject.AddComponent<fxJetPackBlink>().m_Fade = Player.m_JetPackFX;
        Player.m_ElectricDamageFX = AddAnimation(Prefab("ElectricDamageFX"), "fxElectricDamage");
        Player.m_LiquidTrailFX = AddAnimation(Prefab("LiquidTrailFX"), "fxLiquidTrail_IN", "fxLiquidTrail_OUT");
        GameObject l_Invulnerability = Prefab("InvulnerabilityFX");
        l_Invulnerability.SetActive(false);
        Player.m_InvulnerabilityFX = l_Invulnerability.AddComponent<fxInvulnerability>();
        return Player;
    }

    /// <summary>
    /// A scene object, inactive until the whole scene is built.
    /// </summary>
    public GameObject Add(string i_Name)
    {
        GameObject l_Object = new GameObject(i_Name);
        l_Object.SetActive(false);
        m_Objects.Add(l_Object);
        return l_Object;
    }

    public static GameObject Prefab(string i_Name)
    {
        GameObject l_Prefab = new GameObject(i_Name);
        Host.MarkPrefab(l_Prefab);
        return l_Prefab;
    }

    public static GameObject Child(GameObject i_Parent, string i_Name)
    {
        GameObject l_Child = new GameObject(i_Name);
        l_Child.transform.parent = i_Parent.transform;
        return l_Child;
    }

    public static Animation AddAnimation(GameObject i_Object, params string[] i_Clips)
    {
        Animation l_Animation = i_Object.AddComponent<Animation>();
        l_Animation.playAutomatically = false;
        foreach (string l_Clip in i_Clips)
        {
            l_Animation.AddClip(new AnimationClip(l_Clip, CLIP_LENGTH), l_Clip);
        }
        return l_Animation;
    }

    public static GameObject AddPoolPrefab(string i_Name, params string[] i_Clips)
    {
        GameObject l_Prefab = Prefab(i_Name);
        AddAnimation(l_Prefab, i_Clips);
        Singleton<PoolManager>.Instance.m_Prefabs.Add(l_Prefab);
        return l_Prefab;
    }
}
