using UnityEngine;

public class PlayAudioOnCollision : MonoBehaviour {
	public AudioClip playOnImpact;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter(){
		// PlayOneShot lets overlapping impacts layer; 0.7 scales this AudioSource's volume.
		audio.PlayOneShot (playOnImpact, 0.7F);
	}
}
