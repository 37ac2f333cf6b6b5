using UnityEngine;

public class StageSelectManager : MonoBehaviour {
	/// <summary>
	/// Set after a first clear, for stage select to show the move to the newly opened stage.
	/// </summary>
	public static bool nextStageMotionFlag;

	public static void SetNextStageMotion(){
		nextStageMotionFlag = true;
	}
}
