/*
 * Records clicks that arrive as the OnClick message. Each accepted click either changes scene
 * through Global.scene or is forwarded to the sendGameObject targets with this component as the
 * argument. GetClick lets polling code read the click once.
 */
using UnityEngine;

public class TouchUtility : MonoBehaviour {
	public int index;
	public string name;
	
	[System.Serializable]
	public class SendGameObject {
		public GameObject  gameObject;
		public string  		methodName = "OnClick";
		
		public SendGameObject( GameObject gameObject, string methodName ) {
			this.gameObject = gameObject;
			this.methodName = methodName;
		}
	}
	
	public SceneManager.Scene		scene;
	public SendGameObject[]		sendGameObject = new SendGameObject[]{ new SendGameObject( null, "OnClick" ) };
	
	private bool				isClick;
	
	/// <summary>
	/// -1 accepts clicks without limit, 0 ignores them, and a positive value counts down. For
	/// example, 2 lets two clicks through and ignores the rest.
	/// </summary>
	public int					limit = -1;
	
	public bool					GetClick() {
		// Reading clears the flag, so a click is reported at most once.
		bool click = isClick;
		isClick = false;
		return click;
	}
	
	//タッチメッセージ
	void OnClick() {
		if( limit == 0 ) {
			return;
		}
		if( limit > 0 ) {
			limit--;
		}
		
		isClick = true;
	
		// A scene set here takes precedence, and the message targets are then not notified.
		if( scene != SceneManager.Scene.None ) {
			Global.scene.SceneChange( scene );
		}
		else if( sendGameObject != null ) {
			for( int i = 0; i < sendGameObject.Length; i++ ) {
				// Entries with no object or an empty method name are skipped.
				if( sendGameObject[i] == null || !sendGameObject[i].gameObject || string.IsNullOrEmpty( sendGameObject[i].methodName ) ) {
					continue;
				}
				sendGameObject[i].gameObject.SendMessage( sendGameObject[i].methodName, this, SendMessageOptions.DontRequireReceiver );
			}
		}
	}
	
	//初期化
	void Awake() {
		isClick = false;
		
		if( string.IsNullOrEmpty( name ) ) {
			name = gameObject.name;
		}
	}

}
