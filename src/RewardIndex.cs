using UnityEngine;

/// <summary>
/// Display data for one reward entry.
/// </summary>
public class RewardIndex : MonoBehaviour {

	public UILabel getCountLabel;
	public UILabel getRankLabel;
	public UILabel itemNameLabel;
	public UISprite icon;

	/// <summary>
	/// Item data kept alongside the labels and icon.
	/// </summary>
	public int id;
	public int presentType;
	public int elementVolume;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
