/*
 * Spins its object about the z axis at one full turn per second, in the negative direction because
 * SPEED is -1. It spins only while the start flag is set: Start, ReStart and InitStart set the
 * flag, and Stop and Finish clear it.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour {
	
	public const float		SPEED = -1.0f;
	
	private bool			start = false;
	
	// Use this for initialization
	void Awake () {
	}
	void Start(){
		start = true;	
	}
	
	// Update is called once per frame
	void Update () {
		if( start ){
			gameObject.transform.eulerAngles = new Vector3(0, 0, gameObject.transform.eulerAngles.z + (Time.deltaTime*360*SPEED));
		}
	}
	
	void OnEnable() {
		
	}
	
	public void Stop() {
		start = false;
	}
	
	public void ReStart() {
		start = true;
	}
	
	public void InitStart() {
		start = true;
	}
	public void Finish() {
		start = false;
	}

}
