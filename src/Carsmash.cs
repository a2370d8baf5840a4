/*
 * Turns the character into a falling ragdoll when something named "Car" enters its trigger. It
 * stops both leg limb controllers, switches off the foot colliders, frees the limb rigidbodies,
 * throws the hips, and reloads the current scene three seconds later. The body parts are looked up
 * by name in Start, so FallDown depends on Start having run first.
 */
using UnityEngine;
using System.Collections;

public class Carsmash : MonoBehaviour {

	private GameObject _neck;
	private GameObject _leftFoot;
	private GameObject _rightFoot;
	private GameObject _leftLeg;
	private GameObject _rightLeg;
	private GameObject _hips;
	// Use this for initialization
	void Start () {
		_neck = GameObject.Find("Neck");
		_leftFoot = GameObject.Find("LeftFoot");
		_rightFoot = GameObject.Find("RightFoot");
		_leftLeg = GameObject.Find("LeftLeg");
		_rightLeg = GameObject.Find("RightLeg");
		_hips = GameObject.Find("Hips");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider collider)
	{
		Debug.Log("Triggered with: " + collider.name);
		if(collider.name == "Car")
		{
			Debug.Log ("Calling Falldown");
			
			FallDown(new Vector3(200, 50, 10));
		}
	}
	
	public void FallDown(Vector3 fallForce)
	{
		//Disable
		Debug.Log("Falling down!");
		var leftLegController = _leftLeg.GetComponent<LimbController2>();
		leftLegController.active = false;
		
		var rightLegController = _rightLeg.GetComponent<LimbController2>();
		rightLegController.active = false;
		
		_leftFoot.collider.active = false;
		_rightFoot.collider.active = false;
		
		//Enable physics
		_leftFoot.rigidbody.constraints = RigidbodyConstraints.None;
		_rightFoot.rigidbody.constraints = RigidbodyConstraints.None;
		_neck.rigidbody.constraints = RigidbodyConstraints.None;
		_rightLeg.rigidbody.constraints = RigidbodyConstraints.None;
		_leftLeg.rigidbody.constraints = RigidbodyConstraints.None;
		
		// Setting the velocity directly, rather than adding a force, gives the hips this speed
		// whatever their mass.
		_hips.rigidbody.velocity = fallForce;
		
		StartCoroutine(WaitRestart());
	}
	
	IEnumerator WaitRestart()
	{
		// This leaves three seconds for the fall to play out before the same scene is reloaded by
		// name.
		yield return new WaitForSeconds(3.0f);
		Application.LoadLevel(Application.loadedLevelName);
	}
}
