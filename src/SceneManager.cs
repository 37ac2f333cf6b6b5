/*
 * Switches between scene root objects behind a fade that the load object runs. SceneChange records
 * the target scene and starts load's fade-out. FinishFadeOut then shows the GameObject whose entry
 * matches the recorded scene and starts the fade-in, and FinishFadeIn hides the loader again.
 * Awake publishes this component to Global.scene, and Start parks every listed object as an
 * inactive child before switching to the configured scene.
 */
using System;
using UnityEngine;

/**
 * SceneManagerで配置するコンポーネント
 */
public class SceneManager : MonoBehaviour {
    [Serializable]
    public enum Scene {
        None,
        Main,
        Title,
        Game,
        Ranking
    }

	[Serializable]
	public class SceneObject {
		public Scene scene;
		public GameObject gameObject;

		public SceneObject(GameObject gameObject, Scene scene) {
			this.gameObject = gameObject;
			this.scene = scene;
		}

        /// <summary>
        /// Gives back this entry's GameObject when its scene matches and null otherwise, so
        /// SetScene treats a non-null result as a match.
        /// </summary>
        public GameObject IsChange(Scene scene) {
			if(this.scene == scene) {
				return gameObject;
			}
			return null;
		}
	}

	[Serializable]
	public class Develop {
		public bool isDevelop;
		public Scene scene;

		public Develop(bool isDevelop, Scene scene) {
			this.isDevelop = isDevelop;
			this.scene = scene;
		}
	}

	public const Scene INIT_SCENE = Scene.Title;						///< シーンの初期化値

	public Develop develop;												///< 開発版
	public SceneObject[] sceneObject;									///< シーンオブジェクト
	public Scene scene;													///< 現在のシーン

	public LoadManager load;											///< ロード管理クラス

    private GameObject current;											///< 現在実行中のシーン

	private void Awake() {
		Global.scene = gameObject.GetComponent<SceneManager>();
	}

    private void Start() {
		InitSceneObject();
    }

	/**
	 * シーンオブジェクトの初期化
	 */
	private void InitSceneObject() {
		if(sceneObject == null) {
			return;
		}

		for(int i = 0;i < sceneObject.Length;i ++) {
			if(sceneObject[i] != null) {
				sceneObject[i].gameObject.transform.parent = transform;
				sceneObject[i].gameObject.SetActive(false);
			}
		}

		// When isDevelop is set, develop.scene is used in place of scene, and None in either field
		// falls back to INIT_SCENE. With no develop object, no scene is shown at all.
		if(develop != null && !develop.isDevelop) {
			if(scene == Scene.None) {
				scene = INIT_SCENE;
			}
			SceneChange(scene);
		}
		else if(develop != null && develop.isDevelop) {
			if(develop.scene == Scene.None) {
				develop.scene = INIT_SCENE;
			}
			SceneChange(develop.scene);
		}
	}

	/**
	 * シーンの切替
	 */
    public void SceneChange(Scene scene) {
		// Without a load object the call returns before recording the scene, so nothing changes.
		if(load == null) {
			return;
		}
		load.gameObject.SetActive(true);
		load.StartFadeOut();
		// SetScene reads this only when the fade-out ends, so a second call before then replaces
		// the target.
		this.scene = scene;
	}

	/**
	 * シーン変更処理
	 */
    private void SetScene() {
		if(sceneObject == null) {
            return;
        }

		for(int i = 0;i < sceneObject.Length;i ++) {
			if(sceneObject[i] != null) {
                // The first matching entry wins; if none matches, current stays as it is.
                GameObject gameObject = sceneObject[i].IsChange(scene);
				
				if(gameObject != null) {
					ChangeSceneObject(gameObject);
					scene = sceneObject[i].scene;
					return;
				}
			}
		}
	}

	/**
	 * シーンオブジェクトの切替
	 */
    private void ChangeSceneObject(GameObject gameObject) {
        if(current != null) {
            current.transform.parent = transform;
            // The outgoing object goes back under the manager, shrunk to 0.0001 scale and made
            // inactive. The incoming one is moved to the root at full scale.
            current.transform.localScale = Vector3.one * 0.0001f;
            current.SetActive(false);
		}

        gameObject.transform.parent = null;
        gameObject.transform.localScale = Vector3.one;
        gameObject.SetActive(true);
        current = gameObject;
	}

	/**
	 * フェードイン終了イベント
	 */
	public void FinishFadeIn() {
		load.gameObject.SetActive(false);
	}

	/**
	 * フェードアウト終了イベント
	 */
	public void FinishFadeOut() {
		// The new object is swapped in before StartFadeIn, so the fade-in reveals it.
		SetScene();
		load.StartFadeIn();
	}
}
