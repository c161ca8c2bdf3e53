/*
 * Moves a block down at 2.5 units per second and destroys it below y = -10. Once the player object
 * goes inactive, the block halts and disables this script. Hitting anything tagged "bad", or a
 * call to Crumble, swaps the block for a particle burst whose emitter shape is scaled by the
 * block's localScale.
 */
using UnityEngine;

public class BlockScript : MonoBehaviour {

    public GameObject player;
    public GameObject crumbleFX;
    bool can_move;

	// Use this for initialization
	void Start () {
		try{
            // A missing _player makes Find return null, so .gameObject throws; the catch logs it
            // and player keeps its Inspector value.
            player = GameObject.Find("_player").gameObject;
        }
        catch(System.NullReferenceException e){
            Debug.Log(e);
        }
        can_move = true;
	}
	
	// Update is called once per frame
	void Update () {
        if(can_move){
            transform.Translate(Vector2.down * 2.5f * Time.deltaTime, Space.World);
        }
        
        if(transform.position.y < -10){
            Destroy(gameObject);
        }

        if(player != null && !player.activeSelf){
            can_move = false;
            GetComponent<BlockScript>().enabled = false;
        }
	}

    void OnCollisionEnter2D(Collision2D collision){
        if(collision.gameObject.tag == "bad"){
            Crumble();
        }

    }

    public void Crumble(){
            GameObject fx = Instantiate(crumbleFX, transform.position, transform.rotation);
            ParticleSystem ps = fx.GetComponent<ParticleSystem>();
            ParticleSystem.ShapeModule shape = ps.shape;
            shape.scale = Vector3.Scale(shape.scale, gameObject.transform.localScale);

            Destroy(gameObject);
    }
}
