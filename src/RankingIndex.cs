using UnityEngine;

/// <summary>
/// Holds the labels and flag sprite of one ranking row; nothing here sets them, so whatever fills
/// the row must assign each one.
/// </summary>
public class RankingIndex : MonoBehaviour
{
    /// <summary>
    /// プレイヤー名
    /// </summary>
    public UILabel playerName;

    /// <summary>
    /// ランキング
    /// </summary>
    public UILabel rank;

    /// <summary>
    /// 登録日
    /// </summary>
    public UILabel date;

    /// <summary>
    /// ポイント
    /// </summary>
    public UILabel point;

    /// <summary>
    /// 国コード
    /// </summary>
    public UILabel country;

    /// <summary>
    /// 国アイコン
    /// </summary>
    public UISprite countrySprite;
    
	// Use this for initialization
	void Start ()
    {
	}
	
    // Update is called once per frame
    void Update()
    {
	}
}
