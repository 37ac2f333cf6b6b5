using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stage progress shared by every scene: the current mode, stage and world, the stage data and
/// the stars of each mode.
/// </summary>
public static class WorldManager {
	/// <summary>
	/// Values are the Game_Mode column of Tbl_Stage, in the order of SaveData.StageStarsData.
	/// </summary>
	public enum Mode{
		Normal = 0,
		Difficult,
		Event1,
		Event2,
		Event3,
		Event4,
		Event5,
		SaturdaySunday,
		Monday,
		Tuesday,
		Wednesday,
		Thursday,
		Friday,
	};

	public static Mode worldMode = Mode.Normal;

	// -1 means no stage
	static int stageNumber = -1;
	static int worldNumber = 1;
	static string[] stageData;

	public static int GetStageNumber(){ return stageNumber; }
	public static void SetStageNumber(int number){ stageNumber = number; }
	public static int GetWorldNumber(){ return worldNumber; }
	public static void SetWorldNumber(int number){ worldNumber = number; }

	/// <summary>
	/// The stage id sent to the server: the mode in the thousands, so modes never collide.
	/// </summary>
	public static int GetStageNumberAsServer(){
		return (int)worldMode * 1000 + stageNumber;
	}

	/// <summary>
	/// Every stage's entries, 13 a stage, read once from Resources/StageData. A stage is a line of
	/// the first 12 entries separated by commas, then its layout as 9 lines of 9 characters; spaces
	/// are cells too, so a short line is filled out with spaces.
	/// </summary>
	public static string[] GetStageData(){
		if(stageData == null){
			string[] lines = ((TextAsset)Resources.Load("StageData")).text.Replace("\r", "").Split('\n');
			List<string> data = new List<string>();
			for(int i = 0; i + 9 < lines.Length; i += 10){
				data.AddRange(lines[i].Split(','));
				string layout = string.Empty;
				for(int y = 1; y <= 9; y++){
					layout += lines[i + y].PadRight(9);
				}
				data.Add(layout);
			}
			stageData = data.ToArray();
		}
		return stageData;
	}

	public static string GetStageData(int stageIndex, StageData.DataOffset offset){
		return GetStageData()[stageIndex * (int)StageData.DataOffset.Total + (int)offset];
	}

	public static int GetStageTotal(){
		return GetStageData().Length / (int)StageData.DataOffset.Total;
	}

	/// <summary>
	/// The live list of the current mode: index i holds the stars of stage i+1.
	/// </summary>
	public static List<int> GetStageStars(){
		return GetStageStars(worldMode);
	}

	static List<int> GetStageStars(Mode mode){
		SaveData.StageStarsData starsData = SaveData.instance.stageStarsData;
		switch(mode){
		case Mode.Difficult:		return starsData.difficult;
		case Mode.Event1:			return starsData.eventStage1;
		case Mode.Event2:			return starsData.eventStage2;
		case Mode.Event3:			return starsData.eventStage3;
		case Mode.Event4:			return starsData.eventStage4;
		case Mode.Event5:			return starsData.eventStage5;
		case Mode.SaturdaySunday:	return starsData.saturday_sunday;
		case Mode.Monday:			return starsData.monday;
		case Mode.Tuesday:			return starsData.tuesday;
		case Mode.Wednesday:		return starsData.wednesday;
		case Mode.Thursday:			return starsData.thursday;
		case Mode.Friday:			return starsData.friday;
		default:					return SaveData.instance.data.stageStars;
		}
	}

	public static int GetStageStarsCount(){
		return GetStageStars().Count;
	}

	/// <summary>
	/// Replaces the current mode's stars with the list and stores the cleared stage's row.
	/// </summary>
	public static void SaveStarData(List<int> stars, int stageNumber, int starTotal){
		List<int> current = GetStageStars();
		if(current != stars){
			current.Clear();
			current.AddRange(stars);
		}
		SaveData.instance.StageSave((int)worldMode, stageNumber, starTotal);
		SaveData.instance.Save();
	}

	/// <summary>
	/// Rebuilds every mode's stars from the Tbl_Stage rows.
	/// </summary>
	public static void LoadStageData(){
		foreach(Mode mode in System.Enum.GetValues(typeof(Mode))){
			List<int> stars = GetStageStars(mode);
			stars.Clear();
			foreach(Tbl_Stage stage in SaveData.instance.oRMAccess.GetStageList((int)mode)){
				while(stars.Count < stage.Stage_Id){
					stars.Add(0);
				}
				stars[stage.Stage_Id - 1] = stage.Stage_Data;
			}
		}
	}
}
