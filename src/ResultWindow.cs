using UnityEngine;

/// <summary>
/// The stage result: opens with its logo fading in over fadeTime.
/// </summary>
public class ResultWindow : MonoBehaviour {
	public bool rankingSendFlag;
	public UISprite resultLogo;
	public TouchMessage retryButton;
	public UISprite retryLogo;
	public float fadeTime = 0.5f;

	float fadeTimer = -1;

	/// <summary>
	/// Closes the window, so the next Open fades the logo in from the start.
	/// </summary>
	public void InitOpenAnimation(){
		fadeTimer = -1;
		if(gameObject.activeSelf) gameObject.SetActive(false);
	}

	public void Open(){
		if(!gameObject.activeSelf) gameObject.SetActive(true);
		resultLogo.alpha = 0;
		fadeTimer = 0;
	}

	void Update(){
		if(fadeTimer < 0) return;
		fadeTimer += Time.deltaTime;
		resultLogo.alpha = fadeTimer < fadeTime ? fadeTimer / fadeTime : 1;
		if(fadeTimer >= fadeTime) fadeTimer = -1;
	}
}
