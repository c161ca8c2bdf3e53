using System.Linq;
using UnityEngine;
using UnityEngine.Monetization;

// Each test plays scene 0 as example/ builds it, with no finger down and the ad service not started.
public abstract class SceneTest
{
    protected readonly ManagerScript manager;
    protected readonly GameObject player;
    protected readonly PlayerScript shooter;
    protected readonly SpawnWorldScript spawn;

    protected SceneTest()
    {
        Monetization.isInitialized = false;
        Monetization.shown.Clear();
        Input.touches = new Touch[0];
        manager = Program.Launch();
        player = manager.player;
        shooter = player.GetComponent<PlayerScript>();
        spawn = manager.spawn;
    }

    protected static void Play(float seconds)
    {
        for (int i = 0; i < (int)(seconds * 60 + 0.5f); i++) Engine.Frame(Program.FrameTime);
    }

    protected static GameObject Spawn(GameObject prefab, float x, float y) =>
        Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);

    // One frame with these fingers down.
    protected static void Touch(params (float x, float y, TouchPhase phase)[] fingers)
    {
        Input.touches = fingers.Select(f => new Touch { position = new Vector2(f.x, f.y), phase = f.phase }).ToArray();
        Play(1 / 60f);
    }
}
