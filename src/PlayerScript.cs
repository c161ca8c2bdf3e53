/*
 * Drives the player. It moves with the movement joystick, turns to face the aim joystick, and
 * fires automatically while two or more touches are down, at a rate set by the current weapon. A
 * tagged pickup swaps in its weapon for a 10 s countdown shown by weapon_timer, then falls back to
 * the pistol. Touching a zombie or "bad" object ends the round and deactivates the player, which
 * BlockScript watches for.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour {

    public JoystickScript input_script;
    public ShootJoystickScript shoot_input;
    public GameObject blood, stuff, shoot_light, shoot_shadow, grenade_bomb;
    public LayerMask mymask;
    public AudioClip gun_pickup_sound;
    public GameObject shoot_line;
    public Image weapon_timer, weaponIconImage;
    public Sprite weaponIcons, weaponIcons2, weaponIcons3;

    /// <summary>
    /// Shoot acts on the values pistol, machine_gun, shotgun and grenade.
    /// </summary>
    public string weapon_state = "pistol";

    /// <summary>
    /// shoot_timer falls from 1 to below 0 at fire_rate per second, so fire_rate is shots per
    /// second: 5 for the pistol gives one shot every 0.2 s. weapon_countdown is the seconds left on
    /// a pickup.
    /// </summary>
    public float speed, fire_rate, shoot_timer, weapon_countdown;

    void Awake(){
        shoot_timer = 1f;
        fire_rate = 5f;
    }
    // Use this for initialization
    void Start () {
		shoot_timer = 1f;
        fire_rate = 5f;
	}

    /// <summary>
    /// Puts all weapon fields and the pickup HUD back to pistol values, so the player starts with
    /// the pistol if it becomes active again.
    /// </summary>
    void RefreshWeapon(){
        shoot_timer = 1f;
        fire_rate = 5f;
        weapon_state = "pistol";
        weapon_timer.enabled = false;
        weaponIconImage.enabled = false;
        weapon_countdown = 0f;
    }

    void OnCollisionEnter2D(Collision2D collision){
        if(collision.gameObject.tag == "zombie" || collision.gameObject.tag == "bad"){
            // Deactivating the object below also stops every coroutine on it, so any running
            // pickup countdown is abandoned.
            Camera.main.GetComponent<ManagerScript>().End();
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            GameObject bl = Instantiate(blood, transform.position, transform.rotation);
            // Parenting under stuff rather than the player keeps the blood visible after the
            // player is deactivated.
            bl.transform.parent = stuff.transform;
            RefreshWeapon();
            gameObject.SetActive(false);
        }

        if(collision.gameObject.tag == "mine"){
            collision.gameObject.SendMessage("BeginMine", SendMessageOptions.DontRequireReceiver);
        }

        if(collision.gameObject.tag == "machine_gun"){
            // The pickup is destroyed and its sound plays even when the coroutine finds this
            // weapon already active and returns at once.
            StartCoroutine(GetMachineGun());
            GetComponent<AudioSource>().PlayOneShot(gun_pickup_sound);
            Destroy(collision.gameObject);
        }

        if(collision.gameObject.tag == "shotgun"){
            StartCoroutine(GetShotgun());
            GetComponent<AudioSource>().PlayOneShot(gun_pickup_sound);
            Destroy(collision.gameObject);
        }

        if(collision.gameObject.tag == "grenade_gun"){
            StartCoroutine(GetGrenade());
            GetComponent<AudioSource>().PlayOneShot(gun_pickup_sound);
            Destroy(collision.gameObject);
        }
    }

    public IEnumerator GetGrenade(){
        // Picking up the active weapon again does nothing and does not refill the countdown.
        // Picking up a different one resets weapon_countdown to 10 while the earlier coroutine
        // keeps waiting, and when it reaches 0 both restore pistol values.
        if(weapon_state != "grenade"){
            weapon_state = "grenade";
            fire_rate = 1f;
            weapon_timer.enabled = true;
            weaponIconImage.enabled = true;
            weaponIconImage.sprite = weaponIcons3;
            weapon_countdown = 10f;

            while(weapon_countdown > 0f) yield return null;
            weapon_timer.enabled = false;
            weaponIconImage.enabled = false;
            fire_rate = 5f;
            weapon_state = "pistol";
        }     
    }
    public IEnumerator GetMachineGun(){
        // This test uses fire_rate rather than weapon_state, so it is skipped whenever fire_rate
        // is already 15.
        if(fire_rate != 15f){
            weapon_state = "machine_gun";
            fire_rate = 15f;
            weapon_timer.enabled = true;
            weaponIconImage.enabled = true;
            weaponIconImage.sprite = weaponIcons;
            weapon_countdown = 10f;

            while(weapon_countdown > 0f) yield return null;
            weapon_timer.enabled = false;
            weaponIconImage.enabled = false;
            fire_rate = 5f;
            weapon_state = "pistol";
        }     
    }

    public IEnumerator GetShotgun(){
        if(weapon_state != "shotgun"){
            weapon_state = "shotgun";
            fire_rate = 3f;
            weapon_timer.enabled = true;
            weaponIconImage.enabled = true;
            weaponIconImage.sprite = weaponIcons2;
            weapon_countdown = 10f;

            while(weapon_countdown > 0f) yield return null;
            weapon_timer.enabled = false;
            weaponIconImage.enabled = false;
            fire_rate = 5f;
            weapon_state = "pistol";
        }     
    }

    /// <summary>
    /// Fires one shot for the current weapon_state and turns the muzzle light off 0.05 s later. An
    /// unrecognised state fires nothing.
    /// </summary>
    IEnumerator Shoot(){
        if(weapon_state == "pistol"){
            shoot_light.SetActive(true);

            GameObject sl = Instantiate(shoot_line, transform.position, transform.rotation);
            sl.transform.parent = gameObject.transform;
            sl.GetComponent<AudioSource>().pitch = Random.Range(1.1f, 1.35f);
            Camera.main.GetComponent<ManagerScript>().shots_fired += 1;

            RaycastHit2D hit;

            // Casts one ray of up to 100 units along the player's local up, its facing, filtered
            // by mymask. Only the first collider hit is checked, and it receives Shot only if
            // tagged zombie.
            hit = Physics2D.Raycast(transform.position, transform.TransformDirection(Vector3.up), 100, mymask);
            if(hit.collider != null && hit.collider.gameObject.tag == "zombie"){
                hit.collider.gameObject.SendMessage("Shot", SendMessageOptions.DontRequireReceiver);
            }     
        } 

        if(weapon_state == "machine_gun"){
            shoot_light.SetActive(true);

            GameObject sl = Instantiate(shoot_line, transform.position, transform.rotation);
            sl.transform.parent = gameObject.transform;
            sl.GetComponent<AudioSource>().pitch = Random.Range(1.1f, 1.35f);
            Camera.main.GetComponent<ManagerScript>().shots_fired += 1;

            RaycastHit2D hit;

            hit = Physics2D.Raycast(transform.position, transform.TransformDirection(Vector3.up), 100, mymask);
            if(hit.collider != null && hit.collider.gameObject.tag == "zombie"){
                hit.collider.gameObject.SendMessage("Shot", SendMessageOptions.DontRequireReceiver);
            }     
        }

        if(weapon_state == "grenade"){
            shoot_light.SetActive(true);
            Camera.main.GetComponent<ManagerScript>().shots_fired += 1;

            GameObject g_bmb = Instantiate(grenade_bomb, transform.position, transform.rotation);
            // No ray or line is used here: the grenade is thrown with a one-off force of 250 along
            // the facing direction.
            g_bmb.GetComponent<Rigidbody2D>().AddForce(transform.TransformDirection(Vector3.up) * 250);
        }

        if(weapon_state == "shotgun"){
            shoot_light.SetActive(true);

            GameObject sl = Instantiate(shoot_line, transform.position, transform.rotation);
            // Random.Range with int arguments excludes the max, so each extra pellet is turned by
            // a whole-degree angle from -30 to 29 around z.
            GameObject sl1 = Instantiate(shoot_line, transform.position, transform.rotation * Quaternion.Euler(0f, 0f, Random.Range(-30, 30)));
            GameObject sl2 = Instantiate(shoot_line, transform.position, transform.rotation * Quaternion.Euler(0f, 0f, Random.Range(-30, 30)));
            GameObject sl3 = Instantiate(shoot_line, transform.position, transform.rotation * Quaternion.Euler(0f, 0f, Random.Range(-30, 30)));
            GameObject sl4 = Instantiate(shoot_line, transform.position, transform.rotation * Quaternion.Euler(0f, 0f, Random.Range(-30, 30)));
            sl.transform.parent = gameObject.transform;
            sl.GetComponent<AudioSource>().pitch = Random.Range(1.1f, 1.35f);
            sl1.transform.parent = gameObject.transform;
            sl1.GetComponent<AudioSource>().pitch = Random.Range(1.1f, 1.35f);
            sl2.transform.parent = gameObject.transform;
            sl2.GetComponent<AudioSource>().pitch = Random.Range(1.1f, 1.35f);
            sl3.transform.parent = gameObject.transform;
            sl3.GetComponent<AudioSource>().pitch = Random.Range(1.1f, 1.35f);
            sl4.transform.parent = gameObject.transform;
            sl4.GetComponent<AudioSource>().pitch = Random.Range(1.1f, 1.35f);
            Camera.main.GetComponent<ManagerScript>().shots_fired += 1;

            RaycastHit2D hit;
            RaycastHit2D hit1;
            RaycastHit2D hit2;
            RaycastHit2D hit3;
            RaycastHit2D hit4;

            hit = Physics2D.Raycast(transform.position, transform.TransformDirection(Vector3.up), 100, mymask);
            // Each extra ray uses its own line's transform, so each ray matches its drawn line. A
            // zombie crossed by several rays receives Shot once per ray, and the whole volley adds
            // one to shots_fired.
            hit1 = Physics2D.Raycast(transform.position, sl1.transform.TransformDirection(Vector3.up), 100, mymask);
            hit2 = Physics2D.Raycast(transform.position, sl2.transform.TransformDirection(Vector3.up), 100, mymask);
            hit3 = Physics2D.Raycast(transform.position, sl3.transform.TransformDirection(Vector3.up), 100, mymask);
            hit4 = Physics2D.Raycast(transform.position, sl4.transform.TransformDirection(Vector3.up), 100, mymask);
            if(hit.collider != null && hit.collider.gameObject.tag == "zombie"){
                hit.collider.gameObject.SendMessage("Shot", SendMessageOptions.DontRequireReceiver);
            } 
            if(hit1.collider != null && hit1.collider.gameObject.tag == "zombie"){
                hit1.collider.gameObject.SendMessage("Shot", SendMessageOptions.DontRequireReceiver);
            }
            if(hit2.collider != null && hit2.collider.gameObject.tag == "zombie"){
                hit2.collider.gameObject.SendMessage("Shot", SendMessageOptions.DontRequireReceiver);
            }
            if(hit3.collider != null && hit3.collider.gameObject.tag == "zombie"){
                hit3.collider.gameObject.SendMessage("Shot", SendMessageOptions.DontRequireReceiver);
            }
            if(hit4.collider != null && hit4.collider.gameObject.tag == "zombie"){
                hit4.collider.gameObject.SendMessage("Shot", SendMessageOptions.DontRequireReceiver);
            }        
        }

        yield return new WaitForSeconds(0.05f);
        shoot_light.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {

        // The timer runs only with at least two touches down; with fewer it holds its value, so
        // firing pauses.
        if(Input.touchCount > 1){
                shoot_timer -= 1f * Time.deltaTime * fire_rate;
            }
        
        // Keeps the player inside x from -10.5 to 10.5 and y from -8 to 8, and forces z to 0.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, -10.5f, 10.5f), Mathf.Clamp(transform.position.y, -8f, 8f), 0f);

        // Resets to exactly 1, dropping any overshoot, so at most one shot starts per frame.
        if(shoot_timer < 0f){
            shoot_timer = 1f;
            StartCoroutine(Shoot());
        }

        if(weapon_timer.enabled == true){
            weapon_countdown -= 1f * Time.deltaTime;
            // Maps the seconds left to the radial fill, e.g. 7.5 s left gives 0.75.
            weapon_timer.fillAmount = weapon_countdown / 10f;
        }

        // Atan2(-x, y) is the z rotation that turns local up onto shoot_dir: (32, 0) gives -90°,
        // facing right, and a zero shoot_dir gives 0°, facing up.
        float angle = Mathf.Atan2(-shoot_input.shoot_dir.x, shoot_input.shoot_dir.y) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        // input_dir is zero or of length 32, so the player either stands still or moves at 32 ×
        // speed units per second.
        transform.Translate(speed * Time.deltaTime * input_script.input_dir, Space.World);

        // Movement goes through Translate rather than physics, so this clears vertical Rigidbody2D
        // velocity, such as from a collision, whenever the stick has no vertical part, and keeps
        // the horizontal part.
        if(input_script.input_dir.y == 0f){
            GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 0f);
        }
	}
}
