// The start, the host's part: builds scene 0 as the editor would have laid it out, with the
// objects, their components and the references set in the Inspector. Prefabs are inactive objects
// built here; art (sprites, sounds, materials) is blank.
using Light2D;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build is the loader for scene 0 that Program.Launch registers; every call creates new objects
/// and wires them together from scratch, the way the editor's saved scene would be restored.
/// </summary>
public static class Scene0
{
    /// <summary>
    /// The player object's layer, and the one bit left out of the shooter's mask below.
    /// </summary>
    public const int PlayerLayer = 8;
    public const int GrenadeLayer = 9;

    public static void Build()
    {
        // The layer collision matrix: a thrown grenade passes through its thrower.
        Physics2D.IgnoreLayerCollision(PlayerLayer, GrenadeLayer);
        // The manager, the shooter and the spawner are all handed this one object, and Program
        // scans its children for those tagged zombie.
        var stuff = new GameObject("stuff");

        // Camera.main finds the active object tagged MainCamera, so this tag is what lets
        // Program.Launch reach the ManagerScript added below.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        var manager = camera.AddComponent<ManagerScript>();
        var shake = camera.AddComponent<CamScript>();
        manager.data = camera.AddComponent<DataScript>();
        manager.stuff = stuff;
        manager.game_panel = new GameObject("game_panel");
        manager.death_panel = new GameObject("death_panel");
        // The death panel starts hidden; the texts made below as its children are hidden with it.
        manager.death_panel.SetActive(false);
        manager.time_text = Ui<Text>("time_text", manager.game_panel);
        manager.final_time_text = Ui<Text>("final_time_text", manager.death_panel);
        manager.final_zombies_killed_text = Ui<Text>("final_zombies_killed_text", manager.death_panel);
        manager.shots_fired_text = Ui<Text>("shots_fired_text", manager.death_panel);
        manager.quality_dropdown = Ui<Dropdown>("quality_dropdown", manager.game_panel);
        manager.quality_dropdown.value = 2;

        var player = new GameObject("_player") { layer = PlayerLayer };
        player.AddComponent<CircleCollider2D>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<AudioSource>();
        var shooter = player.AddComponent<PlayerScript>();
        shooter.speed = 0.15f;
        // 1 << 8 is 256, so ~256 is -257: every bit but bit 8, meaning every layer except the
        // player's. The shoot light reuses this mask below.
        shooter.mymask = ~(1 << PlayerLayer);
        shooter.stuff = stuff;
        shooter.gun_pickup_sound = new AudioClip();
        shooter.weapon_timer = Ui<Image>("weapon_timer", manager.game_panel);
        shooter.weaponIconImage = Ui<Image>("weapon_icon", manager.game_panel);
        shooter.weapon_timer.enabled = shooter.weaponIconImage.enabled = false;
        shooter.weaponIcons = new Sprite();
        shooter.weaponIcons2 = new Sprite();
        shooter.weaponIcons3 = new Sprite();
        // One blood prefab, handed to the shooter here and to all three zombie kinds at the end.
        shooter.blood = Prefab("blood");
        shooter.shoot_line = Prefab("shoot_line");
        shooter.shoot_line.AddComponent<AudioSource>();
        // Tagged bad and put on GrenadeLayer, so the ignored layer pair keeps a thrown grenade
        // from hitting the player.
        shooter.grenade_bomb = Prefab("grenade_bomb", "bad");
        shooter.grenade_bomb.layer = GrenadeLayer;
        shooter.grenade_bomb.AddComponent<CircleCollider2D>().radius = 0.2f;
        shooter.grenade_bomb.AddComponent<Rigidbody2D>();
        shooter.shoot_light = new GameObject("shoot_light");
        // As a child of the player the light moves with it; its layer mask is the shooter's, which
        // leaves out the player's layer.
        shooter.shoot_light.transform.parent = player.transform;
        var light = shooter.shoot_light.AddComponent<Light2DMask>();
        light.spriteMask.sprite = new Sprite();
        light.properties.layerMask = shooter.mymask;
        shooter.shoot_light.SetActive(false);

        shooter.input_script = new GameObject("move_joystick").AddComponent<JoystickScript>();
        shooter.input_script.left = true;
        shooter.input_script.joybase = Ui<Image>("move_base", shooter.input_script.gameObject);
        shooter.input_script.stick = Ui<Image>("move_stick", shooter.input_script.gameObject);
        shooter.input_script.stick.gameObject.AddComponent<RectTransform>();
        shooter.shoot_input = new GameObject("aim_joystick").AddComponent<ShootJoystickScript>();
        shooter.shoot_input.right = true;
        shooter.shoot_input.joybase = Ui<Image>("aim_base", shooter.shoot_input.gameObject);
        shooter.shoot_input.stick = Ui<Image>("aim_stick", shooter.shoot_input.gameObject);
        shooter.shoot_input.stick.gameObject.AddComponent<RectTransform>();

        manager.scroll = new GameObject("background").AddComponent<ScrollScript>();
        manager.scroll.mat = new Material();

        var spawn = manager.spawn = new GameObject("spawner").AddComponent<SpawnWorldScript>();
        spawn.stuff = stuff;
        // One crumble effect prefab is shared by every falling thing below.
        var crumble = Prefab("crumble_fx");
        crumble.AddComponent<ParticleSystem>();
        spawn.block = Falling<BoxCollider2D>("block", "wall", crumble);
        // Only the block's box gets a size, 0.2 by 0.2; the other colliders keep their defaults.
        spawn.block.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        spawn.saw = Falling<CircleCollider2D>("saw", "bad", crumble);
        spawn.mine = Falling<CircleCollider2D>("mine", "mine", crumble);
        spawn.mine.AddComponent<AudioSource>();
        var mine = spawn.mine.AddComponent<MineScript>();
        mine.mine_rend = spawn.mine.AddComponent<SpriteRenderer>();
        mine.explosion = Prefab("explosion");
        mine.explosion.AddComponent<ParticleSystem>();
        spawn.machine_gun = Falling<BoxCollider2D>("machine_gun", "machine_gun", crumble);
        spawn.shotgun = Falling<BoxCollider2D>("shotgun", "shotgun", crumble);
        spawn.grenade = Falling<BoxCollider2D>("grenade", "grenade_gun", crumble);
        // Speeds are 1 for the plain kind, 0.5 for the brute (the only one with isBrute set) and
        // 2.5 for the fast one.
        spawn.zombie = Zombie("zombie", 1f, false, shooter.blood);
        spawn.brute_zombie = Zombie("brute_zombie", 0.5f, true, shooter.blood);
        spawn.fast_zombie = Zombie("fast_zombie", 2.5f, false, shooter.blood);

        // Set last: the manager and the camera's shake script share this one player object, and
        // Program watches its activeSelf to tell whether the round goes on.
        manager.player = shake.player = player;
    }

