/*
 * Stores a target object, a method name and a default string argument, and invokes the method
 * through SendMessage.
 */
namespace Cross
{
	using UnityEngine;
	
	[System.Serializable]
	public class CallMethod
	{
		public GameObject     target    	= null;
		public string         methodName	= null;
		public string         stringParam	= null;
		public CallMethod() {}
		/// <summary>
		/// Sets stringParam to an empty string rather than null.
		/// </summary>
		public CallMethod(GameObject target, string methodName) { Set(target, methodName, string.Empty); }
		public CallMethod(GameObject target, string methodName, string stringParam) { Set(target, methodName, stringParam); }
		private void Set(GameObject target, string methodName, string stringParam)
		{
			this.target = target;
			this.methodName = methodName;
			this.stringParam = stringParam;
		}

		public void Call() { Call(this.stringParam); }
		public void Call(string stringParam) { Call((object)stringParam); }
		/// <summary>
		/// Does nothing when there is no target or the name is empty. DontRequireReceiver means a
		/// missing method raises no error.
		/// </summary>
		public void Call(object value) { if (this.target == null || string.IsNullOrEmpty(this.methodName)) return; this.target.SendMessage(this.methodName, value, SendMessageOptions.DontRequireReceiver); }
	}
}
