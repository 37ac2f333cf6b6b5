using UnityEngine;
using Cross;
using Cross.Android;

/// <summary>
/// テスト
/// </summary>
public class Test
{
    /// <summary>
    /// テスト用デバイスＩＤ
    /// </summary>
    public const string DEVICE_ID = "123456789";

    /// <summary>
    /// テスト用国別ＩＤ
    /// </summary>
    public const string COUNTRY = "JP";

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public Test()
    {
    }
}
