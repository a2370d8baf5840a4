using UnityEngine;

public class DrunkWobble : MonoBehaviour {

	public float wobbleMaxStrength; 
	public float wobbleChance; 
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// Pushes only when Random.value exceeds wobbleChance, so a higher wobbleChance means fewer
		// pushes.
		if ( rigidbody != null && Random.value > wobbleChance )
		{
		    Vector2 circle = Random.insideUnitCircle * wobbleMaxStrength ;
		    rigidbody.AddForce( circle.x, 0, circle.y) ;
		}
	}
}
