/*
 * Turns touches on one half of the screen into a virtual movement stick. A new touch moves this
 * object to the touch point, and each drag sets input_dir to a fixed-length vector from that start
 * point toward the finger, which also offsets the stick image. The left and right flags choose
 * which half is watched, and Invert toggles them. PlayerScript reads input_dir every frame to move
 * the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoystickScript : MonoBehaviour {

    public Vector2 input_dir, initial_touch, delta_touch;
    public Image joybase, stick;

    public bool left, right;

	// Use this for initialization
	void Start () {
		
	}

    /// <summary>
    /// With both flags false the else branch picks left, so this also sets the first side.
    /// </summary>
    public void Invert(){
        if(left){
            right = true;
            left = false;
        } else {
            left = true;
            right = false;
        }
    }
	
	// Update is called once per frame
	void Update () {
        // Touches 0 and 1 are both checked, so the stick works whichever finger lands on its half.
        // If both are on that half in one frame, touch 1 is handled second and its values win.
        if(left){
            if(Input.touchCount > 0){
                // Screen.width/2 is integer division, e.g. 1080 gives 540, and a touch exactly on
                // that column matches neither half.
                if(Input.GetTouch(0).position.x < Screen.width/2){
                    if(Input.GetTouch(0).phase == TouchPhase.Began){
                        initial_touch = Input.GetTouch(0).position;
                        transform.position = initial_touch;
                    }

                    if(Input.GetTouch(0).phase == TouchPhase.Moved){
                        delta_touch = Input.GetTouch(0).position;
                        // Normalizing and then scaling by 32 discards drag distance: drags of (10,
                        // 0) and (300, 0) both give (32, 0), so only direction varies. The value
                        // is kept while the finger rests or lifts, until the next Moved phase.
                        input_dir = (delta_touch - initial_touch).normalized * 32f;
                        stick.GetComponent<RectTransform>().anchoredPosition = input_dir;
                    }
                }
            }
            if(Input.touchCount > 1){
                if(Input.GetTouch(1).position.x < Screen.width/2){
                    if(Input.GetTouch(1).phase == TouchPhase.Began){
                        initial_touch = Input.GetTouch(1).position;
                        transform.position = initial_touch;
                    }

                    if(Input.GetTouch(1).phase == TouchPhase.Moved){
                        delta_touch = Input.GetTouch(1).position;
                        input_dir = (delta_touch - initial_touch).normalized * 32f;
                        stick.GetComponent<RectTransform>().anchoredPosition = input_dir;
                    }
                }
            }
        }

         if(right){
            if(Input.touchCount > 0){
                if(Input.GetTouch(0).position.x > Screen.width/2){
                    if(Input.GetTouch(0).phase == TouchPhase.Began){
                        initial_touch = Input.GetTouch(0).position;
                        transform.position = initial_touch;
                    }

                    if(Input.GetTouch(0).phase == TouchPhase.Moved){
                        delta_touch = Input.GetTouch(0).position;
                        input_dir = (delta_touch - initial_touch).normalized * 32f;
                        stick.GetComponent<RectTransform>().anchoredPosition = input_dir;
                    }
                }
            }

            if(Input.touchCount > 1){
                if(Input.GetTouch(1).position.x > Screen.width/2){
                    if(Input.GetTouch(1).phase == TouchPhase.Began){
                        initial_touch = Input.GetTouch(1).position;
                        transform.position = initial_touch;
                    }

                    if(Input.GetTouch(1).phase == TouchPhase.Moved){
                        delta_touch = Input.GetTouch(1).position;
                        input_dir = (delta_touch - initial_touch).normalized * 32f;
                        stick.GetComponent<RectTransform>().anchoredPosition = input_dir;
                    }
                }
            }
        }
    }
}
