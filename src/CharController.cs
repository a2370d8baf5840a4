/*
 * Reads the vertical and horizontal axes each frame into a movement vector scaled by PlayerSpeed,
 * which FixedUpdate writes as the velocity of the object named "Neck", so the neck steers the
 * body. It also reloads the scene or loads "DrunkStart" on two buttons, and maps DrunkMeter onto
 * every MotionBlur in the scene.
 */
using UnityEngine;

public class CharController : MonoBehaviour {

	public int DrunkMeter = 0;
	public float PlayerSpeed = 1.0f;
	private Vector3 _movement;
	private GameObject _neck;
	
	private GameObject _leftFoot;
	private GameObject _rightFoot;
	
	private GameObject _leftLeg;
	private GameObject _rightLeg;
	
	private GameObject _hips;
	
	void Awake()
	{
		_neck = GameObject.Find("Neck");
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		//Control head
		var moveVertical = Input.GetAxis("Vertical");
        var moveHorizontal = Input.GetAxis ("Horizontal");
		
		_movement = new Vector3(PlayerSpeed * moveHorizontal, 0, PlayerSpeed * moveVertical);
		
		if (Input.GetButtonDown("360_Start")) {
			Application.LoadLevel(Application.loadedLevelName);
		}
		
		if (Input.GetButtonDown("360_Back")) {
			Application.LoadLevel("DrunkStart");
		}
		
		UpdateMotionBlurObjects();
	}
	
	private void IncreaseDrunkMeter()
	{
		DrunkMeter++;
	}
	
	private void DecreaseDrunkMeter()
	{
		DrunkMeter--;
	}
	
	private void UpdateMotionBlurObjects()
	{
		// Because the scene is searched every frame, blur objects that appear later are picked up
		// too.
		var objectsWithMotionBlur = (MotionBlur[])FindObjectsOfType(typeof(MotionBlur));
		
		foreach(var motionBlurObject in objectsWithMotionBlur)
		{
			// Each drunk point adds 0.08 blur. At 12 points this gives 0.96, but 13 points gives
			// 1.04, so the amount is clamped to 1 and extraBlur is switched on.
			float newFactor = DrunkMeter * 0.08f;
			
			if(newFactor > 1.0f)
			{
				newFactor = 1.0f;
				motionBlurObject.extraBlur = true;
			}
			else
				motionBlurObject.extraBlur = false;
				
			motionBlurObject.blurAmount = newFactor;
		}
	}
	
	void FixedUpdate() // NOT Update!!!
    { 
       _neck.rigidbody.velocity = _movement; 
    }
}
