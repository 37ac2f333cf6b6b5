using System;
using UnityEngine;

/// <summary>
/// UIRoot のアスペクトによる拡大をやめた親クラス
/// </summary>
[ExecuteInEditMode]
public class NGUIUtilScalableUIRoot : MonoBehaviour
{
    /// <summary>
    /// Picked up and used from the UIRoot Component
    /// </summary>
    private UIRoot uiRoot_;

    /// <summary> 基準横幅 </summary>
    public int manualWidth = 480;

    /// <summary> 基準縦幅 </summary>
    public int manualHeight = 800;

    /// <summary>
    /// 初期化処理
    /// コンポーネントを取得しているだけ
    /// </summary>
    void Awake()
    {
        // Without a UIRoot on this object, Update returns each frame and changes nothing.
        uiRoot_ = GetComponent<UIRoot>();
    }

    /// <summary>
    /// 毎フレーム処理
    /// 正確には拡張フック処理
    /// </summary>
    void Update()
    {
        if (!uiRoot_
            || manualWidth <= 0 || manualHeight <= 0)
            return;

        float correctedHeight = manualHeight;
        // 現在の画面の横縦比 / 基準の横縦比
        float ratio = (float)(Screen.height * manualWidth) / (Screen.width * manualHeight);

        // 1以上(縦に長くする)の場合は手動で縦幅を調整する
        if (ratio > 1f)
            correctedHeight *= ratio;

        // UIRootのアスペクト制御を切る
        if (uiRoot_.automatic)
            uiRoot_.automatic = false;

        // UIRootの高さを設定する
        if (uiRoot_.manualHeight != correctedHeight)
            uiRoot_.manualHeight = (int)Math.Round(correctedHeight, 0, MidpointRounding.AwayFromZero);

        // Widen UIRoot's clamp so it cannot override the corrected height.
        if (uiRoot_.minimumHeight > 1)
            uiRoot_.minimumHeight = 1;
        if (uiRoot_.maximumHeight < int.MaxValue)
            uiRoot_.maximumHeight = int.MaxValue;
    }
}
