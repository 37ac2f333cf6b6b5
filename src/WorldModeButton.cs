using UnityEngine;

/// <summary>
/// A button that enters its world mode on click; the TouchMessage beside it loads the stage select.
/// </summary>
public class WorldModeButton : MonoBehaviour {
	public WorldManager.Mode mode;

	void OnClick(){
		WorldManager.worldMode = mode;
	}
}
