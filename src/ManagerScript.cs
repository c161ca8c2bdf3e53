/*
 * Runs one round of play and its UI. Begin zeroes the counters, turns on scrolling and spawning
 * and moves the player to (0, -3). While isplaying is set, Update advances and displays the clock.
 * End clears isplaying, stops scrolling and spawning, swaps to the death panel and writes the
 * final stats there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ManagerScript : MonoBehaviour {
  // game stats
  public float time;
  public float zombies_killed_amount;
  public float shots_fired;

  // texts
  public Text time_text;
  public Text final_time_text;
  public Text final_zombies_killed_text;
  public Text shots_fired_text;
  string final_time_string;

  // misc stuff
  public GameObject player;
  public bool isplaying;
  public ScrollScript scroll;
  public SpawnWorldScript spawn;
  public GameObject death_panel;
  public GameObject game_panel;
  public GameObject stuff;
  public DataScript data;
  public Dropdown quality_dropdown;

  // Use this for initialization
	void Start () {
	}

  public void SetQuality() {
    QualitySettings.SetQualityLevel(quality_dropdown.value, true);
    Debug.Log("Quality Set to " + QualitySettings.GetQualityLevel());
  }

	// Update is called once per frame
	void Update () {
    // count time
    if (isplaying) {
      // Shows m:ss from seconds, built from the minutes, the tens digit within the minute and the
      // units digit; for time 75.4 that is 1, 7-6=1 and 75-70=5, giving "1:15".
      time_text.text = Mathf.FloorToInt(time / 60.0f) + ":" + (Mathf.FloorToInt(time / 10.0f) - Mathf.FloorToInt(time / 60.0f) * 6) + (Mathf.FloorToInt(time) - Mathf.FloorToInt(time / 10.0f) * 10);
      time += 1 * Time.deltaTime;
    }
	}

  public void Begin() {
    data.PlayBannerAd();
    isplaying = true;
    scroll.can_scroll = true;
    spawn.can_spawn = true;
    player.transform.position = new Vector2(0, -3);

    time = 0;
    zombies_killed_amount = 0;
    shots_fired = 0;
  }

  public void End() {
    // Random.Range on ints excludes 10, so only 6 to 9 pass: a four in ten chance.
    if (Random.Range(0, 10) > 5) data.PlaySkippableVideoAd();

    isplaying = false;
    scroll.can_scroll = false;
    spawn.can_spawn = false;
    death_panel.SetActive(true);
    game_panel.SetActive(false);

    // count time
    final_time_string = Mathf.FloorToInt(time / 60.0f) + ":" + (Mathf.FloorToInt(time / 10.0f) - Mathf.FloorToInt(time / 60.0f) * 6) + (Mathf.FloorToInt(time) - Mathf.FloorToInt(time / 10.0f) * 10);

    // update texts
    final_time_text.text = final_time_string;
    final_zombies_killed_text.text = zombies_killed_amount.ToString();
    shots_fired_text.text = shots_fired.ToString();
  }

  public void ReloadGame() {
    SceneManager.LoadScene(0);
  }

  public void ClearStuff() {
    // Destroy is deferred until the end of the frame, so childCount stays fixed while this loop
    // runs.
    for (int x = 0; x < stuff.transform.childCount; x++)  {
      Destroy(stuff.transform.GetChild(x).gameObject);
    }
  }
}
