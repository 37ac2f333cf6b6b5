/*
 * Once BlockManager finishes its first build, writes the stage's goals into a message window a
 * single time, one line per goal type present. It also sets the boss label and opens the window
 * for most normal-mode stages, then closes the window by clearing openFlag after closeTime
 * seconds.
 */
using UnityEngine;

public class MissionWindow : MonoBehaviour {
    public MessageWindow window;
    public BlockManager blockManager;
    public StageModeManager stageModeManager;
    public UILabel bossLabel;

    private const float closeTime = 4.0f;
    /// <summary>
    /// Guards the one-time goal setup, which waits until blockManager.firstCreate turns false.
    /// </summary>
    private bool initFinish = false;
    private float timer = 0;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
        if (!blockManager.firstCreate && !initFinish)
        {
            initFinish = true;
            timer = 0;
            if (blockManager.plateTotal > 0)
            {
                window.text += Global.country == "JP" ? "★パネルを壊しましょう" : "★Let's break the panel";
            }
            if (blockManager.clearBlockExist > 0)
            {
                // Later goals add a newline only when text already exists, so a single goal gets
                // no leading or trailing break.
                if (!string.IsNullOrEmpty(window.text))
                {
                    window.text += "\n";
                }
                window.text += Global.country == "JP" ? "★アイテムを落としましょう" : "★Let's drop the item";
            }
            if (blockManager.enemyTotal > 0)
            {
                if (!string.IsNullOrEmpty(window.text))
                {
                    window.text += "\n";
                }
                window.text += Global.country == "JP" ? "★敵を倒しましょう" : "★Let's defeat the enemy";
            }
            // Sums the remaining counts per color; for example, totals 0, 3, 0 give 3, so the
            // color goal is shown.
            int total = 0;
            for (int i = 0; i < stageModeManager.colorRestTotals.Count; i++)
            {
                total += stageModeManager.colorRestTotals[i];
            }
            if (total > 0)
            {
                if (!string.IsNullOrEmpty(window.text))
                {
                    window.text += "\n";
                }
                window.text += Global.country == "JP" ? "★指定の色を消しましょう" : "★Let's turn off the color specified";
            }
            if (blockManager.bossFlag)
            {
                bossLabel.text = Global.country == "JP" ? "!ボス出現!" : "!Boss appearance!";
            }
            else
            {
                bossLabel.text = string.Empty;
            }
            // Stages 1, 2, 7 and 10 in Normal mode, and every other mode, never open the window,
            // though its text is still set.
            if (WorldManager.worldMode == WorldManager.Mode.Normal && WorldManager.GetStageNumber() != 1 && WorldManager.GetStageNumber() != 2 && 
                WorldManager.GetStageNumber() != 7 && WorldManager.GetStageNumber() != 10)
            {
                if (!string.IsNullOrEmpty(window.text))
                {
                    window.Open();
                }
            }
        }
        // The timer counts from when the goals are built and the window opens.
        timer += Time.deltaTime;
        if (window.openFlag && timer >= closeTime)
        {
            window.openFlag = false;
        }
	}
}
