using UnityEngine;

public class DBManagerBasic : MonoBehaviour {

	static bool objCreated = false;


	/// <summary>
	/// Only the first instance persists across scene loads; any later copy destroys itself.
	/// </summary>
	void Awake() {
		if (!objCreated) {
			DontDestroyOnLoad(gameObject);
			objCreated = true;
		} else {
			Destroy (gameObject);
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnApplicationQuit()
	{
	}
}
