/*
 * Wraps a SimpleSQL manager held in dbManager with parameterized queries over four tables, and
 * keeps only the first ORMAccess object alive across scene loads. The getters return the first
 * matching row or the full list. When nothing matches, they return a new empty object or list,
 * never null. The stage, int and string setters are upserts: a SELECT on the key decides between
 * an UPDATE and an INSERT. Each INSERT lists its values by position, so their order must match the
 * table's column order. The Tbl_ classes at the end are the row types these queries fill.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ORMAccess : MonoBehaviour {
	/// <summary>
	/// This static flag is shared by every copy. The first Awake keeps its object across scenes,
	/// and later copies destroy their own GameObject.
	/// </summary>
	static bool objCreated = false;
	
	public SimpleSQL.SimpleSQLManager dbManager;
	
	void Awake() {
		if (!objCreated) {
			DontDestroyOnLoad(gameObject);
			objCreated = true;
		} else {
			Destroy (gameObject);
		}
	}
	
	#region Stage
	
	public Tbl_Stage GetStage(int gamemode, int stageid)
	{
		string query = " SELECT * FROM Tbl_Stage where Game_Mode = ? and Stage_id = ?";
		
		List<Tbl_Stage> list = dbManager.Query<Tbl_Stage>(query, gamemode, stageid);
		
		if(list.Count >=1) {
			return list[0];
		}
		
		// A missing stage comes back with Game_Mode, Stage_Id and Stage_Data all 0, so a caller
		// can't tell it apart from a stored row of zeros.
		return new Tbl_Stage();
	}
	
	public List<Tbl_Stage> GetStageList(int gamemode)
	{
		string query = " SELECT * FROM Tbl_Stage where Game_Mode = ?";
		
		List<Tbl_Stage> list = dbManager.Query<Tbl_Stage>(query, gamemode);
		
		if(list.Count >=1) {
			return list;
		}
		
		return new List<Tbl_Stage>();
	}
	
	/// <summary>
	/// For example, UpdateStage(1, 3, 2) with no row for mode 1 stage 3 inserts (1, 3, 2). A second
	/// call with status 5 then finds the row and sets Stage_Data to 5.
	/// </summary>
	public void UpdateStage(int gamemode, int stage, int stagestatus)
	{
		string query = " SELECT * FROM Tbl_Stage where Game_Mode = ? and Stage_Id = ? ";
		
		List<Tbl_Stage> list = dbManager.Query<Tbl_Stage>(query, gamemode, stage);
		
		if( list.Count > 0 )
		{
			// Parameters go in placeholder order: the new value first, then the two keys.
			query = " Update Tbl_Stage set Stage_Data = ?  Where   Game_Mode = ? and Stage_Id = ?";
			dbManager.Execute(query, stagestatus, gamemode, stage);					
		}
		else
		{
			// The values are positional: gamemode, stage, stagestatus for the columns Game_Mode,
			// Stage_Id, Stage_Data.
			query = " INSERT INTO Tbl_Stage VALUES(?, ?, ?);";
			dbManager.Execute(query, gamemode, stage, stagestatus);
		}
	}
	
	#endregion
	
	#region Data Int
	
	public List<Tbl_Data_Int> GetDataInt()
	{
		string query = " SELECT * FROM Tbl_Data_Int ";
		
		List<Tbl_Data_Int> list = dbManager.Query<Tbl_Data_Int>(query);
		
		if(list.Count >=1) {
			return list;
		}
		
		return new List<Tbl_Data_Int>();
	}	
	
	public Tbl_Data_Int GetDataInt(int id)
	{
		string query = " SELECT * FROM Tbl_Data_Int Where ID = ?";
		
		List<Tbl_Data_Int> list = dbManager.Query<Tbl_Data_Int>(query, id);
		
		if(list.Count >=1) {
			return list[0];
		}
		
		return new Tbl_Data_Int();
	}	
	
	public void UpdateDataInt(int id, int data)
	{
		string query = " SELECT * FROM Tbl_Data_Int where Id = ? ";
		
		List<Tbl_Data_Int> list = dbManager.Query<Tbl_Data_Int>(query, id);
		
		if( list.Count > 0 )
		{
			query = " Update Tbl_Data_Int set Data = ?  Where Id = ?";
			dbManager.Execute(query, data, id);					
		}
		else
		{
			query = " INSERT INTO Tbl_Data_Int VALUES(?, ?);";
			dbManager.Execute(query, id, data);
		}
	}
	
	#endregion
	
	#region Data str
	
	public List<Tbl_Data_Str> GetDataStr()
	{
		string query = " SELECT * FROM Tbl_Data_Str ";
		
		List<Tbl_Data_Str> list = dbManager.Query<Tbl_Data_Str>(query);
		
		if(list.Count >=1) {
			return list;
		}
		
		return new List<Tbl_Data_Str>();
	}	
	
	public Tbl_Data_Str GetDataStr(int id)
	{
		string query = " SELECT * FROM Tbl_Data_Str Where ID = ?";
		
		List<Tbl_Data_Str> list = dbManager.Query<Tbl_Data_Str>(query, id);
		
		if(list.Count >=1) {
			return list[0];
		}
		
		return new Tbl_Data_Str();
	}	
	
	public void UpdateDataStr(int id, string data)
	{
		string query = " SELECT * FROM Tbl_Data_Str where Id = ? ";
		
		List<Tbl_Data_Str> list = dbManager.Query<Tbl_Data_Str>(query, id);
		
		if( list.Count > 0 )
		{
			query = " Update Tbl_Data_Str set Data = ?  Where Id = ?";
			dbManager.Execute(query, data, id);					
		}
		else
		{
			query = " INSERT INTO Tbl_Data_Str VALUES(?, ?);";
			dbManager.Execute(query, id, data);
		}
	}
	
	#endregion
	
	#region Data Score
	
	public List<Tbl_Score> GetDataScore()
	{
		// The highest score comes first, so index 0 is the top entry.
		string query = " SELECT * FROM Tbl_Score order by Score desc ";
		
		List<Tbl_Score> list = dbManager.Query<Tbl_Score>(query);
		
		if(list.Count >=1) {
			return list;
		}
		
		return new List<Tbl_Score>();
	}	
	
	public void UpdateDataScore(int score)
	{
		// Scores are never updated: each call appends a row. The name and country are read from
		// SaveData and Global at call time, and the time is stored as yyyy-MM-dd HH:mm:ss text.
		string query = " INSERT INTO Tbl_Score VALUES(?, ?, ?, ?);";
		dbManager.Execute(query, score, SaveData.instance.data.userName, Global.country, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
	}
	
	#endregion
	
}

/// <summary>
/// Holds one integer per Id, which UpdateDataInt inserts or overwrites.
/// </summary>
public class Tbl_Data_Int
{
	[SimpleSQL.PrimaryKeyAttribute]
	public int Id { get; set; }

	public int Data { get; set; }
}

public class Tbl_Data_Str
{
	[SimpleSQL.PrimaryKeyAttribute]
	public int Id { get; set; }

	public string Data { get; set; }
}

public class Tbl_Score
{
	public int Score { get; set; }

	public string Name { get; set; }

	public string CountryCode { get; set; }
	
	public string InsertTime { get; set; }
}

/// <summary>
/// The queries here find a row by Game_Mode and Stage_Id together, even though only Game_Mode
/// carries the key attribute.
/// </summary>
public class Tbl_Stage 
{
	[SimpleSQL.PrimaryKeyAttribute]
	public int Game_Mode { get; set; }

	public int Stage_Id { get; set; }

	public int Stage_Data { get; set; }
}
