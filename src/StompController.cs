/*
 * Pins this body and its parent's rigidbody in place when this body hits an object named "Ground".
 * Holding Space frees both bodies and turns off this collider until Space is released. Awake needs
 * a parent with a Rigidbody.
 */
using UnityEngine;

public class StompController : MonoBehaviour {

	private Rigidbody _rb;
	private Rigidbody _myrb;
	private GameObject _neck;
	private Quaternion _startRot;
	private float _startY;
	
	// Use this for initialization
	void Awake () {
		Debug.Log("Im awake");
		_rb = transform.parent.gameObject.GetComponent<Rigidbody>();
		_myrb = GetComponent<Rigidbody>();
		_neck = GameObject.Find("Neck");
	}
	
	void Start () {
	}
	
	void OnCollisionEnter(Collision collision) {
		if(collision.collider.name == "Ground") {
			_rb.constraints = RigidbodyConstraints.FreezePosition;
			_myrb.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
		}
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Space)) {
			// With the collider off, OnCollisionEnter cannot refreeze the bodies while Space is
			// held; the next ground contact after release freezes them again.
			gameObject.collider.enabled = false;
			_rb.constraints = RigidbodyConstraints.None;
			_myrb.constraints = RigidbodyConstraints.None;
		}
		if(Input.GetKeyUp(KeyCode.Space)) {
			gameObject.collider.enabled = true;	
		}
	}
	
	void FixedUpdate() {
		
	}
	
}
