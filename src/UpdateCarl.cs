using UnityEngine;

public class UpdateCarl : MonoBehaviour {
	public GameObject DrunkCarl;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Copies local position only, so both objects track together only under matching parent
		// spaces.
		transform.localPosition = DrunkCarl.transform.localPosition;
	}
}
