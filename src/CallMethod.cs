/*
 * Stores a target object, a method name and a default string argument. Send delivers that string,
 * or one passed in, through SendMessage. A null target does nothing, and a missing receiver raises
 * no error.
 */
using UnityEngine;

[System.Serializable]
public class CallMethod
{
	public GameObject	target;
	public string		methodName;
	public string		stringParam;
	
	public CallMethod(){}
	public CallMethod( GameObject target, string methodName, string stringParam ) {
		this.target = target;
		this.methodName = methodName;
		this.stringParam = stringParam;
	}
	public void Send() {
		Send( this.stringParam );
	}
	public void Send(string stringParam) {
		if( target != null ) {
			target.SendMessage( this.methodName, stringParam, SendMessageOptions.DontRequireReceiver );
		}
	}

}
