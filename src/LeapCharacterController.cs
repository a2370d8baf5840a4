using UnityEngine; 

[RequireComponent(typeof(CharacterMotor))] 

public class LeapCharacterController : MonoBehaviour{ 
	
	Leap.Controller m_leapController;
	
	float handYmax;
	float handYmin=100;
	public float sphereR = 2;
	public float handYoffset = 4;
	public float transRotMultYaw = -3;
	public float transRotMultPitch = -3;
	public float transMoveStrfMult = 1;
	public float transMoveFwdMult = 1.5f;
	public float transMoveBwdMult = 1;
	
	bool ctrlEnabled;
	
	GameObject m_carriedObject;
	
	CharacterMotor motor;

	public Transform cameraPivot;
	//before first frame
	void Start () {
		m_leapController = new Leap.Controller(); 
		motor = GetComponent<CharacterMotor>();
		ctrlEnabled = true;
	}
	
	
	bool m_handOpenThisFrame;
	bool m_handOpenLastFrame;
	
	
	//returns the foremost hand (foreach less modifiable than for loop)
	Leap.Hand GetForeMostHand()
	{
		
		Leap.Frame frame = m_leapController.Frame();
		Leap.Hand foreMostHand = null;
		// Starts below any real Z so the first hand always wins; null is returned when no hand is
		// tracked.
		float foreMostZ = float.MinValue;
		for(int i = 0; i < frame.Hands.Count; ++i)
		{
			// The hand with the largest scaled Z counts as foremost.
			float Z = frame.Hands[i].PalmPosition.ToUnityScaled().z;
			if(Z > foreMostZ)
			{
				foreMostZ = Z;
				foreMostHand = frame.Hands[i];
			}
		}
		return foreMostHand;
	}
	
	
	//if the passed-in hand is open
	void OnHandOpen(Leap.Hand h)
	{
	}
	void OnHandClose(Leap.Hand h)
	{
	}
	
	//return false if is a fist
	bool IsHandOpen(Leap.Hand h)
	{
		// One finger or none counts as a closed fist.
		return h.Fingers.Count > 1;
	}
	
	//makes the player look at the direction he is pointing in
	void ProcessLook(Leap.Hand hand)
	{
			
		//find pitch yaw roll measurements		
		float handYaw = hand.PalmNormal.Roll;
		// Both angles have a 0.25 dead zone below; larger values are scaled, e.g. 0.5 times -3
		// gives -1.5 degrees of turn per physics step.
		float handPitch = hand.Direction.Pitch;
		
		//apply measurements to rotate player and camera
		if(Mathf.Abs(handYaw) > .25f)
		{
			handYaw*=transRotMultYaw;		
		}
		else
		{
			handYaw*=0;	
		}
		if(Mathf.Abs(handPitch) > .25f)
		{
			
			handPitch*=transRotMultPitch;
			
			
		}
		else
		{
			handPitch*=0;	
		}
		
		//yaw 
        transform.Rotate (0, handYaw, 0, Space.World);
		//pitch (on the camera)
		cameraPivot.Rotate(handPitch, 0, 0);
	}
	
	//makes the player move in the direction he is pointing
	void MoveCharacter(Leap.Hand hand)
	{
		// Palm offset from the device sets direction and speed, so reaching farther moves faster.
		Vector3 handMovementDirection = new Vector3(hand.PalmPosition.ToUnityScaled().x,
		                                            0, hand.PalmPosition.ToUnityScaled().z);
		if(handMovementDirection.z > 0){handMovementDirection.z *= transMoveFwdMult;}
		// Only pulls beyond -1 use the backward multiplier; values between -1 and 0 pass unscaled.
		if(handMovementDirection.z < -1){handMovementDirection.z *= transMoveBwdMult;}
		if(Mathf.Abs(handMovementDirection.x) > .25f)
		{
			handMovementDirection.x *= transMoveStrfMult;		
		}
		else
		{
			handMovementDirection.x *= 0;
		}
		// Turns the hand offset into the character's facing.
		motor.inputMoveDirection = transform.rotation * handMovementDirection;
	}
	
	void HandCallbacks(Leap.Hand h)
	{
		// Edge detection relies on m_handOpenLastFrame being updated only after this call.
		if(m_handOpenThisFrame == true && m_handOpenLastFrame==false)
		{
			OnHandOpen(h);	
		}
		if(m_handOpenThisFrame == false && m_handOpenLastFrame==true)
		{
			OnHandClose(h);	
		}

	}
	
	void MoveCarriedObject()
	{
		if(m_carriedObject != null)
		{
			Vector3 carriedObjectPosition =  transform.position + 
				new Vector3(transform.forward.x, 0, transform.forward.z)*5;
			Vector3 distanceFromCarriedObj = (carriedObjectPosition) 
								- m_carriedObject.transform.position;
			if(distanceFromCarriedObj.magnitude > .1f)
			{
			}
		}
	}
	
	void FixedUpdate () 
    {
		if(ctrlEnabled)
		{
			Leap.Hand hand = GetForeMostHand();
			if(hand != null)
			{
				//Check for hand open/closed
				m_handOpenThisFrame = IsHandOpen(hand);
	
				//set the direction the player is looking:
				ProcessLook(hand);
			
				//make the player move:
				MoveCharacter(hand);
				
				//check for grab and release
				HandCallbacks (hand);
			}
			
			// Also runs without a hand, so a returning hand is compared with its state before
			// tracking was lost.
			m_handOpenLastFrame =  m_handOpenThisFrame;
		}
	}
}
