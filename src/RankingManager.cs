/// <summary>
/// Holds one static flag and an empty serializable nested Rank type.
/// </summary>
public class RankingManager {
	// ステージ選択からランキングを開いたか
	public static bool stageSelectToRankingFlag;

	public class RankList {
		[System.Serializable]
		public class Rank {
		}
	}
}
