/*
 * Each frame moves the shown number halfway toward currentValue and snaps once within one below
 * it, so decreases snap at once.
 */
using UnityEngine;

public class Score : MonoBehaviour {
	public UILabel numberLabel;
	public int currentValue = 0;
	float workValue;
	
	void Start () {
		
	}
	
	void Update () {
		workValue += (currentValue - workValue) * 0.5f;
		if (currentValue-1<=workValue) workValue = currentValue;
		
		numberLabel.text = ((int)workValue).ToString();
	}
}
