/*
 * Drives the loaded scene with scripted touches and timed frames, then checks the player's
 * joysticks, movement, firing and weapon pickups. Touches are given as (x, y, phase), and Play
 * advances the game by the given seconds. Direct writes to the joystick fields stand in for
 * touches when a test needs only movement or aim. Spawn places a prefab at a point, so a pickup
 * dropped at (0, 0) meets the player there.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.TouchPhase;

public class PlayerTests : SceneTest
{
    [Fact]
    public void MoveJoystickFollowsADragOnItsOwnHalfAndInvertSwapsIt()
    {
        var stick = shooter.input_script;
        // A finger at x = 900 is on the aim side, so the move stick must stay at zero.
        Touch((900, 100, Began));
        Touch((900, 300, Moved));
        Assert.Equal(0f, stick.input_dir.magnitude);

        Touch((100, 100, Began));
        Touch((100, 300, Moved));
        // A drag of 200 up yields only 32, so the stick's reach is capped at 32.
        Assert.Equal((0f, 32f), (stick.input_dir.x, stick.input_dir.y));
        // The stick's drawn knob moves by the same capped offset.
        Assert.Equal(32f, stick.stick.GetComponent<RectTransform>().anchoredPosition.y);

        stick.Invert();
        // After Invert, the right-side finger drives movement. It moves 100 right and gives (32,
        // 0), while the left finger stays still.
        Touch((100, 100, Began), (900, 100, Began));
        Touch((100, 100, Moved), (1000, 100, Moved));
        Assert.Equal((32f, 0f), (stick.input_dir.x, stick.input_dir.y));
    }

    [Fact]
    public void AimJoystickFollowsADragOnTheRight()
    {
        Touch((1000, 100, Began));
        // Even a 50-unit drag reaches the 32 cap, pointing down.
        Touch((1000, 50, Moved));

        Assert.Equal((0f, -32f), (shooter.shoot_input.shoot_dir.x, shooter.shoot_input.shoot_dir.y));
    }

    [Fact]
    public void PlayerMovesFacesTheAimAndStaysInside()
    {
        shooter.input_script.input_dir = new Vector2(32, 0);
        shooter.shoot_input.shoot_dir = new Vector2(-32, 0);
        var body = player.GetComponent<Rigidbody2D>();
        // An upward velocity is set only to check that the frame clears it.
        body.velocity = new Vector2(0, 2);
        Play(1 / 60f);
        // One frame moves the player by speed × 32 × 1/60 along x.
        Assert.Equal(shooter.speed * 32 / 60, player.transform.position.x, 4);
        Assert.Equal(0f, body.velocity.y);
        // The player's local up turns to face the aim, (-1, 0).
        Assert.Equal(-1, player.transform.TransformDirection(Vector3.up).x, 4);

        shooter.input_script.input_dir = Vector2.zero;
        player.transform.position = new Vector3(20, -20, 0);
        Play(1 / 60f);
        // From (20, -20), the player is pulled back to the play area's edge at (10.5, -8).
        Assert.Equal((10.5f, -8f), (player.transform.position.x, player.transform.position.y));
    }

    [Fact]
    public void TwoFingersFireThePistolAlongTheAim()
    {
        shooter.shoot_input.shoot_dir = new Vector2(0, 32);
        var zombie = Spawn(spawn.zombie, 0, 4);
        // Two stationary fingers count as holding the trigger.
        Input.touches = new[] { new Touch { phase = Stationary }, new Touch { phase = Stationary } };

        Play(0.25f);

        Assert.Equal((1f, 1f), (manager.shots_fired, manager.zombies_killed_amount));
        Assert.True(zombie == null && shooter.shoot_light.activeSelf);
        // The gunshot's pitch is expected to fall within 1.1 to 1.35.
        Assert.InRange(player.transform.GetChild(1).GetComponent<AudioSource>().pitch, 1.1f, 1.35f);
        Play(0.1f);
        // The muzzle light goes off within 0.1 s after the shot.
        Assert.False(shooter.shoot_light.activeSelf);
    }

    [Fact]
    public void MachineGunPickupLastsTenSeconds()
    {
        var pickup = Spawn(spawn.machine_gun, 0, 0);
        Play(1 / 60f);
        Assert.True(pickup == null && shooter.weaponIconImage.enabled);
        Assert.Equal(("machine_gun", 15f), (shooter.weapon_state, shooter.fire_rate));

        Play(5);
        // Half of the ten seconds have run, so the timer fill sits near 0.5.
        Assert.InRange(shooter.weapon_timer.fillAmount, 0.45f, 0.55f);
        Play(5.1f);
        Assert.Equal(("pistol", 5f), (shooter.weapon_state, shooter.fire_rate));
        Assert.False(shooter.weapon_timer.enabled || shooter.weaponIconImage.enabled);

        // A pickup made while another weapon runs gets its own full ten seconds.
        Spawn(spawn.shotgun, 0, 0);
        // At 5 s into the shotgun, a machine gun is picked up. At 10.1 s the machine gun still
        // runs on its own timer, and it ends only at 15.1 s.
        Play(5);
        Spawn(spawn.machine_gun, 0, 0);
        Play(5.1f);
        Assert.Equal(("machine_gun", 15f), (shooter.weapon_state, shooter.fire_rate));
        Assert.True(shooter.weapon_timer.enabled);
        Play(5);
        Assert.Equal("pistol", shooter.weapon_state);
    }

    [Fact]
    public void ShotgunFiresFiveSpreadRaysAndTheGrenadeGunThrowsABomb()
    {
        shooter.shoot_input.shoot_dir = new Vector2(32, 0);
        Spawn(spawn.shotgun, 0, 0);
        Input.touches = new[] { new Touch { phase = Stationary }, new Touch { phase = Stationary } };
        Play(0.4f);
        // Shot lines are found among the player's children by name.
        var lines = Enumerable.Range(0, player.transform.childCount).Select(player.transform.GetChild).Where(t => t.gameObject.name == "shoot_line").ToList();
        Assert.Equal(5, lines.Count);
        // Each of the five rays points within 30 degrees of the +x aim.
        Assert.All(lines, line => Assert.InRange(line.TransformDirection(Vector3.up).x, Mathf.Cos(30 * Mathf.Deg2Rad) - 1e-4f, 1));

        Spawn(spawn.grenade, 0, 0);
        Play(1.1f);
        var bomb = GameObject.Find("grenade_bomb").GetComponent<Rigidbody2D>().velocity;
        Assert.Equal("grenade", shooter.weapon_state);
        // The bomb is thrown at speed 5 straight along the aim.
        Assert.Equal(5, bomb.magnitude, 4);
        Assert.Equal(5, bomb.x, 4);
    }
}
