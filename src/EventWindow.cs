/*
 * Builds a scrollable list of stage buttons: one per weekday, a shared Saturday-Sunday button and
 * a timed event button. They are laid out top to bottom in the order they are activated. On start,
 * InitEventButton shows the weekday buttons that the GetAdFlag(21) entry enables, then calls
 * CheckEvent, which fetches the current event and then the server time to decide whether the event
 * button is listed. OpenEventWindow fetches the server time again, and InitEventButtonDate unlocks
 * only today's button with an hours-left countdown, locking and removing the others.
 * serverDateTime, the four event time strings and eventOpenFlag are shared by these two
 * asynchronous chains, so the event countdown appears only if the event chain has already set
 * eventOpenFlag.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using ObveZa.MonoBehaviour.WWW.Json;

public class EventWindow : MonoBehaviour
{
    /// <summary>
    /// Vertical spacing between stacked buttons, in the panel's local units. It is also the height
    /// added to the clip range and the drag filter for each extra button.
    /// </summary>
    private const float buttonHeight = 80;
    /// <summary>
    /// Caps how far the clip range grows: at most this count minus one extra rows, so four buttons
    /// are visible before the list has to scroll.
    /// </summary>
    private const int buttonClippingButtonCount = 4;
    /// <summary>
    /// Its openFlag is set only after the server time has loaded and the buttons have been dated.
    /// </summary>
    public MessageWindow eventWindow;
    public UISprite eventWorldButtonSprite;
    public UISprite eventWindowLogoSprite;
    public GameObject saturdaySundayButton;
    public GameObject mondayButton;
    public GameObject tuesdayButton;
    public GameObject wednesdayButton;
    public GameObject thursdayButton;
    public GameObject fridayButton;
    public GameObject event1Button;
    public GameObject eventWorldButton;
    public GameObject lockSprite;
    public GameObject rankingButton;
    public UIPanel draggablePanel;
    public UIDragPanelContents dragFillter;
    /// <summary>
    /// Captured before any layout runs. UpdateButtonLayout always computes from these defaults, so
    /// repeated layouts do not pile up growth.
    /// </summary>
    private Vector4 defaultClipRange;
    private Vector3 defaultDragFillterScale;
    /// <summary>
    /// Latest server date and time. Both the window-open request and the event request write it, so
    /// it holds whichever answer arrived last.
    /// </summary>
    private ServerDateTime serverDateTime;
    private JsonOperation operation;
    /// <summary>
    /// Flag entry whose state01 to state06 enable the Monday to Friday and Saturday-Sunday buttons,
    /// and whose percentage decides the event world button.
    /// </summary>
    MainManager.AdList.Ad adFlag;
    /// <summary>
    /// Static so the static SaveUserEventData can hold the running request; each call replaces it.
    /// </summary>
    private static JsonOperation userStatusOperation;
    private JsonOperation operationCheckEvent;
    private JsonOperation operationEventDateTime;
    /// <summary>
    /// True only while the server time lies inside the ttl start/end window. It gates the event
    /// countdown in InitEventButtonDate.
    /// </summary>
    private bool eventOpenFlag;

    /// <summary>
    /// Buttons currently shown, top to bottom. The object named EventButton is kept first.
    /// </summary>
    private List<GameObject> buttonList = new List<GameObject>();
    private readonly Vector3 topButtonPosition = new Vector3(0, 110, -50);
    /// <summary>
    /// Event times are read as a two-digit month at index 0, day at index 3 and hour at index 6.
    /// The ttl pair decides whether the event is playable; the display pair decides whether its
    /// button is listed. The end time is set to "non" when there is no event.
    /// </summary>
    private string eventEndTime = string.Empty;
    private string eventStartTime = string.Empty;
    private string eventDispEndTime = string.Empty;
    private string eventDispStartTime = string.Empty;


    void Start()
    {
        InitEventButton();
    }

    void Update()
    {

    }

    void OnClick()
    {
    }

    private void InitEventButton()
    {
        // These defaults must be read before the first SetWeekActive call, because each call lays
        // the list out again from them.
        defaultClipRange = draggablePanel.clipRange;
        defaultDragFillterScale = dragFillter.transform.localScale;

        adFlag = MainManager.instance.GetAdFlag(21); 
        // Without a flag entry, every weekday button and the event world button are hidden.
        if (adFlag != null)
        {
            SetWeekActive(mondayButton, adFlag.state01 != 0 ? true : false);
            SetWeekActive(tuesdayButton, adFlag.state02 != 0 ? true : false);
            SetWeekActive(wednesdayButton, adFlag.state03 != 0 ? true : false);
            SetWeekActive(thursdayButton, adFlag.state04 != 0 ? true : false);
            SetWeekActive(fridayButton, adFlag.state05 != 0 ? true : false);
            SetWeekActive(saturdaySundayButton, adFlag.state06 != 0 ? true : false);
        }
        else
        {
            SetWeekActive(mondayButton, false);
            SetWeekActive(tuesdayButton, false);
            SetWeekActive(wednesdayButton, false);
            SetWeekActive(thursdayButton, false);
            SetWeekActive(fridayButton, false);
            SetWeekActive(saturdaySundayButton, false);
            SetWeekActive(eventWorldButton, false);
        }
        
        // Titles are localized by country and written to a child named Title on each button.
        if (Global.country == "JP")
        {
            saturdaySundayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "土曜・日曜限定ステージ！";
            mondayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "月曜限定ステージ！";
            tuesdayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "火曜限定ステージ！";
            wednesdayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "水曜限定ステージ！";
            thursdayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "木曜限定ステージ！";
            fridayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "金曜限定ステージ！";
        }
        else
        {
            saturdaySundayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "Saturday And Sunday Stage!";
            mondayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "Monday Stage!";
            tuesdayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "Tuesday Stage!";
            wednesdayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "Wednesday Stage!";
            thursdayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "Thursday Stage!";
            fridayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "Friday Stage!";
        }

        // The event world button is shown only when the flag's percentage is 1. It is unlocked
        // once at least 14 stage star entries exist; otherwise it is drawn black, its collider is
        // turned off and the lock sprite is shown.
        if((adFlag != null) && (adFlag.percentage == 1))
        {
            if (SaveData.instance.data.stageStars.Count >= 14)
            {
                eventWorldButtonSprite.spriteName = "stage_icon_3";
                eventWindowLogoSprite.spriteName = "event";
            }
            else
            {
                eventWorldButtonSprite.spriteName = "frame_9_2";
                eventWorldButtonSprite.color = Color.black;
                eventWorldButtonSprite.GetComponent<BoxCollider>().enabled = false;
                lockSprite.SetActive(true);
            }
        }
        else
        {
            eventWorldButtonSprite.gameObject.SetActive(false);
            lockSprite.gameObject.SetActive(false);
        }
        // Starts the asynchronous event lookup. The event button is added or hidden later, in its
        // callbacks.
        CheckEvent();

        // The ranking button is visible only in Event1 world mode. SetActive is skipped when the
        // state already matches.
        bool isIn = WorldManager.worldMode == WorldManager.Mode.Event1;
        if (rankingButton.activeSelf != isIn)
        {
            rankingButton.SetActive(isIn);
        }
    }

    private void InitEventButtonDate()
    {
        // Runs only after LoadWebDateTimeSuccess has stored serverDateTime. The date is built
        // without the hour, so DayOfWeek depends only on the server's calendar day.
        System.DateTime dt_now = new System.DateTime(int.Parse(serverDateTime.dt_y), int.Parse(serverDateTime.dt_M), int.Parse(serverDateTime.dt_d));

        // The Saturday-Sunday button is handled in two blocks. This one unlocks it on Sunday and
        // locks it on any day but Saturday; the block further down unlocks it on Saturday and
        // locks it on any day but Sunday. From Monday to Friday both lock paths run and set the
        // same state.
        if (dt_now.DayOfWeek == System.DayOfWeek.Sunday)
        {
            if (Global.country == "JP")
            {
                // Hours left in the day: at server hour 15 this shows 9.
                saturdaySundayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (24 - int.Parse(serverDateTime.dt_h)).ToString() + "時間";
            }
            else
            {
                saturdaySundayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (24 - int.Parse(serverDateTime.dt_h)).ToString() + " hours left";
            }
            saturdaySundayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            saturdaySundayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else if (dt_now.DayOfWeek != System.DayOfWeek.Saturday)
        {
            // A locked day gets the lock icon, an empty date and no collider. It is also removed
            // from the list so the remaining buttons close up.
            saturdaySundayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            saturdaySundayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            saturdaySundayButton.GetComponent<BoxCollider>().enabled = false;
            SetWeekActive(saturdaySundayButton, false);
        }

        // Each weekday block follows the same pattern: on its own day it unlocks with a countdown;
        // on any other day it locks and is removed.
        if (dt_now.DayOfWeek == System.DayOfWeek.Monday)
        {
            if (Global.country == "JP")
            {
                mondayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (24 - int.Parse(serverDateTime.dt_h)).ToString() + "時間";
            }
            else
            {
                mondayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (24 - int.Parse(serverDateTime.dt_h)).ToString() + " hours left";
            }
            mondayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            mondayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            mondayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            mondayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            mondayButton.GetComponent<BoxCollider>().enabled = false;
            SetWeekActive(mondayButton, false);
        }

        if (dt_now.DayOfWeek == System.DayOfWeek.Tuesday)
        {
            if (Global.country == "JP")
            {
                tuesdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (24 - int.Parse(serverDateTime.dt_h)).ToString() + "時間";
            }
            else
            {
                tuesdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (24 - int.Parse(serverDateTime.dt_h)).ToString() + " hours left";
            }
            tuesdayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            tuesdayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            tuesdayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            tuesdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            tuesdayButton.GetComponent<BoxCollider>().enabled = false;
            SetWeekActive(tuesdayButton, false);
        }

        if (dt_now.DayOfWeek == System.DayOfWeek.Wednesday)
        {
            if (Global.country == "JP")
            {
                wednesdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (24 - int.Parse(serverDateTime.dt_h)).ToString() + "時間";
            }
            else
            {
                wednesdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (24 - int.Parse(serverDateTime.dt_h)).ToString() + " hours left";
            }
            wednesdayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            wednesdayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            wednesdayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            wednesdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            wednesdayButton.GetComponent<BoxCollider>().enabled = false;
            SetWeekActive(wednesdayButton, false);
        }

        if (dt_now.DayOfWeek == System.DayOfWeek.Thursday)
        {
            if (Global.country == "JP")
            {
                thursdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (24 - int.Parse(serverDateTime.dt_h)).ToString() + "時間";
            }
            else
            {
                thursdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (24 - int.Parse(serverDateTime.dt_h)).ToString() + " hours left";
            }
            thursdayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            thursdayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            thursdayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            thursdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            thursdayButton.GetComponent<BoxCollider>().enabled = false;
            SetWeekActive(thursdayButton, false);
        }

        if (dt_now.DayOfWeek == System.DayOfWeek.Friday)
        {
            if (Global.country == "JP")
            {
                fridayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (24 - int.Parse(serverDateTime.dt_h)).ToString() + "時間";
            }
            else
            {
                fridayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (24 - int.Parse(serverDateTime.dt_h)).ToString() + " hours left";
            }
            fridayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            fridayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            fridayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            fridayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            fridayButton.GetComponent<BoxCollider>().enabled = false;
            SetWeekActive(fridayButton, false);
        }

        if (dt_now.DayOfWeek == System.DayOfWeek.Saturday)
        {
            if (Global.country == "JP")
            {
                // The weekend button spans two days, so on Saturday it counts to the end of
                // Sunday: at hour 10 this shows 38.
                saturdaySundayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (48 - int.Parse(serverDateTime.dt_h)).ToString() + "時間";
            }
            else
            {
                saturdaySundayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (48 - int.Parse(serverDateTime.dt_h)).ToString() + " hours left";
            }
            saturdaySundayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            saturdaySundayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else if (dt_now.DayOfWeek != System.DayOfWeek.Sunday)
        {
            saturdaySundayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            saturdaySundayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            saturdaySundayButton.GetComponent<BoxCollider>().enabled = false;
            SetWeekActive(saturdaySundayButton, false);
        }
        // eventOpenFlag is set only by LoadEventDateTimeSuccess, after the times have been stored.
        // The strings parsed below are therefore loaded values, not the empty defaults.
        if (eventEndTime != "non" && eventOpenFlag)
        {
            int month = int.Parse(eventEndTime.Substring(0, 2));
            int day = int.Parse(eventEndTime.Substring(3, 2));
            int hour = int.Parse(eventEndTime.Substring(6, 2));
            // The year is taken from the server date; an open event whose end falls before today
            // ends in the next year.
            System.DateTime dt_event = new System.DateTime(int.Parse(serverDateTime.dt_y), month, day);
            if (dt_event < dt_now) dt_event = dt_event.AddYears(1);
            System.TimeSpan ts = dt_event - dt_now;
            // Whole days, since neither date carries a time of day.
            int days = ts.Days;

            // With the end 2 days away at hour 20 and server hour 15, this gives 2*24 + 20 - 15 =
            // 53. Since that is 24 or more, the label switches to days and shows 2.
            int disp_h_diff = days * 24 + hour - int.Parse(serverDateTime.dt_h);
            string disp_time_str = Global.country == "JP" ? "時間" : " hours left";
            if (disp_h_diff >= 24)
            {
                disp_time_str = Global.country == "JP" ? "日" : " days left";
                disp_h_diff = days;
            }
            if (Global.country == "JP")
            {
                event1Button.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + disp_h_diff + disp_time_str;
            }
            else
            {
                event1Button.transform.FindChild("Date").GetComponent<UILabel>().text = disp_h_diff + disp_time_str;
            }
            event1Button.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            event1Button.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            // Either no event or the ttl window is closed, so the button is locked. Whether it is
            // still listed depends on the display check in LoadEventDateTimeSuccess.
            event1Button.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            event1Button.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            event1Button.GetComponent<BoxCollider>().enabled = false;
        }
    }

    private void SetWeekActive(GameObject weekObject, bool activeFlag)
    {
        // Removing before inserting keeps a button from appearing twice when it is activated
        // again. The object named EventButton goes to the top and every other button is appended,
        // so the list order follows the call order. Remove on a button not in the list does
        // nothing.
        if (activeFlag)
        {
            if (!weekObject.activeSelf)
            {
                weekObject.SetActive(activeFlag);
            }
            buttonList.Remove(weekObject);
            if (weekObject.name == "EventButton")
            {
                buttonList.Insert(0, weekObject);
            }
            else
            {
                buttonList.Add(weekObject);
            }
        }
        else
        {
            if (weekObject.activeSelf)
            {
                weekObject.SetActive(activeFlag);
            }
            buttonList.Remove(weekObject);
        }
        // Every show or hide lays the whole list out again.
        UpdateButtonLayout();
    }

    private void UpdateButtonLayout()
    {
        for (int i = 0; i < buttonList.Count; i++)
        {
            // Button i sits i*80 below topButtonPosition.
            buttonList[i].transform.localPosition = topButtonPosition + Vector3.down * i * buttonHeight;
        }
        // Extra visible rows k = count-1, capped at 3 once count-1 reaches 4. The clip height
        // grows by 80*k and its centre moves down 40*k, so the top edge stays put. With 3 buttons
        // k=2, giving +160 height and -80 centre; with 6 buttons k=3, giving +240 and -120.
        draggablePanel.clipRange = new Vector4(defaultClipRange.x, defaultClipRange.y - buttonHeight * ((buttonList.Count - 1 >= buttonClippingButtonCount) ? buttonClippingButtonCount - 1 : buttonList.Count - 1) * 0.5f, defaultClipRange.z, defaultClipRange.w + buttonHeight * ((buttonList.Count - 1 >= buttonClippingButtonCount) ? buttonClippingButtonCount - 1 : buttonList.Count - 1));
        // The drag filter grows by 80 for every button after the first, with no cap, so the
        // draggable area covers the whole list when it is taller than the clip.
        dragFillter.transform.localScale = defaultDragFillterScale + Vector3.up * (buttonList.Count - 1) * buttonHeight;
    }

    private void OpenEventWindow()
    {
        // Only starts the time request. The window is flagged open in the success callback, and
        // stays closed if the request fails or returns no data.
        LoadWebDateTime();
    }

    private void LoadWebDateTime()
    {
        operation = JsonManager.Create("https://game-api.example/jewels9web/rest/battle/loadDateTime",
            LoadWebDateTimeSuccess, LoadWebDateTimeFailure,
            "device_id", Global.deviceId);
        operation.Start();
    }

    private void LoadWebDateTimeSuccess()
    {
        // Without parsed data the window stays closed and the buttons keep their previous state.
        if (operation.GetJson<ServerDateTime>() == null)
        {
            return;
        }
        // Replaces any time the event chain stored. The event open state was already computed from
        // that earlier value.
        serverDateTime = operation.GetJson<ServerDateTime>();
        InitEventButtonDate();
        eventWindow.openFlag = true;
    }

    private void LoadWebDateTimeFailure()
    {
    }

    /// <summary>
    /// All parts arrive as strings and are read with int.Parse where used, which throws on
    /// non-numeric text. Year, month, day and hour are the parts read in this class.
    /// </summary>
    [System.Serializable]
    public class ServerDateTime
    {
        public string dt_y;
        public string dt_M;
        public string dt_d;
        public string dt_h;
        public string dt_m;
        public string dt_s;
    }

    public static void SaveUserEventData(int starNum)
    {
        // Sends the star count as user_value04, with the other values fixed at "0" and the local
        // device time formatted as yyyy-MM-dd HH:mm:ss. Only a success callback is given, and it
        // does nothing.
        userStatusOperation = JsonManager.Create("https://game-api.example/jewels9web/rest/battle/insertEventUserScore",
	        SaveUserEventDataSuccess,
	        "device_id", Global.deviceId,
	        "user_value01", "0",
            "user_value02", "0",
            "user_value03", "0",
            "user_value04", starNum.ToString(),
            "user_value05", "0",
	        "login_datetime", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        userStatusOperation.Start();
    }

    private static void SaveUserEventDataSuccess()
    {
    }

    public void CheckEvent()
    {
        // Public entry to the event chain: CheckEventSuccess or CheckEventFailure continues it.
        operationCheckEvent = JsonManager.Create("https://game-api.example/jewels9web/rest/battle/LoadCurrentEvent",
	        CheckEventSuccess, CheckEventFailure,
	        "device_id", Global.deviceId);
        operationCheckEvent.Start();
    }

	private void CheckEventSuccess ()
    {
        // If there is no parsed data or no event info, the event button is hidden and the end time
        // is marked "non".
        if (operationCheckEvent.GetJson<EventRankingManager.EventInformation>() == null )
        {
            SetEventNon();
            return;
        }
        var eventInformationTemp = operationCheckEvent.GetJson<EventRankingManager.EventInformation>();
        // The reference is dropped once the data has been read.
        operationCheckEvent = null;
        if (eventInformationTemp.EventInfoBean == null)
        {
            SetEventNon();
            return;
        }
        // With an eventId of zero or below nothing changes: the button and the stored times keep
        // their earlier state.
        if (eventInformationTemp.EventInfoBean.eventId > 0)
        {
            // The ttl times decide playability and the countdown; the event times decide whether
            // the button is listed. Both are checked against a fresh server time fetched next.
            eventEndTime = eventInformationTemp.EventInfoBean.ttlEndDatetime;
            eventStartTime = eventInformationTemp.EventInfoBean.ttlStartDatetime;
            eventDispEndTime = eventInformationTemp.EventInfoBean.eventEndDatetime;
            eventDispStartTime = eventInformationTemp.EventInfoBean.eventStartDatetime;
            LoadEventDateTime();
        }
	}

    private void CheckEventFailure()
    {
        SetEventNon();
    }

    private void SetEventNon()
    {
        // Removes the event button from the list. The "non" sentinel makes InitEventButtonDate
        // skip parsing eventEndTime.
        SetWeekActive(event1Button, false);
        eventEndTime = "non";
    }

    private void LoadEventDateTime()
    {
        operationEventDateTime = JsonManager.Create("https://game-api.example/jewels9web/rest/battle/loadDateTime",
            LoadEventDateTimeSuccess, LoadEventDateTimeFailure,
            "device_id", Global.deviceId);
        operationEventDateTime.Start();
    }

    private void LoadEventDateTimeSuccess()
    {
        if (operationEventDateTime.GetJson<ServerDateTime>() == null)
        {
            SetEventNon();
            return;
        }
        serverDateTime = operationEventDateTime.GetJson<ServerDateTime>();
        // eventOpenFlag is computed before the display check, so it stays set even if the button
        // is then hidden.
        eventOpenFlag = CheckEventBetween();
        // Inside the display window the event world button is shown and the event button goes to
        // the top of the list. It can be listed but still locked when the ttl window has not
        // opened yet.
        if(CheckEventDispBetween())
        {
            if(!eventWorldButton.activeSelf)
            {
                eventWorldButton.SetActive(true);
            }

            SetWeekActive(event1Button, true);
            if (Global.country == "JP")
            {
                event1Button.transform.FindChild("Title").GetComponent<UILabel>().text = "イベントステージ！";
            }
            else
            {
                event1Button.transform.FindChild("Title").GetComponent<UILabel>().text = "Event Stage!";
            }
        }
        else 
        {
            SetEventNon();
        }
    }

    private void LoadEventDateTimeFailure()
    {
        SetEventNon();
    }

    /// <summary>
    /// Open from the start hour (inclusive) to the end hour (exclusive), for example start hour 10
    /// is open at 10, and end hour 20 is closed at 20. Whole dates are compared first. The hour
    /// checks run only on the start or end date itself. An end month before the start month
    /// means the event runs across New Year.
    /// </summary>
    private bool CheckEventBetween()
    {
        int eMonth = int.Parse(eventEndTime.Substring(0, 2));
        int eDay = int.Parse(eventEndTime.Substring(3, 2));
        int eHour = int.Parse(eventEndTime.Substring(6, 2));
        int sMonth = int.Parse(eventStartTime.Substring(0, 2));
        int sDay = int.Parse(eventStartTime.Substring(3, 2));
        int sHour = int.Parse(eventStartTime.Substring(6, 2));

        // These dates carry no hour, so == below means the same calendar day.
        System.DateTime dt_event = new System.DateTime(int.Parse(serverDateTime.dt_y), eMonth, eDay);
        System.DateTime dt_event_s = new System.DateTime(int.Parse(serverDateTime.dt_y), sMonth, sDay);
        System.DateTime dt_now = new System.DateTime(int.Parse(serverDateTime.dt_y), int.Parse(serverDateTime.dt_M), int.Parse(serverDateTime.dt_d));
        // A wrap across New Year moves one end. With start 12-28 and end 01-03, a today of 12-30
        // moves the end to next year's 01-03, and a today of 01-02 moves the start to last year's
        // 12-28; both leave today inside.
        if(dt_event < dt_event_s)
        {
            if(dt_now >= dt_event_s) dt_event = dt_event.AddYears(1);
            else dt_event_s = dt_event_s.AddYears(-1);
        }

        if(dt_now >= dt_event_s && dt_now <= dt_event)
        {
            // When start and end fall on the same date, both hour checks apply, so only hours from
            // sHour to eHour-1 count.
            if(dt_now == dt_event_s)
            {
                if(sHour > int.Parse(serverDateTime.dt_h))
                {
                    return false;
                }
            }
            if(dt_now == dt_event)
            {
                if (eHour <= int.Parse(serverDateTime.dt_h))
                {
                    return false;
                }
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Same test as CheckEventBetween, applied to the display start and end. Its result only
    /// decides whether the event button is listed.
    /// </summary>
    private bool CheckEventDispBetween()
    {
        int eMonth = int.Parse(eventDispEndTime.Substring(0, 2));
        int eDay = int.Parse(eventDispEndTime.Substring(3, 2));
        int eHour = int.Parse(eventDispEndTime.Substring(6, 2));
        int sMonth = int.Parse(eventDispStartTime.Substring(0, 2));
        int sDay = int.Parse(eventDispStartTime.Substring(3, 2));
        int sHour = int.Parse(eventDispStartTime.Substring(6, 2));

        System.DateTime dt_event = new System.DateTime(int.Parse(serverDateTime.dt_y), eMonth, eDay);
        System.DateTime dt_event_s = new System.DateTime(int.Parse(serverDateTime.dt_y), sMonth, sDay);
        System.DateTime dt_now = new System.DateTime(int.Parse(serverDateTime.dt_y), int.Parse(serverDateTime.dt_M), int.Parse(serverDateTime.dt_d));
        if (dt_event < dt_event_s)
        {
            if (dt_now >= dt_event_s) dt_event = dt_event.AddYears(1);
            else dt_event_s = dt_event_s.AddYears(-1);
        }

        if (dt_now >= dt_event_s && dt_now <= dt_event)
        {
            if (dt_now == dt_event_s)
            {
                if (sHour > int.Parse(serverDateTime.dt_h))
                {
                    return false;
                }
            }
            if (dt_now == dt_event)
            {
                if (eHour <= int.Parse(serverDateTime.dt_h))
                {
                    return false;
                }
            }
            return true;
        }
        else
        {
            return false;
        }
    }

}
