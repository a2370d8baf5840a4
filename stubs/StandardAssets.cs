// Stand-ins for Unity's standard-asset scripts CharacterMotor and MotionBlur (no rendering) and
// for the Oculus rig's OVRCameraRig (no headset): the members that the game's scripts use.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
	public Vector3 inputMoveDirection;

	// Moves along inputMoveDirection, per second.
	void Update()
	{
		transform.position += inputMoveDirection * Time.deltaTime;
	}
}

public class MotionBlur : MonoBehaviour
{
	public float blurAmount;
	public bool extraBlur;
}

public class OVRCameraRig : MonoBehaviour { }
