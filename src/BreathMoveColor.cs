/*
 * Makes a sprite pulse between its starting color and aimColor on a cosine wave. Start binds
 * whichever target is set, checking the tk2dSprite first, and records that target's color. Each
 * Update then advances a phase by speed full cycles per second and writes the blended color
 * through the bound setter.
 */
using UnityEngine;

/// <summary>
/// 呼吸するように点滅する
/// </summary>
public class BreathMoveColor : MonoBehaviour {
	/// <summary>
    /// 差分の色
    /// </summary>
	public Color	aimColor;
	/// <summary>
    /// tk2dSpriteの場合は指定する
    /// </summary>
	public tk2dSprite			tk2dSpriteTarget;
	/// <summary>
    /// UISpriteの場合は指定する
    /// </summary>
	public UISprite				uiSpriteTarget;
	/// <summary>
    /// 更新関数郡
    /// </summary>
	private System.Action<Color>		updateSprite;
	
	/// <summary>
	/// Phase in radians. It grows by 2π·speed per second, so a speed of 0.5 gives one full pulse
	/// every two seconds.
	/// </summary>
	private float				animationCurve;
	
	private Color			defaultColor;
	
	/// <summary>
    /// 呼吸の速さ
    /// </summary>
	public float				speed;			// 呼吸する速さ

	void Start () {
		InitColor( );
	}
	
	void Update () {
		UpdateColor( );
	}
	
	/// <summary>
    /// 色で点滅させる
    /// </summary>
	void InitColor( ) {
		if( tk2dSpriteTarget != null ) {
			updateSprite += UpdateTk2dSprite;

			defaultColor = tk2dSpriteTarget.color;
		}
		else if( uiSpriteTarget != null ) {
			updateSprite += UpdateUISprite;

			defaultColor = uiSpriteTarget.color;
		}
	}
	
	/// <summary>
    /// 呼吸しおこる
    /// </summary>
	void UpdateColor( ) {
		animationCurve += Time.deltaTime * Mathf.PI * 2.0f * speed;
		// Subtracting 100π, exactly 50 whole cycles, keeps the float small without any jump in the
		// wave.
		if( animationCurve > 100.0f * Mathf.PI ) {
			animationCurve -= 100.0f * Mathf.PI;
		}
		var wave_value = Mathf.Cos( animationCurve );		// １～－１の範囲で変化するようになる

		// The two weights always sum to 1. At phase 0 the color is all defaultColor, and at phase
		// π it is all aimColor.
		var aimWaveValue = 0.5f + wave_value * 0.5f;
		var inverseWaveValue = 0.5f - wave_value * 0.5f;

		var color = ( defaultColor * aimWaveValue ) + ( aimColor * inverseWaveValue );

		updateSprite( color );
	}
	
	private void UpdateTk2dSprite( Color color ) {
		tk2dSpriteTarget.color	= color ;
		
	}
	
	private void UpdateUISprite( Color color ) {
		uiSpriteTarget.color	= color ;
		
	}

}
