using UnityEngine;

/// <summary>
/// List entry showing a title label next to a trophy sprite.
/// </summary>
public class TrophyIndex : MonoBehaviour
{
	public UILabel titleText;
	public UISprite trophy;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
