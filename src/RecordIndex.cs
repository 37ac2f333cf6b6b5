using UnityEngine;

/// <summary>
/// List entry showing a record's title in one label and its value in another.
/// </summary>
public class RecordIndex : MonoBehaviour
{
	public UILabel titleText;
	public UILabel valueText;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
