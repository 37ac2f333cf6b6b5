/*
 * Shows and hides a window object with an iTween scale or slide animation. Everything is driven by
 * the openFlag setter that Open and Close call. The setter records the requested state and stops
 * if the window already matches it or an iTween is still on it. Otherwise it hides
 * tweenInvisibleObjects and starts the chosen tween, whose completion message goes to
 * OpenTweenComplete or CloseTweenComplete on this object. Those handlers hide endMyFillter, call
 * the listed finish methods and show or hide the hidden objects. Closing also hides the filter and
 * deactivates the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MessageWindow : MonoBehaviour {

	/// <summary>
	/// Offsets that start or end slides off screen, added to the window's local position. For
	/// example, Slide_Right opens from defaultPosition.x + 480 back to defaultPosition.x.
	/// </summary>
	const  float OutScreenX = 480f;
	const  float OutScreenY = 800f;

	//演出
	public enum TweenType {
		None,
		Scale,
		Slide_Right,
		Slide_Up,
		Slide_Left,
		Slide_Down,
		OpenY,
	}


// インスペクタ向け変数
	public GameObject 		window;
	
	public UILabel			titleLabel;
	public string			titleJp;
	public string			titleEn;
	
	public UILabel			textMesh;

    public GameObject 		fillter;

	/// <summary>
	/// Activated as soon as a state change gets past the no-change check, and deactivated again
	/// when either tween completes.
	/// </summary>
	public GameObject		endMyFillter;						//自分が描き終わったら非表示にするフィルタ
	
	public float					tweenTime = 0.5f;					//演出時間
	public TweenType 				openTweenType;						//オーポン演出
	public TweenType 				closeTweenType;						//クローズ演出

	public List<Cross.CallMethod>			openFinishMethodList = new List<Cross.CallMethod>();		//オープンが終了した後に呼び出す関数
	public List<Cross.CallMethod>			closeFinishMethodList = new List<Cross.CallMethod>();	//クローズが終了した後に呼び出す関数
	
	/// <summary>
	/// Deactivated before each tween. They are reactivated only when an open finishes, and
	/// deactivated again when a close finishes.
	/// </summary>
	public List<GameObject>			tweenInvisibleObjects;				//演出中非表示にするオブジェクト
	
	/// <summary>
	/// Captured once, on the first tween (see first). Every open returns to this pose, and every
	/// close except OpenY starts from it.
	/// </summary>
	private Vector3					defaultScale;						//初期スケール
	private Vector3					defaultPosition;					//初期座標
    private bool first = true;

	/// <summary>
	/// Requested state. It can differ from window.activeSelf while a close tween runs, because the
	/// window only deactivates when the close finishes.
	/// </summary>
	private bool					openFlagValue;						//オープン
	
	Vector3 						pos;								//ポジション変更で取る
	
	/// <summary>
	/// For example, 3 closes the window about three seconds after the open tween completes. The
	/// countdown only starts in OpenTweenComplete.
	/// </summary>
	public float					autoCloseTime;						//自動で閉じる時間	0は自動で閉じない
	private float					autoCloseTimer;						//閉じる余命	
	
// プロパティ	
	public string text {
		get {
			return textMesh.text;
		}
		set {
			textMesh.text = value;
		}
	}
	
	public bool fillterFlag {
		get {
			
			return fillter.gameObject.activeSelf;
		}
		// Ignored when fillter is null. SetActive is only called when the state actually changes.
		set{
            if (fillter == null)
            {
                return;
            }

			if( fillter.gameObject.activeSelf != value ) {
				fillter.gameObject.SetActive(value);
			}
		}
	}

	/// <summary>
	/// Falls back to this object when window is unset, writing that choice into window so later
	/// calls and the tweens use it.
	/// </summary>
	public bool GetWindowActiveInHierarchy() {
		//指定がなければ自身を参照
		if( window == null ) {
			window = this.gameObject;
		}
		return window.activeInHierarchy;
	}
	
	public bool openFlag {
		get{
			//指定がなければ自身を参照
			if( window == null ) {
				window = this.gameObject;
				openFlagValue = window.activeSelf;
			}
			
			return openFlagValue;
		}
		set {
			//指定がなければ自身を参照
			if( window == null ) {
				window = this.gameObject;
			}
			
			// Stored before the early returns, so a request made during a running tween is
			// remembered here even though no tween starts for it.
			openFlagValue = value;

			// Compares against the live active state, not openFlagValue. For example, Close called
			// while a close tween runs (window still active) passes this check but stops at the
			// iTween check below.
			if( window.activeSelf == value ) {  // 値は変わらないので演出しない
				return;
			}
			
			//開始時のスクリーン演出スタート
			if( endMyFillter != null ) {
				endMyFillter.gameObject.SetActive( true );
			}
			//演出アニメーション中は無視する
			if( window.GetComponent<iTween>() != null ) {             // 演出が終わっていない
				return;
			}
			
			//演出値を取る
			Hashtable hash = new Hashtable();

            // Capturing the defaults only once keeps later tweens from treating an off-screen or
            // shrunken pose as the resting one.
            if (first)
            {
                first = false;
                //初回にオブジェクトの演出値を保存する
                defaultScale = window.transform.localScale;
                defaultPosition = window.transform.localPosition;
            }
			
			//演出前に非表示にしたいオブジェクトを非表示にする
			for(int i = 0;i < tweenInvisibleObjects.Count; i++) {
				if( tweenInvisibleObjects[i] == null ) {
					continue;
				}

				tweenInvisibleObjects[i].gameObject.SetActive(false);
			}
			
			if( value == true ) {  // オープン
				switch( openTweenType ) {
				case TweenType.Scale:   // 拡大
					// Starts at a tenth of full size and grows back to defaultScale with an
					// overshooting ease.
					window.gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);			//初期スケール
					
					hash.Add("scale",	defaultScale);												//変更スケール
					hash.Add("islocal", true);
					hash.Add("easetype", iTween.EaseType.easeOutBack);
					hash.Add("time", tweenTime);
					
					hash.Add("oncompletetarget", gameObject);
					hash.Add("oncomplete", "OpenTweenComplete");
					
					iTween.ScaleTo(window, hash);
					break;
				case TweenType.Slide_Right:   // 右から左に
					// pos is a copy of the stored default, so shifting it leaves defaultPosition
					// untouched. Only x is tweened back; y and z stay at their defaults.
					pos = defaultPosition;
					pos.x += OutScreenX;
					window.gameObject.transform.localPosition = pos;			//初期座標
					
					hash.Add("x", defaultPosition.x);							//変更座標
					hash.Add("islocal", true);
					hash.Add("easetype", iTween.EaseType.easeOutBack);
					hash.Add("time", tweenTime);
					
					hash.Add("oncompletetarget", gameObject);
					hash.Add("oncomplete", "OpenTweenComplete");
					
					iTween.MoveTo(window, hash);
					break;
				case TweenType.Slide_Left:   // 左から右に
					pos = defaultPosition;
					pos.x -= OutScreenX;
					window.gameObject.transform.localPosition = pos;			//初期座標
					
					hash.Add("x", defaultPosition.x);							//変更座標
					hash.Add("islocal", true);
					hash.Add("easetype", iTween.EaseType.easeOutBack);
					hash.Add("time", tweenTime);
					
					hash.Add("oncompletetarget", gameObject);
					hash.Add("oncomplete", "OpenTweenComplete");
					
					iTween.MoveTo(window, hash);
					break;
				case TweenType.Slide_Up:   // 下から反応
					// Starts 800 above the resting y and moves down to it. Slide_Down mirrors this
					// from below.
					pos = defaultPosition;
					pos.y += OutScreenY;
					window.gameObject.transform.localPosition = pos;			//初期座標
					
					hash.Add("y", defaultPosition.y);							//変更座標
					hash.Add("islocal", true);
					hash.Add("easetype", iTween.EaseType.easeOutBack);
					hash.Add("time", tweenTime);
					
					hash.Add("oncompletetarget", gameObject);
					hash.Add("oncomplete", "OpenTweenComplete");
					
					iTween.MoveTo(window, hash);
					break;
				case TweenType.Slide_Down:   // 上から下に
					pos = defaultPosition;
					pos.y -= OutScreenY;
					window.gameObject.transform.localPosition = pos;			//初期座標
					
					hash.Add("y", defaultPosition.y);							//変更座標
					hash.Add("islocal", true);
					hash.Add("easetype", iTween.EaseType.easeOutBack);
					hash.Add("time", tweenTime);
					
					hash.Add("oncompletetarget", gameObject);
					hash.Add("oncomplete", "OpenTweenComplete");
					
					iTween.MoveTo(window, hash);
					break;
				case TweenType.OpenY:   // 上から下に
					// Squashes y almost to zero and grows it linearly to 1, not to defaultScale.y.
					// x and z are forced to 1.
					window.gameObject.transform.localScale = new Vector3(1.0f, 0.00001f, 1.0f);			//初期スケール
					
					hash.Add("y", 1f);											//変更座標
					hash.Add("time", tweenTime);
					hash.Add("islocal", true);
					hash.Add("easetype", iTween.EaseType.linear);
					
					hash.Add("oncompletetarget", gameObject);
					hash.Add("oncomplete", "OpenTweenComplete");
					
					iTween.ScaleTo(window, hash);
					break;
				default:
					// With no tween, the completion handler runs at once, before the window is
					// activated below.
					OpenTweenComplete();
					break;
				} 
				
				// Activation comes after the tween call, so for animated opens the start pose is
				// already set when the window becomes active.
				if( value == true ) {
					if( !window.activeSelf ) {
						window.SetActive( true );
					}
					
					// Goes through the property, so a null fillter is skipped here.
					fillterFlag = true;
				}
			}
			else {										// クローズ
				// Closes mirror the opens: each resets the window to its resting pose and tweens
				// it away. The window stays active until CloseTweenComplete deactivates it.
				switch( closeTweenType ) {
				case TweenType.Scale:   // 縮小
					window.gameObject.transform.localScale = defaultScale;
						
					hash.Add("scale", new Vector3(0.1f, 0.1f, 0.1f));
					hash.Add("islocal", true);
					hash.Add("easetype", iTween.EaseType.easeInBack);
					hash.Add("time", tweenTime);
					
					hash.Add("oncompletetarget", gameObject);
					hash.Add("oncomplete", "CloseTweenComplete");
					
					iTween.ScaleTo(window, hash);
					break;
				case TweenType.Slide_Right:   // 右から反応
					window.gameObject.transform.localPosition = defaultPosition;
						
					hash.Add("x", defaultPosition.x + OutScreenX);
					hash.Add("islocal", true);
					hash.Add("easetype", iTween.EaseType.easeInBack);
					hash.Add("time", tweenTime);
					
					hash.Add("oncompletetarget", gameObject);
					hash.Add("oncomplete", "CloseTweenComplete");
					
					iTween.MoveTo(window, hash);
					break;
				case TweenType.Slide_Left:   // 左から反応
					window.gameObject.transform.localPosition = defaultPosition;
						
					hash.Add("x", defaultPosition.x - OutScreenX);
					hash.Add("islocal", true);
					hash.Add("easetype", iTween.EaseType.easeInBack);
					hash.Add("time", tweenTime);
					
					hash.Add("oncompletetarget", gameObject);
					hash.Add("oncomplete", "CloseTweenComplete");
					
					iTween.MoveTo(window, hash);
					break;
				case TweenType.Slide_Up:   // 上から反応
					window.gameObject.transform.localPosition = defaultPosition;
						
					hash.Add("y", defaultPosition.y + OutScreenY);
					hash.Add("islocal", true);
					hash.Add("easetype", iTween.EaseType.easeInBack);
					hash.Add("time", tweenTime);
					
					hash.Add("oncompletetarget", gameObject);
					hash.Add("oncomplete", "CloseTweenComplete");
					
					iTween.MoveTo(window, hash);
					break;
				case TweenType.Slide_Down:   // 上から下に
					window.gameObject.transform.localPosition = defaultPosition;
						
					hash.Add("y", defaultPosition.y - OutScreenY);
					hash.Add("islocal", true);
					hash.Add("easetype", iTween.EaseType.easeInBack);
					hash.Add("time", tweenTime);
					
					hash.Add("oncompletetarget", gameObject);
					hash.Add("oncomplete", "CloseTweenComplete");

					iTween.MoveTo(window, hash);
					break;
				case TweenType.OpenY:   // 上から下に
					// Unlike the other close tweens, this one does not reset the pose first, so it
					// shrinks from the current y scale.
					hash.Add("y",	0.00001f);									//変更座標
					hash.Add("time", tweenTime);
					hash.Add("islocal", true);
					hash.Add("easetype", iTween.EaseType.linear);
					
					hash.Add("oncompletetarget", gameObject);
					hash.Add("oncomplete", "CloseTweenComplete");
					
					iTween.ScaleTo(window, hash);
					break;
				default:
					// With no tween, the window closes immediately.
					CloseTweenComplete();
					break;
				}
				
			}
		}
	}
	
// コールバック
	void Start() {
	}

	/// <summary>
	/// Receives iTween's oncomplete message. It is also called directly when the open type has no
	/// tween.
	/// </summary>
	void OpenTweenComplete() {
        if (endMyFillter != null)
        {
			endMyFillter.SetActive( false );
		}

		//指定のデリゲートを呼び出す
		for( int i = 0; i < openFinishMethodList.Count; i++ ) {
			if( openFinishMethodList[i] == null ) {
				continue;
			}
			
			openFinishMethodList[i].Call();
		}

		//演出前に非表示にしたいオブジェクトを表示にする
		for(int i = 0;i < tweenInvisibleObjects.Count; i++) {
			if( tweenInvisibleObjects[i] == null ) {
				continue;
			}
			
			tweenInvisibleObjects[i].gameObject.SetActive( true );
		}
		
		// Arms the countdown that UpdateAutoClose runs. An autoCloseTime of 0 leaves it unarmed.
		autoCloseTimer = autoCloseTime;
	}

	void CloseTweenComplete() {
		// The window is deactivated last, so the finish methods run while it is still active.
		fillterFlag = false;
		//演出しながら閉じるのを防ぐ
        if(endMyFillter != null)
        {
			endMyFillter.SetActive( false );
		}
	
		//指定のデリゲートを呼び出す
		for( int i = 0; i < closeFinishMethodList.Count; i++ ) {
			if( closeFinishMethodList[i] == null ) {
				continue;
			}
			
			closeFinishMethodList[i].Call();
		}

		//演出前に非表示にしたいオブジェクトを非表示に戻す
		for(int i = 0;i < tweenInvisibleObjects.Count; i++) {
			if( tweenInvisibleObjects[i] == null ) {
				continue;
			}
			
			tweenInvisibleObjects[i].gameObject.SetActive(false);
		}
		
		window.SetActive(false);
	}
	
	void Update() {
		UpdateAutoClose();
		
		if( titleLabel != null && !string.IsNullOrEmpty( titleJp ) && !string.IsNullOrEmpty( titleEn ) ) {
		}
	}
	
	public void Open(){
		openFlag = true;
	}
	
	public void Close(){
		openFlag = false;
	}
	
	/// <summary>
	/// Counts down by frame time and closes once the timer drops below zero. The timer is clamped
	/// to 0 so the close fires once, until the next open re-arms it.
	/// </summary>
	private void UpdateAutoClose() {
		if( autoCloseTimer > 0 ) {
			autoCloseTimer -= Time.deltaTime;
			
			if( autoCloseTimer < 0 ) {
				autoCloseTimer = 0;
				Close();
			}
		}
	}
}
