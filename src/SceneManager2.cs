/*
 * Keeps one persistent instance that loads a scene by name behind a fade of fadeSprite's alpha.
 * updateFunc chooses each frame's work: fade in, fade out or idle. Load starts a coroutine that
 * loads the scene with activation held back and switches to fade-out. When the fade reaches full
 * alpha, it sets sceneChangeTiming, and the coroutine then lets the scene activate, waits for it
 * to finish, clears nextSceneName and fades back in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneManager2 : MonoBehaviour {
	//-------------------------------------
	public static SceneManager2 instance { get; private set; }
	//-------------------------------------
	public UIPanel fadeSprite;
	public float fadeTime;
	//-------------------------------------
	float fadeTimer;
	//関数ポインタ
	Action updateFunc;
	//-------------------------------------
	string nextSceneName;
	//---
	AsyncOperation asyncOperation;
	//シーンチェンジのタイミング
	bool sceneChangeTiming;
	//-------------------------------------
	void Awake() {
		if(instance != null) {
			// Only this component is destroyed, not its GameObject.
			Destroy(this);
			return;
		}

		instance = this;
		DontDestroyOnLoad(gameObject);

		updateFunc = UpdateFadein;
		// Starting at fadeTime makes the first frames fade from alpha 1 to 0.
		fadeTimer = fadeTime;

		if(!fadeSprite) {
			Debug.LogError("fadeSprite");
		}
	}
	//-------------------------------------
	void Start () {
	}
	//-------------------------------------
	void Update () {
		updateFunc();
	}
	//-------------------------------------
	void UpdateDummy() {
	}
	//-------------------------------------
	void UpdateFadeout() {
		fadeTimer += Time.deltaTime;
		// For example, fadeTime 0.5 with fadeTimer 0.25 gives alpha 0.5.
		fadeSprite.alpha = fadeTimer / fadeTime;

		if(fadeTimer < fadeTime) {
			return;
		}

		fadeTimer = fadeTime;
		updateFunc = UpdateDummy;
		sceneChangeTiming = true;
	}
	//-------------------------------------
	void UpdateFadein() {
		fadeTimer -= Time.deltaTime;
		fadeSprite.alpha = fadeTimer / fadeTime;
		
		if(fadeTimer > 0.0f) {
			return;
		}

		fadeTimer = 0.0f;
		updateFunc = UpdateDummy;
	}
	//-------------------------------------
	//ステージをロード
	public void Load(string sceneName) {
		// While a load is in progress, nextSceneName is set and further calls are ignored until
		// the coroutine clears it.
		if(!string.IsNullOrEmpty(nextSceneName)) {
			return;
		}

		// The fades step by Time.deltaTime, which scales with timeScale, so a timeScale of 0 would
		// stall them.
		Time.timeScale = 1.0f;

		nextSceneName = sceneName;
		StartCoroutine(LoadCoroutine());
		
		updateFunc = UpdateFadeout;
	}
	//-------------------------------------
	public IEnumerator LoadCoroutine() {
		asyncOperation = Application.LoadLevelAsync(nextSceneName);
		asyncOperation.allowSceneActivation = false;

		// Activation waits until the fade-out has fully covered the screen.
		while(!sceneChangeTiming) {
			yield return null; 
		}

		sceneChangeTiming = false;
		
		asyncOperation.allowSceneActivation = true;

		while(!asyncOperation.isDone) {
			yield return null;
		}

		nextSceneName = null;
		updateFunc = UpdateFadein;
	}
	//-------------------------------------
}
