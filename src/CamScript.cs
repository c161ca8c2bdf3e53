/*
 * Eases the camera toward camPos each frame with a 0.01 s smoothing time. StartShake moves that
 * target to a random x in [-1, 1] for 0.1 s and then back to the origin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CamScript : MonoBehaviour {

    public GameObject player;
    Vector3 camPos = new Vector3(0f, 0f, -10f);
    Vector3 camSmooth;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = Vector3.SmoothDamp(transform.position, camPos, ref camSmooth, 0.01f);
	}

    public void StartShake(){
        StartCoroutine(Shake());
    }

    public IEnumerator Shake(){
        camPos = new Vector3(Random.Range(-1f, 1f), 0f, -10f);
        yield return new WaitForSeconds(0.1f);
        camPos = new Vector3(0f, 0f, -10f);
    }
}
