/*
 * Stores the latest awakened instance in a static field that GetInstance returns.
 */
using UnityEngine;

public class UnityObjectSingleton : MonoBehaviour 
{
	static UnityEngine.Object instance;
	
	public static UnityEngine.Object GetInstance()
	{
		return instance;
	}
	
	void Awake(){
		instance = this;
	}
}
