/*
 * Declares Unity's lifecycle, application, mouse, trigger, collision and controller callbacks with
 * empty bodies, so the component reacts to none of them. Unity still calls the defined Update,
 * LateUpdate and FixedUpdate every frame or physics step even though they do nothing.
 */
using UnityEngine;

//スタート処理
public class CommonBase : MonoBehaviour
{
	#region UNITY_FUNC 基本となる関数群
	void Awake()
	{
	}
	
	void Start()
	{
	}
    
    void Update()
    {
    }
    
	void LateUpdate()
	{
	}
	
	void FixedUpdate()
	{
	}
	
	void OnDestroy()
	{
	}
	
	void OnEnable()
    {
    }
    
	void OnDisable()
    {
    }
    
	void OnApplicationPause(bool pause)
    {
    }
    
	void OnApplicationFocus(bool focus)
    {
    }
    
	void OnApplicationQuit()
    {
    }
    
	void OnMouseEnter()
	{
	}
	void OnMouseOver()
	{
	}
	void OnMouseExit()
	{
	}
	void OnMouseDown()
	{
	}
	void OnMouseUp()
	{
	}		
    void OnMouseUpAsButton()
    {
    }
	void OnMouseDrag()
	{
	}
	void OnTriggerEnter()
	{
	}
	void OnTriggerExit()
	{
	}
	void OnTriggerStay()
	{
	}
	void OnCollisionEnter()
	{
	}
	void OnCollisionExit()
	{
	}
	void OnCollisionStay()
	{
	}		
	void OnControllerColliderHit()
	{
	}
    
	#endregion

}
