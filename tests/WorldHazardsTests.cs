/*
 * Drives hazards in small levels built through LevelScene.Load: each test adds its objects inside
 * the load callback, calls Play, then fires collisions and triggers through Host by hand and steps
 * frames to check shields, effects, badges and Host.Errors. Timing and distance checks reuse
 * StepUntil, Offset and Earned from WorldTests, vehicles come from PlayerTests, and AddEnemy
 * builds the follower enemy shared by two tests. The checks treat a shield life of 2 as unhurt and
 * 1 as one hit taken.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The world in a small level (LevelScene): obstacles, comets and enemies.
/// </summary>
public class WorldHazardsTests : StandInTest
{
    [Fact]
    public void MiniStarHurtsStaysOffWhileThePlayerRecoversAndBreaksWhenSmashed()
    {
        // Filled in by the load callback so the test body can reach the built objects after Load
        // returns.
        CollectableVehicle l_Oinker = null;
        MiniStar l_Star = null;
        LevelScene l_Level = LevelScene.Load(l =>
        {
            l_Oinker = PlayerTests.AddVehicle(l, PlayerTests.OinkerPrefab());
            GameObject l_Object = l.Add("MiniStar");
            l_Object.tag = "Blocker";
            l_Object.transform.position = new Vector3(3f, 3f, 0f);
            l_Object.AddComponent<CircleCollider2D>();
            l_Star = l_Object.AddComponent<MiniStar>();
            // With both flags set, the first touch is expected to hurt and switch the star's
            // collider off until the player's hurt time has passed.
            l_Star.m_Damage = true;
            l_Star.m_DeactivateOnDamage = true;
            // Large_200 is expected to reach the animator as the integer 200, as asserted after
            // Play.
            l_Star.m_Size = MiniStar.SizeType.Large_200;
            l_Star.m_Animator = l_Object.AddComponent<Animator>();
            l_Star.m_Anim = LevelScene.AddAnimation(l_Object, "fxStarHit");
            l_Star.m_DestroyedFx = LevelScene.AddPoolPrefab("fxStarBreak", "fxStarBreak").animation;
        });
        l_Level.Play();
        Player l_Player = l_Level.Player;
        Assert.Equal(200, l_Star.m_Animator.GetInteger("Size"));

        // First contact on foot: the shield drops from 2 to 1, the hit animation plays and the
        // collider goes off.
        Host.CollisionEnter(l_Player.gameObject, l_Star.gameObject, l_Player.transform.position);
        Assert.Equal(1, l_Player.m_ShieldLife);
        Assert.True(l_Star.m_Anim.isPlaying);
        Assert.False(l_Star.collider2D.enabled);
        // After exactly m_HurtTime the collider is back on, so the star can be touched again.
        Host.StepSeconds(l_Player.m_HurtTime);
        Assert.True(l_Star.collider2D.enabled);

        // Boarding the Oinker first; the step lets the pickup take effect before the second
        // contact.
        Host.TriggerEnter(l_Oinker.gameObject, l_Player.gameObject);
        Host.Step();
        Host.CollisionEnter(l_Player.gameObject, l_Star.gameObject, l_Player.transform.position);
        // Unity destroys objects at the end of a frame, so this step is needed before the
        // destroyed star compares equal to null.
        Host.Step();
        Assert.True(l_Star == null);
        GameObject l_Break = GameObject.Find("fxStarBreak");
        Assert.Equal(new Vector3(3f, 3f, 0f), l_Break.transform.position);
        Assert.True(l_Break.animation.isPlaying);
        // Still 1: smashing from the vehicle costs no shield.
        Assert.Equal(1, l_Player.m_ShieldLife);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CometFliesItsPathHurtsAndComesBack()
    {
        Comet l_Comet = null;
        LevelScene l_Level = LevelScene.Load(l =>
        {
            GameObject l_Object = l.Add("Comet");
            // Zero gravity scale so only the comet's own movement moves it along the path.
            l_Object.AddComponent<Rigidbody2D>().gravityScale = 0f;
            l_Object.AddComponent<CircleCollider2D>().isTrigger = true;
            l_Comet = l_Object.AddComponent<Comet>();
            // A straight path from x = -10 to x = 10 at y = 5.
            l_Comet.m_StartPath = new Vector2(-10f, 5f);
            l_Comet.m_EndPath = new Vector2(10f, 5f);
            l_Comet.m_Speed = 10f;
        });
        l_Level.Play();
        Transform l_Transform = l_Comet.transform;

        // At speed 10 the last 10 units take about 1 s, and the comet is then expected back at x =
        // -10; the 0.06 tolerance is a little over one 0.05 s frame.
        WorldTests.StepUntil(() => l_Transform.position.x > 0f);
        Assert.Equal(5f, l_Transform.position.y, 3);
        Assert.Equal(1f, WorldTests.StepUntil(() => l_Transform.position.x == -10f), 0.06f);
        // After coming back it waits about 0.5 s before leaving the start again.
        Assert.Equal(0.5f, WorldTests.StepUntil(() => l_Transform.position.x > -10f), 0.06f);

        // A trigger with the player costs one shield and plays the comet sound.
        Host.TriggerEnter(l_Comet.gameObject, l_Level.Player.gameObject);
        Assert.Equal(1, l_Level.Player.m_ShieldLife);
        Assert.True(Singleton<FabricManager>.Instance.IsAudioPlaying(FabricManagerID.SoundEvent.ob_gfk_comet));
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(30f, true)]
    [InlineData(10f, false)]
    public void EnemyChasesThePlayerInItsZoneAndBreaksOnItOrOnAWallForRoboSmasher(float i_Zone, bool i_Chases)
    {
        EnemyFollow l_Enemy = null;
        LevelScene l_Level = LevelScene.Load(l =>
        {
            // The home planet at the origin, the enemy's own planet at x = -10, and a third at x =
            // 20.
            l.AddPlanet<Planet>(Vector2.zero, 2f);
            l.AddPlanet<Planet>(new Vector2(-10f, 0f), 2f);
            l.AddPlanet<Planet>(new Vector2(20f, 0f), 2f);
            l_Enemy = AddEnemy(l, new Vector3(-10f, 3f, 0f));
            // The theory's zone sizes decide whether the enemy reaches the home planet at all.
            l_Enemy.m_AttackZone = new Rect(0f, 0f, i_Zone, i_Zone);
            l_Enemy.m_BreakFX = LevelScene.AddPoolPrefab("fxRobotBreak", "fxRobotBreak").animation;
        });
        l_Level.Play();
        Player l_Player = l_Level.Player;
        Planet l_Home = l_Level.Planets[0];
        // Seen, it falls onto its planet.
        Host.CollisionEnter(l_Enemy.gameObject, l_Level.Planets[1].gameObject, l_Enemy.transform.position);

        // StepUntil stops after 1000 frames, about 50 s, so a result under 10 s means the enemy
        // did reach within 3 units of home.
        Assert.Equal(i_Chases, WorldTests.StepUntil(() => WorldTests.Offset(l_Home, l_Enemy).magnitude < 3f) < 10f);
        GameObject l_Target = l_Player.gameObject;
        if (i_Chases)
        {
            // Landing on home makes it orbit home before it meets the player.
            Host.CollisionEnter(l_Enemy.gameObject, l_Home.gameObject, l_Enemy.transform.position);
            Assert.Same(l_Home, l_Enemy.PlanetOrbiting);
        }
        else
        {
            // Led into an electric wall instead.
            l_Target = new GameObject("Wall");
            l_Target.tag = "ElectricWall";
            l_Target.AddComponent<BoxCollider2D>();
        }
        // The enemy hits the player in the chasing case and the wall otherwise; both destroy it
        // after a step and play the break effect.
        Host.CollisionEnter(l_Enemy.gameObject, l_Target, l_Enemy.transform.position);
        Host.Step();
        Assert.True(l_Enemy == null);
        Assert.True(GameObject.Find("fxRobotBreak").animation.isPlaying);
        // Only the player hit costs a shield, and only the wall earns Robo_Smasher.
        Assert.Equal(i_Chases ? 1 : 2, l_Player.m_ShieldLife);
        Assert.Equal(!i_Chases, WorldTests.Earned(BadgeID.ID.Robo_Smasher));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EnemyWaitsUnseenOutsideTheCamera()
    {
        EnemyFollow l_Enemy = null;
        LevelScene l_Level = LevelScene.Load(l =>
        {
            l.AddPlanet<Planet>(new Vector2(-70f, 0f), 2f);
            l.AddPlanet<Planet>(Vector2.zero, 2f);
            l.AddPlanet<Planet>(new Vector2(20f, 0f), 2f);
            l_Enemy = AddEnemy(l, new Vector3(-70f, 3f, 0f));
        });
        l_Level.Play();
        Host.StepSeconds(2f);
        // Two seconds of play leave the far enemy exactly where it was placed.
        Assert.Equal(new Vector3(-70f, 3f, 0f), l_Enemy.transform.position);
    }

    static EnemyFollow AddEnemy(LevelScene i_Level, Vector3 i_Position)
    {
        GameObject l_Object = i_Level.Add("EnemyFollow");
        l_Object.transform.position = i_Position;
        // Zero gravity scale so the enemy moves only by its own code.
        l_Object.AddComponent<Rigidbody2D>().gravityScale = 0f;
        l_Object.AddComponent<CircleCollider2D>();
        l_Object.AddComponent<SpriteRenderer>();
        EnemyFollow l_Enemy = l_Object.AddComponent<EnemyFollow>();
        l_Enemy.m_DistFromPlanet = 0.5f;
        l_Enemy.m_MaxSpeed = 500f;
        return l_Enemy;
    }

    [Fact]
    public void EnemyCannonAimsShootsGooAndCountsForGooGetterOnceDestroyed()
    {
        EnemyCannon l_Cannon = null;
        LevelScene l_Level = LevelScene.Load(l =>
        {
            GameObject l_Object = l.Add("EnemyCannon");
            l_Object.tag = "EnemyCannon";
            l_Object.AddComponent<BoxCollider2D>();
            l_Cannon = l_Object.AddComponent<EnemyCannon>();
            // The barrel is a child of the cannon and the muzzle a child of the barrel, 1 unit
            // along its local up.
            l_Cannon.m_Cannon = LevelScene.Child(l_Object, "Barrel").transform;
            l_Cannon.m_SpawnOffset = LevelScene.Child(l_Cannon.m_Cannon.gameObject, "Muzzle").transform;
            l_Cannon.m_SpawnOffset.localPosition = new Vector3(0f, 1f, 0f);
            l_Cannon.m_RotationSpeed = 90f;
            l_Cannon.m_ShootInterval = 3f;
            l_Cannon.m_BreakFX = LevelScene.AddPoolPrefab("fxCannonBreak", "fxCannonBreak").animation;
            GameObject l_Goo = LevelScene.Prefab("Goo");
            l_Goo.AddComponent<Rigidbody2D>().gravityScale = 0f;
            l_Goo.AddComponent<CircleCollider2D>();
            l_Goo.AddComponent<SpriteRenderer>();
            l_Goo.AddComponent<GooProjectile>().m_Speed = 200f;
            l_Cannon.m_Projectile = l_Goo;
            l_Object.transform.position = new Vector3(6f, 0f, 0f);
        });
        l_Level.Play();
        Player l_Player = l_Level.Player;
        Transform l_Barrel = l_Cannon.m_Cannon;

        // A still player gives the barrel a fixed target to turn toward.
        l_Player.SetStatic();
        l_Player.rigidbody2D.velocity = Vector2.zero;

        GooProjectile l_Goo = null;
        WorldTests.StepUntil(() => (l_Goo = Object.FindObjectOfType<GooProjectile>()) != null);
        // Time of the first shot, to measure the interval to the next.
        float l_Shot = Time.time;
        // The goo faces along its right axis, which matches the barrel's up when fired.
        Assert.Equal(l_Barrel.up, l_Goo.transform.right, new VectorNear(0.01f));
        // A hit on the player destroys the goo after a step and costs one shield.
        Host.CollisionEnter(l_Goo.gameObject, l_Player.gameObject, l_Player.transform.position);
        Host.Step();
        Assert.True(l_Goo == null);
        Assert.Equal(1, l_Player.m_ShieldLife);

        WorldTests.StepUntil(() => (l_Goo = Object.FindObjectOfType<GooProjectile>()) != null);
        // The second shot comes m_ShootInterval, 3 s, after the first.
        Assert.Equal(3f, Time.time - l_Shot, 0.06f);
        // By then the barrel points at the player to within 1 degree.
        Assert.True(Vector3.Angle(l_Barrel.up, WorldTests.Offset(l_Barrel, l_Player)) < 1f);
        Host.Step();
        // Position one frame after the shot; the next frame's movement must run along the barrel.
        Vector3 l_Start = l_Goo.transform.position;
        Host.Step();
        Assert.True(Vector3.Angle(l_Goo.transform.position - l_Start, l_Barrel.up) < 1f);
        // Left alone with no collision fired, the goo is expected to vanish by itself 4 to 6 s
        // later.
        Assert.InRange(WorldTests.StepUntil(() => l_Goo == null), 4.0f, 6.0f);

        // Touching the cannon destroys it and counts one toward Goo_Getter.
        Host.CollisionEnter(l_Player.gameObject, l_Cannon.gameObject, l_Player.transform.position);
        Host.Step();
        Assert.True(l_Cannon == null);
        Assert.Equal(1f, Singleton<BadgeManager>.Instance.GetBadge(BadgeID.ID.Goo_Getter).m_CurrentValue);
        Assert.True(GameObject.Find("fxCannonBreak").animation.isPlaying);
        Assert.Empty(Host.Errors);
    }
}
