/*
 * Controls one zombie. It walks sideways at a fixed speed, groans at random, turns to face the
 * object named "_player", and dies when something tagged "bad" hits it or when Shot runs. Each
 * death leaves a blood object under the player's stuff container and adds one to
 * ManagerScript.zombies_killed_amount on the main camera.
 */
using UnityEngine;

public class ZombieScript : MonoBehaviour
{
    //настройки
    public GameObject player;
    public GameObject zombie_blood;

    public float speed;
    /// <summary>
    /// Countdown to the next groan, in seconds.
    /// </summary>
    public float timer;

    public AudioClip death_sound;
    public AudioClip[] sounds;

    public bool isBrute;
    bool dead;
    
    void Start()
    {
        player = GameObject.Find("_player").gameObject;
        // Int overload, so the first groan comes after 5 to 24 whole seconds.
        timer = Random.Range(5, 25);
    }

    
    void OnCollisionEnter2D(Collision2D collision)
    {
        //если ударили зомби
        if(collision.gameObject.tag =="bad" && !dead)
        {
            dead = true;
            var bl = Instantiate(zombie_blood, transform.position, transform.rotation);
            // Parenting the blood under the player's container keeps it with the other level
            // objects after this zombie is destroyed.
            bl.transform.parent = player.GetComponent<PlayerScript>().stuff.transform;
            Destroy(this.gameObject);
            // Destroy takes effect at the end of the frame, so calling AddKill after it still runs
            // and still counts the kill.
            AddKill();
        }
        //если он брут, ломает стены
        if(isBrute && collision.gameObject.tag=="wall")
        {
            // DontRequireReceiver means walls that have no Crumble method are left as they are
            // without an error.
            collision.gameObject.SendMessage("Crumble", SendMessageOptions.DontRequireReceiver);
        }
    }
    private void Shot()
    {
        if (dead) return;
        dead = true;
        var bl = Instantiate(zombie_blood, transform.position, transform.rotation);
        // The null check only guards the parenting; the blood and the kill count still happen
        // without a player.
        if (player != null)
        {
            bl.transform.parent = player.GetComponent<PlayerScript>().stuff.transform;
        }
        AddKill();
        Destroy(this.gameObject);

    }
    //прибавляем число киллов
    private void AddKill()
    {
        Camera.main.GetComponent<ManagerScript>().zombies_killed_amount++;
    }
    void Update()
    {
        timer = timer - 1 * Time.deltaTime;
        if(timer<0)
        {
            
            GetComponent<AudioSource>().pitch = Random.Range(0.75f, 1.25f);
            // The random pitch from 0.75 to 1.25 makes repeated clips sound different. The sounds
            // array must not be empty.
            GetComponent<AudioSource>().PlayOneShot(sounds[Random.Range(0, sounds.Length)]);
            timer = Random.Range(5, 25);
           
        }
        //движение
        transform.Translate(Vector2.right * Time.deltaTime * speed, Space.World);
        // Zombies that fall below y -10 are removed without counting a kill.
        if(transform.position.y<-10)
        {
            Destroy(this.gameObject);
        }
        //поворот головы
        Vector3 vectorToTarget = player.transform.position - transform.position;
        // Atan2 gives the angle to the player around the z axis; a player straight above gives 90
        // degrees.
        float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }
}
