using UnityEngine;

public class ScrollScript : MonoBehaviour {

    public Material mat;
    float offset;
    public bool can_scroll;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if(can_scroll){
            offset += 5f * Time.deltaTime;
            mat.SetTextureOffset("_MainTex", new Vector2(0f, offset));
        }
	}
}
