/// <summary>
/// Makes server operations; nothing is sent until the operation's Start.
/// </summary>
public static class JsonManager {
	public static JsonOperation Create(string url, params string[] keyValues){
		return Create(url, null, null, keyValues);
	}

	public static JsonOperation Create(string url, System.Action onSuccess, params string[] keyValues){
		return Create(url, onSuccess, null, keyValues);
	}

	public static JsonOperation Create(string url, System.Action onSuccess, System.Action onFailure, params string[] keyValues){
		return new JsonOperation(url, onSuccess, onFailure, keyValues);
	}
}
