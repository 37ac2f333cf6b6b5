using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One POST to the game server. Start sends the key/value pairs as a form on Global.mono's
/// coroutine; when the answer arrives, onSuccess runs if there was no error, onFailure otherwise.
/// </summary>
public class JsonOperation {
	string url;
	string[] keyValues;
	System.Action onSuccess;
	System.Action onFailure;
	WWW www;

	public JsonOperation(string url, System.Action onSuccess, System.Action onFailure, string[] keyValues){
		this.url = url;
		this.onSuccess = onSuccess;
		this.onFailure = onFailure;
		this.keyValues = keyValues;
	}

	public void Start(){
		Global.mono.StartCoroutine(Send());
	}

	IEnumerator Send(){
		WWWForm form = new WWWForm();
		Dictionary<string, string> fields = ObveZa.Basic.Collection.CollectionToDictionary(keyValues);
		if(fields != null){
			foreach(KeyValuePair<string, string> field in fields){
				// The device id is null until SaveData has read it.
				form.AddField(field.Key, field.Value ?? string.Empty);
			}
		}
		www = new WWW(url, form);
		yield return www;
		if(string.IsNullOrEmpty(www.error)){
			if(onSuccess != null) onSuccess();
		}else{
			Debug.Log("JsonOperation " + url + " : " + www.error);
			if(onFailure != null) onFailure();
		}
	}

	/// <summary>
	/// The answer parsed as T; default when there is no answer yet, or it does not parse.
	/// </summary>
	public T GetJson<T>(){
		if(www == null || !www.isDone || !string.IsNullOrEmpty(www.error)) return default(T);
		try{
			return LitJson.JsonMapper.ToObject<T>(www.text);
		}catch(System.Exception){
			return default(T);
		}
	}
}
