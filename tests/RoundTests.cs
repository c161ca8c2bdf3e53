/*
 * Checks a round's life in the loaded scene: Begin resets the player, counters and spawning, the
 * clock text follows the time, and a zombie's touch ends the round with its results shown. It also
 * covers ad requests, which show only once a frame has passed. Clearing leftovers, reloading scene
 * zero and picking the quality level are checked as well.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Monetization;
using Xunit;

public class RoundTests : SceneTest
{
    [Fact]
    public void PlayStartsARoundAndAsksForTheBanner()
    {
        // A frame is played first, because ads are shown only after one.
        Play(1 / 60f);
        (manager.time, manager.zombies_killed_amount, manager.shots_fired) = (7, 3, 2);
        player.transform.position = new Vector3(5, 5, 0);

        manager.Begin();

        Assert.True(manager.isplaying && manager.scroll.can_scroll && manager.spawn.can_spawn);
        // Begin puts the player back at (0, -3).
        Assert.Equal((0f, -3f), (player.transform.position.x, player.transform.position.y));
        Assert.Equal((0f, 0f, 0f), (manager.time, manager.zombies_killed_amount, manager.shots_fired));
        Assert.Equal(new[] { "bannerAd" }, Monetization.shown);
    }

    [Fact]
    public void ClockShowsMinutesAndSecondsAcrossAMinute()
    {
        manager.Begin();
        manager.time = 59.5f;
        Play(0.25f);
        // The time of 59.75 s shows as 0:59, since the seconds are cut, not rounded.
        Assert.Equal("0:59", manager.time_text.text);
        Play(0.5f);
        Assert.Equal("1:00", manager.time_text.text);
        manager.time = 75.2f;
        Play(1 / 60f);
        Assert.Equal("1:15", manager.time_text.text);
    }

    [Fact]
    public void ZombieTouchEndsTheRound()
    {
        Play(1 / 60f);
        manager.Begin();
        (manager.time, manager.zombies_killed_amount, manager.shots_fired) = (65, 4, 9);
        // A running shotgun lets the test check that death reverts to the pistol.
        shooter.StartCoroutine(shooter.GetShotgun());
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(1, 1);

        // The zombie is placed on the player's start point, so they touch in the next frame.
        Spawn(spawn.zombie, 0, -3);
        Play(1 / 60f);

        Assert.False(player.activeSelf || manager.isplaying || manager.scroll.can_scroll || manager.spawn.can_spawn);
        Assert.Equal(0f, player.GetComponent<Rigidbody2D>().velocity.magnitude);
        Assert.Equal("pistol", shooter.weapon_state);
        Assert.Equal("blood", manager.stuff.transform.GetChild(0).gameObject.name);
        Assert.True(manager.death_panel.activeSelf && !manager.game_panel.activeSelf);
        // The time of 65 s shows as 1:05.
        Assert.Equal(("1:05", "4", "9"), (manager.final_time_text.text, manager.final_zombies_killed_text.text, manager.shots_fired_text.text));
    }

    [Fact]
    public void GameOverAsksForAVideoAboutFourTimesInTen()
    {
        // A fixed seed keeps the count repeatable. The range 330–470 brackets 400 of 1000.
        Random.InitState(4);
        Play(1 / 60f);

        for (int i = 0; i < 1000; i++) manager.End();

        Assert.InRange(Monetization.shown.Count(ad => ad == "video"), 330, 470);
    }

    [Fact]
    public void ClearStuffDestroysAllAndReplayLoadsSceneZeroAnew()
    {
        for (int i = 0; i < 3; i++) Spawn(spawn.block, i, 5).transform.parent = manager.stuff.transform;
        manager.ClearStuff();
        // Destroyed children are gone only after a frame is played.
        Play(1 / 60f);
        Assert.Equal(0, manager.stuff.transform.childCount);

        manager.Begin();
        // Reloading clears the engine and rebuilds scene zero, so the old manager is destroyed and
        // a fresh, idle one takes its place.
        manager.ReloadGame();

        var fresh = Camera.main.GetComponent<ManagerScript>();
        Assert.True(manager == null && fresh != null && !fresh.isplaying);
    }

    [Fact]
    public void QualityComesFromTheDropdown()
    {
        manager.quality_dropdown.value = 4;

        manager.SetQuality();

        Assert.Equal(4, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void AdsWaitForTheServiceToBeReady()
    {
        manager.data.PlayBannerAd();
        manager.data.PlaySkippableVideoAd();
        // Before any frame, neither request shows anything.
        Assert.Empty(Monetization.shown);

        Play(1 / 60f);
        manager.data.PlaySkippableVideoAd();

        Assert.Equal(new[] { "video" }, Monetization.shown);
    }
}
