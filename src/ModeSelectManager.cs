/*
 * Sets up the mode-select screen on start by showing the default buttons, hiding the login buttons
 * and message window, and activating the login bonus window. Each frame it counts down a delay,
 * then sets the message window's open flag.
 */
using UnityEngine;

public class ModeSelectManager : MonoBehaviour {

	public TouchMessage stageButton;
	public LoginBonus loginBonusWindow;

	/// <summary>
	/// Seconds left before Update sets window.openFlag; nothing in this class refills it.
	/// </summary>
	private float openTimer = 0.2f;

	public GameObject defaultButtons;
	public GameObject loginButtons;

	public MessageWindow window;

	// Use this for initialization
	void Start () {
		InitStageButton ();
		InitLoginBonus ();
		window.gameObject.SetActive( false );
	}
	
	// Update is called once per frame
	void Update () {
		if (!window.openFlag) {
						openTimer -= Time.deltaTime;
						if (openTimer <= 0) {
								window.openFlag = true;
						}
				}
	}

	void InitStageButton(){
		defaultButtons.SetActive( true );
		loginButtons.SetActive (false);
	}

	void InitLoginBonus(){
		if (!loginBonusWindow.gameObject.activeSelf) {
			loginBonusWindow.gameObject.SetActive( true );
		}
	}

	private void SetRankingToTitle(){
		RankingManager.stageSelectToRankingFlag = false;
	}


}
