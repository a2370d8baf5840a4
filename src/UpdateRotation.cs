/*
 * Each frame, once an OVRCameraRig is found in Start, adds 5 to the y component of this object's
 * local rotation quaternion. The rig is only null-checked and never read.
 */
using UnityEngine;

public class UpdateRotation : MonoBehaviour {
	
	private OVRCameraRig rotationSource;
	
	// Use this for initialization
	void Start () {
		Debug.Log("STARTUP: FINDING OVR CAMERA RIG");
		rotationSource = (OVRCameraRig)FindObjectOfType(typeof(OVRCameraRig));
	}
	
	// Update is called once per frame
	void Update () {
		Debug.Log("UPDATE ROTATION");
		if(rotationSource != null) {
			Debug.Log("Setting rotation based on view");
			Quaternion tempRot = transform.localRotation;
			// The 5 goes onto the raw quaternion component, not onto an angle in degrees.
			tempRot.Set(transform.localRotation.x, transform.localRotation.y + 5f, transform.localRotation.z, transform.localRotation.w); 
			transform.localRotation = tempRot;
		}
	}
	
	void FixedUpdate () {
		// The same change is applied again on every physics step.
		Update();
	}
}
