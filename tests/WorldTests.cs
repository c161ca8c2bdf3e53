/*
 * Xunit tests that each start from the scene the SceneTest base launches. Each test places prefabs
 * from the spawner or the player, steps whole 1/60 s frames with Play, and then checks positions,
 * component fields, object names and the manager's kill counter. Random.InitState seeds the tests
 * whose results depend on random draws, so those results repeat.
 */
using System.Linq;
using Light2D;
using UnityEngine;
using Xunit;

public class WorldTests : SceneTest
{
    [Fact]
    public void ZombieWalksFacesThePlayerGroansAndDiesOnABadHit()
    {
        player.transform.position = new Vector3(0, 5, 0);
        var zombie = Spawn(spawn.zombie, -3, 0);
        Play(1 / 60f);
        var script = zombie.GetComponent<ZombieScript>();
        script.timer = 0;
        // Play(1) runs 60 frames. Precision 1 rounds both values to one decimal, so starting from
        // x = -3 the zombie must end near -2, which is about one unit per second.
        Play(1);
        Assert.Equal(-2, zombie.transform.position.x, 1);
        // TransformDirection turns the local +x axis into world space. That axis must match the
        // normalized 2D direction from the zombie to the player, to three decimals.
        var facing = zombie.transform.TransformDirection(new Vector3(1, 0, 0));
        var towards = ((Vector2)(player.transform.position - zombie.transform.position)).normalized;
        Assert.Equal(towards.x, facing.x, 3);
        Assert.Equal(towards.y, facing.y, 3);
        Assert.InRange(script.timer, 4, 24);
        Assert.InRange(zombie.GetComponent<AudioSource>().pitch, 0.75f, 1.25f);

        // The saw goes at the zombie's current x rather than its start, because the zombie has
        // moved by now.
        Spawn(spawn.saw, zombie.transform.position.x, 0);
        Play(1 / 60f);

        // Unity's overloaded == reports a destroyed object as null, so this checks destruction
        // rather than a dropped reference.
        Assert.True(zombie == null);
        Assert.Equal(1f, manager.zombies_killed_amount);
        Assert.Equal("blood", manager.stuff.transform.GetChild(0).gameObject.name);
    }

    [Fact]
    public void ZombieShotWithNoPlayerStillCountsAndFallenOnesGoUncounted()
    {
        var shot = Spawn(spawn.zombie, 5, 0);
        // At y = -10.5 this zombie must vanish without adding to the kill count, which the shot
        // zombie alone takes to 1.
        var fallen = Spawn(spawn.zombie, -5, -10.5f);
        Play(1 / 60f);
        shot.GetComponent<ZombieScript>().player = null;

        // DontRequireReceiver keeps SendMessage from raising an error if no component defines
        // Shot.
        shot.SendMessage("Shot", SendMessageOptions.DontRequireReceiver);
        Play(1 / 60f);

        Assert.True(shot == null && fallen == null && GameObject.Find("blood") != null);
        Assert.Equal(1f, manager.zombies_killed_amount);
    }

    [Fact]
    public void BruteCrumblesAWallWhereAPlainZombieDoesNot()
    {
        var wall = Spawn(spawn.block, 5, 0);
        // The 10 × 5 scale is checked again below as the crumble effect's shape scale.
        wall.transform.localScale = new Vector3(10, 5, 1);
        Spawn(spawn.zombie, 5, 0);
        Play(1 / 60f);
        Assert.True(wall != null);

        Spawn(spawn.brute_zombie, 5, 0);
        Play(1 / 60f);

        Assert.True(wall == null);
        var scale = GameObject.Find("crumble_fx").GetComponent<ParticleSystem>().shape.scale;
        Assert.Equal((10f, 5f), (scale.x, scale.y));
    }

    [Fact]
    public void BlockFallsCrumblesUnderABombAndStopsWhenThePlayerIsGone()
    {
        var block = Spawn(spawn.block, 5, 5);
        var low = Spawn(spawn.block, -5, -9.9f);
        Play(1);
        // Starting at y = 5, the block must reach 2.5 within one second, to two decimals.
        Assert.Equal(2.5, block.transform.position.y, 2);
        Assert.True(low == null);

        Spawn(shooter.grenade_bomb, 5, 2.5f);
        Play(1 / 60f);
        Assert.True(block == null && GameObject.Find("crumble_fx") != null);

        var still = Spawn(spawn.block, -5, 5);
        Play(1 / 60f);
        player.SetActive(false);
        // After the player is switched off, a block placed at y = 5 may sink at most 0.1 in a
        // further second.
        Play(1);
        Assert.InRange(still.transform.position.y, 4.9f, 5);
    }

