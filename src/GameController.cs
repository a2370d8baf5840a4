using UnityEngine;

public class GameController : MonoBehaviour {

	public GameObject CharacterPrefab;
	
	// Use this for initialization
	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// The caller is destroyed and a fresh prefab spawns at the world origin, wherever the caller
	/// was.
	/// </summary>
	public void Restart(GameObject caller) {
		
		//Destroy this Instance
		Destroy (caller);
		
		//Instantiate prefab at the position
        Instantiate (CharacterPrefab, Vector3.zero, Quaternion.identity);
    }
}
