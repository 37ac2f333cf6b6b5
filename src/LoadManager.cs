/*
 * Drives screen fades with a per-frame state machine. StartFadeIn or StartFadeOut picks a setup
 * mode, which enables the background and builds a Fade. Update then polls that Fade each frame
 * until its duration has passed, and the SceneManager is then told that the fade finished.
 */
using UnityEngine;

public class LoadManager : MonoBehaviour {
	public enum Mode
	{
		None,
		FadeInSet,
		FadeIn,
		FinishFadeIn,
		FadeOutSet,
		FadeOut,
		FinishFadeOut,
	}
	public const float FADE_TIME = 0.5f;
	public UISprite background;			// Background of fading
	public SceneManager scene;
	public Mode mode = Mode.FadeIn;
	public Fade fade;
	void Update () {
		switch(mode)
		{
		case Mode.None:
			None();
			break;
		case Mode.FadeInSet:
			FadeInSet();
			break;
		case Mode.FadeIn:
			FadeIn();
			break;
		case Mode.FinishFadeIn:
			FinishFadeIn();
			break;
		case Mode.FadeOutSet:
			FadeOutSet();
			break;
		case Mode.FadeOut:
			FadeOut();
			break;
		case Mode.FinishFadeOut:
			FinishFadeOut();
			break;
		}
	}
	void None(){
		
	}
	void FadeInSet(){
		background.enabled = true;
		// Goes from opaque black to transparent, revealing the scene.
		fade = new Fade(background,FADE_TIME,new Color(0,0,0,1),new Color(0,0,0,0));
		mode = Mode.FadeIn;
	}
	void FadeIn(){
		// The null check keeps the starting FadeIn mode idle until a Fade exists.
		if(fade != null && fade.Update())
		{
			mode = Mode.FinishFadeIn;
		}
	}
	void FinishFadeIn(){
		background.enabled = false;
		scene.FinishFadeIn ();
		mode = Mode.None;
	}
	void FadeOutSet(){
		background.enabled = true;
		fade = new Fade(background,FADE_TIME,new Color(0,0,0,0),new Color(0,0,0,1));
		mode = Mode.FadeOut;
	}
	void FadeOut(){
		if(fade != null && fade.Update())
		{
			mode = Mode.FinishFadeOut;
		}
	}
	void FinishFadeOut(){
		scene.FinishFadeOut ();
	}
	public void StartFadeOut()
	{
		mode = Mode.FadeOutSet;
	}
	public void StartFadeIn()
	{
		mode = Mode.FadeInSet;
	}
	public class Fade
	{
		public UISprite sprite;
		public float time;
		public Color startColor;
		public Color endColor;
		public float startTime;
		public float progressTime;
		public Fade(UISprite sprite,float time,Color startColor,Color endColor)
		{
			this.sprite = sprite;
			this.time = time;
			this.startColor = startColor;
			this.endColor = endColor;
			this.sprite.color = this.startColor;
			// Real time ignores Time.timeScale, so fades still run while the game is paused.
			this.progressTime = Time.realtimeSinceStartup;
		}
		public bool Update()
		{
			// Color.Lerp clamps its factor. With 0.5 s, at 0.25 s the alpha is half, and later
			// frames hold the end colour.
			sprite.color = Color.Lerp(startColor,endColor,(Time.realtimeSinceStartup - progressTime)/time);
			if(this.time <= Time.realtimeSinceStartup - this.progressTime)
			{
				return true;
			}
			return false;
		}
	}
}
