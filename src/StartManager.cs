using UnityEngine;

public class StartManager : MonoBehaviour {
	void Start () {
		// Depends on SceneManager2 having run Awake already, otherwise instance is null.
		SceneManager2.instance.Load("Title");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