    [Fact]
    public void MineBlinksThenBlowsUpAndShakesTheCamera()
    {
        Random.InitState(1);
        var mine = Spawn(spawn.mine, 0, 0.5f);
        Play(1 / 60f);
        Assert.False(mine.GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(Color.red, mine.GetComponent<MineScript>().mine_col);
        Play(0.2f);
        Assert.Equal(Color.grey, mine.GetComponent<MineScript>().mine_col);

        // This waits up to 120 frames for the mine to be destroyed, then plays two more frames
        // before checking for the explosion.
        for (int i = 0; i < 120 && mine != null; i++) Play(1 / 60f);
        Play(2 / 60f);

        Assert.True(mine == null && GameObject.Find("explosion") != null);
        Assert.NotEqual(0f, Camera.main.transform.position.x);
    }

    [Fact]
    public void CameraShakesSidewaysThenEasesBack()
    {
        Play(0.1f);
        Assert.Equal(-10f, Camera.main.transform.position.z, 3);

        Random.InitState(2);
        Camera.main.GetComponent<CamScript>().StartShake();
        Play(3 / 60f);
        Assert.True(Mathf.Abs(Camera.main.transform.position.x) > 0.1f);

        Play(0.3f);

        Assert.Equal(0, Camera.main.transform.position.x, 3);
    }

    [Fact]
    public void SpawnerSendsWavesUnderStuffEachWithAPlainZombie()
    {
        manager.Begin();
        Play(0.95f);
        Assert.Equal(0, manager.stuff.transform.childCount);
        // The two waits total 3.05 s, or 183 frames.
        Play(2.1f);
        Assert.InRange(Object.FindObjectsOfType<ZombieScript>().Length, 3, 40);

        Random.InitState(3);
        // Five hundred direct SpawnStuff calls. The lower bound of 503 plain zombies below allows
        // one per call plus three from the timed waves.
        for (int i = 0; i < 500; i++) spawn.gameObject.SendMessage("SpawnStuff", SendMessageOptions.DontRequireReceiver);

        var spawned = Object.FindObjectsOfType<Transform>().Where(t => t.GetComponent<BlockScript>() != null || t.GetComponent<ZombieScript>() != null).ToList();
        Assert.All(spawned, t => Assert.Same(manager.stuff.transform, t.parent));
        Assert.InRange(spawned.Count(t => t.gameObject.name == "zombie"), 503, 600);
        var kinds = new[] { "block", "saw", "mine", "machine_gun", "shotgun", "grenade", "brute_zombie", "fast_zombie" };
        // Each of the eight named kinds must appear at least once among the spawned objects.
        Assert.All(kinds, kind => Assert.Contains(spawned, t => t.gameObject.name == kind));
    }

    [Fact]
    public void BackgroundScrollsFivePerSecondWhileOn()
    {
        Play(0.5f);
        manager.scroll.can_scroll = true;

        Play(1);

        // Scrolling is off for the first 0.5 s, so an offset of 5 after one second with it on
        // means five units per second.
        Assert.Equal(5, manager.scroll.mat.GetTextureOffset("_MainTex").y, 3);
    }

    [Fact]
    public void ShootLightShapesItsOwnSpriteSoCollidersCastShadows()
    {
        var light = shooter.shoot_light.GetComponent<Light2DMask>();
        // The sprite is read before the light is switched on, so it can be compared with the
        // light's sprite afterwards.
        var shared = light.spriteMask.sprite;
        Spawn(spawn.block, 2, 0).transform.localScale = new Vector3(5, 5, 1);

        shooter.shoot_light.SetActive(true);
        Play(1 / 60f);

        var lit = light.spriteMask.sprite;
        Assert.Empty(shared.vertices);
        Assert.All(lit.vertices, v => Assert.True(v.x >= 0 && v.x <= 100 && v.y >= 0 && v.y <= 100));
        var fromCentre = lit.vertices.Skip(1).Select(v => (v - new Vector2(50, 50)).magnitude).ToList();
        // The first vertex is skipped. Distances are measured from (50, 50): some vertex must lie
        // within 10 of it and some must reach the 100 × 100 edge.
        Assert.True(fromCentre.Min() < 10 && fromCentre.Max() > 49.9f);
    }
}