    /// <summary>
    /// Makes a child object of parent with the given name and one new T, and returns the component
    /// rather than the object.
    /// </summary>
    static T Ui<T>(string name, GameObject parent) where T : Component, new()
    {
        var part = new GameObject(name);
        part.transform.parent = parent.transform;
        return part.AddComponent<T>();
    }

    /// <summary>
    /// Kept inactive so that frames neither start nor update it; it serves only as the original for
    /// copies. The default tag matches a new GameObject's.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        var prefab = new GameObject(name) { tag = tag };
        prefab.SetActive(false);
        return prefab;
    }

    // Blocks, saws, mines and pickups all fall the way BlockScript moves them.
    static GameObject Falling<TCollider>(string name, string tag, GameObject crumble) where TCollider : Collider2D, new()
    {
        var thing = Prefab(name, tag);
        thing.AddComponent<TCollider>();
        thing.AddComponent<BlockScript>().crumbleFX = crumble;
        return thing;
    }

    static GameObject Zombie(string name, float speed, bool isBrute, GameObject blood)
    {
        // Every zombie kind carries the zombie tag, which Program's nearest-zombie search relies
        // on, plus a death sound and two more clips; only speed and isBrute set the kinds apart.
        var zombie = Prefab(name, "zombie");
        zombie.AddComponent<CircleCollider2D>();
        zombie.AddComponent<Rigidbody2D>();
        zombie.AddComponent<AudioSource>();
        var script = zombie.AddComponent<ZombieScript>();
        script.speed = speed;
        script.isBrute = isBrute;
        script.zombie_blood = blood;
        script.death_sound = new AudioClip();
        script.sounds = new[] { new AudioClip(), new AudioClip() };
        return zombie;
    }
}
