/*
 * Drives one row of a gift list. Clicking it asks the server to claim the present with this row's
 * id; on success the reward is applied to the save data and the row is greyed out. requestFlag
 * blocks further clicks while a request is pending. The success callback clears it only after the
 * reward is applied and the button destroyed.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

public class GiftIndex : MonoBehaviour
{
    public UILabel textLabel;
    public UILabel insertTimeLabel;
    public UILabel getTimeLabel;
	public UILabel getCountLabel;
    public UISprite icon;
	public UISprite background;
	public TouchMessage getButton;

    public int id;
    public int presentType;
    public int elementId;
    public int elementVolume;
    public int isPending;


    private JsonOperation jsonOperation;
    private bool requestFlag;

	// Use this for initialization
	void Start () 
	{
		// Localizes the get button's label when both the button and a child label exist.
		UILabel label = null;
		if(getButton != null)
		{
			label = getButton.GetComponentInChildren<UILabel>();
		}
		if(label != null)
		{
			label.text = Global.country == "JP" ? "受け取る" : "Get";
		}
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    private void OnClick()
    {
        GetGift();
    }

    private void GetGift()
    {
        if (requestFlag)
        {
            return;
        }
        requestFlag = true;

        // Only a success callback is given. It applies the reward, then hides the row, then clears
        // requestFlag.
        jsonOperation = JsonManager.Create("https://game-api.example/jewels9web/rest/user/requestPresentItem", 
            () => { 
                GetItem();
                Hide();
				requestFlag = false;
            }, "device_id", Global.deviceId, "present_id", id.ToString());
        jsonOperation.Start();
    }

    private void GetItem()
    {
		// presentType is read as a BuyDiamondWindow.Category. A value that matches no case only
		// triggers the final Save.
		switch((BuyDiamondWindow.Category)presentType)
		{
		case BuyDiamondWindow.Category.ContinueTicket:
		{
			SaveData.instance.data.continuePoint += elementVolume;
			break;
		}
		case BuyDiamondWindow.Category.LifeUp:
		{
			SaveData.instance.data.chancePoint += elementVolume;
			break;
		}
		case BuyDiamondWindow.Category.Hammer:
		{
			SaveData.instance.data.hammerPoint += elementVolume;
			break;
		}
		case BuyDiamondWindow.Category.Rainbow:
		{
			SaveData.instance.data.rainbowPoint += elementVolume;
			break;
		}
		case BuyDiamondWindow.Category.LifeLimitPlus:
		{
			// Raises the limit and fills the new points at once.
			SaveData.instance.data.addChance += elementVolume;
			SaveData.instance.data.chancePoint += elementVolume;
			break;
		}
		case BuyDiamondWindow.Category.Diamond:
		{
			SaveData.instance.data.diamondPoint += elementVolume;
			break;
		}
		case BuyDiamondWindow.Category.StageUnlock:
		{
			// Raises the star entry of each of the first elementVolume stages to at least
			// elementId, appending entries where the list is shorter. Each stage is saved, then
			// the current scene is reloaded. With elementVolume 3, elementId 1 and stars [3], the
			// result is [3, 1, 1].
			WorldManager.worldMode = WorldManager.Mode.Normal;
			for(int i = 0; i < elementVolume; i++)
			{
				if(SaveData.instance.data.stageStars.Count < i + 1)
				{
					SaveData.instance.data.stageStars.Add(elementId);
				}
				else if(SaveData.instance.data.stageStars[i] < elementId)
				{
					SaveData.instance.data.stageStars[i] = elementId;
				}
				SaveData.instance.StageSave((int)WorldManager.Mode.Normal, i+1, SaveData.instance.data.stageStars[i]);
			}
			SceneManager2.instance.Load(Application.loadedLevelName);
			break;
		}
		case BuyDiamondWindow.Category.DifficultStageUnlock:
		{
			// Same as the normal unlock, applied to the difficult star list.
			WorldManager.worldMode = WorldManager.Mode.Difficult;
			for(int i = 0; i < elementVolume; i++)
			{
				if(SaveData.instance.stageStarsData.difficult.Count < i + 1)
				{
					SaveData.instance.stageStarsData.difficult.Add(elementId);
				}
				else if(SaveData.instance.stageStarsData.difficult[i] < elementId)
				{
					SaveData.instance.stageStarsData.difficult[i] = elementId;
				}
				SaveData.instance.StageSave((int)WorldManager.Mode.Difficult, i+1, SaveData.instance.stageStarsData.difficult[i]);
			}
			SceneManager2.instance.Load(Application.loadedLevelName);
			break;
		}
		}
		SaveData.instance.Save();
    }

    public void Hide()
    {
		// Greys the row and destroys the get button, so this row offers no further claim.
		icon.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		background.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		Destroy(getButton.gameObject);
    }
}
