/*
 * On an OnClick message, sends each configured object its method name and string parameter through
 * SendMessage, then optionally asks SceneManager2 to load a scene. onClickFlag gates the whole
 * handler, and sendObjectActivate turns inactive targets on first. nextSceneSame reloads the
 * current level in preference to nextSceneName, and an empty nextSceneName loads nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchMessage : MonoBehaviour {
	
	[System.Serializable]
	public class SendObject {
		public GameObject	sendObject;
		public string  		methodName;
		public string		stringParam;

		public SendObject( GameObject sendObject, string methodName, string stringParam ) {
			this.sendObject = sendObject;
			this.methodName = methodName;
			this.stringParam = stringParam;
		}
		public SendObject() {}
	}
	
	public List<SendObject>		sendObjects;
	public string				nextSceneName;

	public bool					nextSceneSame;			//同じシーンへ遷移する
	public bool					sendObjectActivate = true;
	
	public bool					playSound = true;
	
	public bool					onClickFlag = true;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	void OnClick() {
        //ボタン演出中はクリックされないようにする
        if (!onClickFlag) return;
	      
		for( int i = 0; i < sendObjects.Count; i++ ) {
            if (sendObjects[i].sendObject != null)
            {
                // Activating first lets an inactive target receive the message, since Unity's
                // SendMessage does not reach inactive objects.
                if (sendObjectActivate && !sendObjects[i].sendObject.activeSelf) {
                    sendObjects[i].sendObject.SetActive(true);
                }
                // Exceptions from a receiver are swallowed, so the remaining targets still get
                // their messages and the scene load still runs.
                try
                {
                    sendObjects[i].sendObject.SendMessage(sendObjects[i].methodName, sendObjects[i].stringParam, SendMessageOptions.DontRequireReceiver);
                }
                catch { }
            }
		}
		
		if( nextSceneSame ) {
            SceneManager2.instance.Load(Application.loadedLevelName);
		}
		else if( !string.IsNullOrEmpty( nextSceneName ) ) {
            SceneManager2.instance.Load(nextSceneName);
		}
	}
}
