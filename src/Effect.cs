using UnityEngine;

/// <summary>
/// Shows a value on its label and replays the label's tweens.
/// </summary>
public class Effect : MonoBehaviour {
	public UILabel label;

	public void TweenEffect(int value){
		label.text = value.ToString();
		if(!label.gameObject.activeSelf) label.gameObject.SetActive(true);
		foreach(UITweener tween in label.GetComponents<UITweener>()){
			tween.Reset();
			tween.Play(true);
		}
	}
}
