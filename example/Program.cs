// The start: registers scene 0, builds it and plays a round as a player would, one frame at a time.
using System;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.SceneManagement;

public static class Program
{
    public const float FrameTime = 1 / 60f;

    // Registers the builder as the build's scene 0 and loads it, as the engine does at launch.
    public static ManagerScript Launch()
    {
        SceneManager.scenes.Clear();
        SceneManager.scenes.Add(Scene0.Build);
        SceneManager.LoadScene(0);
        return Camera.main.GetComponent<ManagerScript>();
    }

    public static void Main()
    {
        Screen.width = 1280;
        var manager = Launch();
        manager.SetQuality();
        Engine.Frame(FrameTime);
        manager.Begin();
        Vector2 moveFinger = new Vector2(320, 200), aimFinger = new Vector2(960, 200);
        for (int frame = 0; frame < 60 * 60 && manager.player.activeSelf; frame++)
        {
            // Both fingers drag towards the nearest zombie: the player walks at it and fires.
            var towards = frame == 0 ? Vector2.zero : NearestZombie(manager) * 50;
            var phase = frame == 0 ? TouchPhase.Began : TouchPhase.Moved;
            Input.touches = new[]
            {
                new Touch { position = moveFinger + towards, phase = phase },
                new Touch { position = aimFinger + towards, phase = phase }
            };
            Engine.Frame(FrameTime);
            if (frame % 60 == 30)
            {
                Console.WriteLine($"time {manager.time_text.text}   kills {manager.zombies_killed_amount}   shots {manager.shots_fired}");
            }
        }
        Input.touches = new Touch[0];
        Console.WriteLine(manager.player.activeSelf ? "The minute is up." : "Caught by a zombie: game over.");
        Console.WriteLine($"Death panel: time {manager.final_time_text.text}, zombies killed {manager.final_zombies_killed_text.text}, shots fired {manager.shots_fired_text.text}");
        Console.WriteLine("Ads shown: " + string.Join(", ", Monetization.shown));
        manager.ReloadGame();
        var fresh = Camera.main.GetComponent<ManagerScript>();
        Console.WriteLine($"Replay: scene 0 loaded anew, a fresh round stands ready (playing: {fresh.isplaying}, " +
            $"death panel shown: {fresh.death_panel.activeSelf}, objects in stuff: {fresh.stuff.transform.childCount}).");
    }

    // The unit direction from the player to the nearest zombie, or zero when there is none.
    static Vector2 NearestZombie(ManagerScript manager)
    {
        Vector2 player = manager.player.transform.position, best = Vector2.zero;
        var stuff = manager.stuff.transform;
        for (int i = 0; i < stuff.childCount; i++)
        {
            Vector2 offset = (Vector2)stuff.GetChild(i).position - player;
            if (stuff.GetChild(i).gameObject.tag == "zombie" && (best.magnitude == 0 || offset.magnitude < best.magnitude)) best = offset;
        }
        return best.normalized;
    }
}
