/*
 * Drops random level objects and zombies for as long as can_spawn is set. A countdown in Update
 * calls SpawnStuff at a random interval of 0.1 to 1 second. Each call rolls two independent
 * integers from 0 to 99: c picks what falls from height 10, and z picks extra zombies placed on
 * the ground at y -5.5. One plain zombie is added on every call, and every new object is parented
 * under stuff.
 */
using UnityEngine;

public class SpawnWorldScript : MonoBehaviour
{
    public GameObject block;
    public GameObject zombie;
    public GameObject brute_zombie;
    public GameObject fast_zombie;

    public GameObject stuff;
    

    public GameObject saw;
    public GameObject mine;
    public GameObject machine_gun;
    public GameObject shotgun;
    public GameObject grenade;


    /// <summary>
    /// Seconds left until the next SpawnStuff call; it only counts down while can_spawn is true.
    /// </summary>
    private float timer;

    public bool can_spawn;
    void Start()
    {
        // The first wave comes one second after spawning is enabled, not at once.
        timer = 1;
    }

    
    void Update()
    {
        if (can_spawn)
        {
            timer -= 1 * Time.deltaTime;
            if (timer <= 0)
            {
                // Reset before spawning, so each wave has its own random gap between 0.1 and 1
                // second.
                timer = Random.Range(0.1f, 1f);
                SpawnStuff();
            }
        }
        
    }
    void SpawnStuff()
    {
        // Random.Range with int arguments excludes the maximum, so c and z run from 0 to 99. The c
        // ranges below overlap: c = 80 gives a block and a grenade, c = 97 gives a saw, a mine and
        // a machine gun, and c = 90 gives only a shotgun.
        var c = Random.Range(0, 100);
        var z = Random.Range(0, 100);
        //блоки
        if(c<90)
        {
            // The x position is an integer from -10 to 9, because Random.Range is called with int
            // arguments.
            var bb = Instantiate(block, new Vector2(Random.Range(-10,10), 10), block.transform.rotation);
            // Width and height are whole numbers from 5 to 14, chosen separately, so blocks come
            // in many sizes.
            bb.transform.localScale = new Vector3(Random.Range(5, 15), Random.Range(5, 15), 1);
            bb.transform.parent = stuff.transform;
        }

        //пила
        if(c>90)
        {
            // Saws and the other pickups reuse the rotation of the block prefab.
            var ss = Instantiate(saw, new Vector2(Random.Range(-10, 10), 10), block.transform.rotation);
            ss.transform.parent = stuff.transform;
        }
        //мина
        if(c>95)
        {
            // c from 96 to 99 spawns a mine and a machine gun together, each at its own random x.
            var mm = Instantiate(mine, new Vector2(Random.Range(-10, 10), 10), block.transform.rotation);
            mm.transform.parent = stuff.transform;
        }
        //минигун
        if(c>95)
        {
            var mg = Instantiate(machine_gun, new Vector2(Random.Range(-10, 10), 10), block.transform.rotation);
            mg.transform.parent = stuff.transform;
        }
        //дробь
        if(c>85 && c < 95)
        {
            // Covers c from 86 to 94.
            var shot = Instantiate(shotgun, new Vector2(Random.Range(-10, 10), 10), block.transform.rotation);
            shot.transform.parent = stuff.transform;
        }
        //граната
        if (c > 75 && c < 85)
        {
            // Covers c from 76 to 84, all of which also drop a block.
            var gren = Instantiate(grenade, new Vector2(Random.Range(-10, 10), 10), block.transform.rotation);
            gren.transform.parent = stuff.transform;
        }
        //тяж
        if (z>90)
        {
            // Brutes appear when z is from 91 to 99, so a fast zombie or a swarm always comes with
            // a brute.
            var bz = Instantiate(brute_zombie, new Vector3(Random.Range(-15, 15), -5.5f, 0), transform.rotation);
            bz.transform.parent = stuff.transform;
        }
        //быстрый
        if(z>95)
        {
            // Covers z from 96 to 99.
            var fz = Instantiate(fast_zombie, new Vector3(Random.Range(-15, 15), -5.5f, 0), transform.rotation);
            fz.transform.parent = stuff.transform;
        }
        //рой
        if(z>98)
        {
            // Only z = 99 triggers the swarm of ten plain zombies, each at its own random x from
            // -15 to 14.
            for(int i=0; i<10; i++)
            {
                var sz = Instantiate(zombie, new Vector3(Random.Range(-15, 15), -5.5f, 0), transform.rotation);
                sz.transform.parent = stuff.transform;
            }
        }
        // Added on every call whatever c and z rolled, so a steady stream of zombies keeps coming.
        var mz = Instantiate(zombie, new Vector3(Random.Range(-15, 15), -5.5f, 0), transform.rotation);
        mz.transform.parent = stuff.transform;
    }
   
}
