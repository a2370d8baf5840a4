using UnityEngine;

public class StartScreen : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		if(Input.GetButtonDown("360_Back")) {
			Application.Quit();
		} else if(Input.anyKeyDown && Time.time >= 8.0f) {
			Application.LoadLevel("DrunkGame");
			Debug.Log("Starting game");
		}
	}
}
