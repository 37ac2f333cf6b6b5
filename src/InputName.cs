using UnityEngine;

/// <summary>
/// 名前入力
/// </summary>
public class InputName : MonoBehaviour
{
    /// <summary>
    /// テキストメッシュ
    /// </summary>
    public UILabel textMesh;

    /// <summary>
    /// UILabel
    /// </summary>
    public UILabel uiLabel;

    void Start()
    {
    }
	
    // Update is called once per frame
    void Update()
    {
        UpdateInput ();
    }

    /// <summary>
    /// Copies the text every frame, so the display label always mirrors the typed name; both labels
    /// must be assigned.
    /// </summary>
    void UpdateInput()
    {
        textMesh.text = uiLabel.text;
    }
}
