/// <summary>
/// The LoadCurrentEvent answer. Times are "MM/dd HH:mm".
/// </summary>
public class EventRankingManager {
	public class EventInformation {
		public EventInfoBean EventInfoBean;
	}

	public class EventInfoBean {
		public int eventId;
		public string ttlStartDatetime;
		public string ttlEndDatetime;
		public string eventStartDatetime;
		public string eventEndDatetime;
	}
}
