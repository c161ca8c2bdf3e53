/*
 * A mine whose sprite colour eases toward mine_col each frame. BeginMine runs a 1.1 s sequence of
 * red and grey flashes, then shakes the camera, spawns an explosion and destroys the mine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MineScript : MonoBehaviour {

    public SpriteRenderer mine_rend;
    public Color mine_col;
    public GameObject explosion;

	// Use this for initialization
	void Start () {
        mine_col = Color.grey;
    }
	
	// Update is called once per frame
	void Update () {
		// Lerp factor is 10 × deltaTime, about 0.17 at 60 fps, so each colour change fades in over
		// a few frames.
		mine_rend.color = Color.Lerp(mine_rend.color, mine_col, 10f * Time.deltaTime);
	}

    public void BeginMine(){
        StartCoroutine(Blow());
        // With the collider off, later contacts cannot start a second Blow.
        GetComponent<CircleCollider2D>().enabled = false;
    }

    IEnumerator Blow(){
        GetComponent<AudioSource>().Play();
        mine_col = Color.red;
        yield return new WaitForSeconds(0.15f);
        mine_col = Color.grey;
        yield return new WaitForSeconds(0.15f);

        mine_col = Color.red;
        yield return new WaitForSeconds(0.15f);
        mine_col = Color.grey;
        yield return new WaitForSeconds(0.15f);
        
        mine_col = Color.red;
        yield return new WaitForSeconds(0.5f);
        Camera.main.GetComponent<CamScript>().StartShake();
        Instantiate(explosion, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
