using UnityEngine;
using System.Linq;

/// <summary>
/// Static wrapper around the Java class com.metaps.UnityWrapper. Results come back through the
/// public ExchangerListener methods on this object.
/// </summary>
public class ExchangerPluginAndroid : MonoBehaviour
{
	/// <summary>
	/// Options for ShowPrelude. Orientation and Position accept only the quoted constants below;
	/// any other value is left out of the output.
	/// </summary>
	public class PreludeConfig
	{
		private const string JsonKeyOrientation = "'orientation'";
		private const string JsonKeyPosition = "'position'";
		private const string JsonKeyIconSize = "'size'";
		private const string JsonKeyIconNumber = "'number'";

		public const string OrientationHorizontal = "'horizontal'";
		public const string OrientationVertical = "'vertical'";
		public const string PositionTop = "'top'";
		public const string PositionBottom = "'bottom'";
		public const string PositionLeft = "'left'";
		public const string PositionRight = "'right'";
		public const string PositionTopLeft = "'top-left'";
		public const string PositionTopRight = "'top-right'";
		public const string PositionBottomLeft = "'bottom-left'";
		public const string PositionBottomRight = "'bottom-right'";

		public string Orientation = string.Empty;
		public string Position = string.Empty;

		public int IconNumber = 0;
		public int IconSize = 0;

		/// <summary>
		/// Builds a single-quoted object literal. For example, Orientation = OrientationVertical
		/// and IconNumber = 3 give {'orientation':'vertical', 'number':3}.
		/// </summary>
		public string ConvertToJSON()
		{
		    string param = string.Empty;
		    // With the default field values this test is always true, so an untouched config
		    // yields "{}". An empty string comes back only when both strings are null and both
		    // numbers are zero.
		    if (Orientation != null || Position != null || IconNumber != 0 || IconSize != 0)
		    {
		        param += "{";
		        if (Orientation != null)
		        {
		            if (Orientation.Equals(OrientationHorizontal) || Orientation.Equals(OrientationVertical))
		            {
		                param += JsonKeyOrientation + ":" + Orientation;
		            }
		        }
		        if (Position != null)
		        {
					var positions = new string[] {PositionTop,PositionBottom,PositionLeft,PositionRight,PositionTopLeft,PositionTopRight,PositionBottomLeft,PositionBottomRight};
					if (positions.Contains(Position))
					{
						// Length > 1 means something already follows the opening brace, so a
						// separator is needed. A rejected orientation leaves just "{".
						param += (param.Length > 1 ? ", " : string.Empty) + JsonKeyPosition + ":" + Position;
					}
		        }
		        if (IconNumber != 0)
		        {
		            param += (param.Length > 1 ? ", " : string.Empty) + JsonKeyIconNumber + ":" + IconNumber;
		        }
		        if (IconSize != 0)
		        {
		            param += (param.Length > 1 ? ", " : string.Empty) + JsonKeyIconSize + ":" + IconSize;
		        }
		        param += "}";
		    }
		    return param;
		}
	}

	// Constant definitions
	public const int ShowErrorNoApplication = 0;
	public const int ShowErrorGUI = 1;
	public const int ShowNoticeAppliAllInstalled = 2;
	public const int ShowNoticeNotLoaded = 3;

	/// <summary>
	/// Cause codes passed to onDismiss. DismissCloseButton also stands in when the cause string is
	/// not a number.
	/// </summary>
	public const int DismissBackButton = 0;
	public const int DismissCloseButton = 1;
	public const int DismissFinishButton = 2;
	public const int DismissOutside = 3;
	public const int DismissOpenUrl = 4;
	public const int DismissDownload = 5;

	// Declaration and instanciation of the wrapper class
	private static AndroidJavaClass exchanger;
	private static AndroidJavaClass Exchanger
	{
		get
		{
			// Created on first use and then kept in the static field, so every later call reuses
			// one instance.
			if(exchanger == null)
			{
				Debug.Log("EXCHANGER_UNITY Loading Exchanger Unity wrapper");
				exchanger = new AndroidJavaClass("com.metaps.UnityWrapper");
			}
			return exchanger;
		}
	}

	// Message receiver definition and calling
	void Awake()
	{
		// The object takes the class name, and that same name is registered with the Java wrapper
		// as the handler. Both must stay in step for callbacks to arrive here.
		gameObject.name = this.GetType().ToString();
		SetCallbackHandler(gameObject.name);
		Debug.Log("EXCHANGER_UNITY Wrapper sends message to " + gameObject.name);
		// Keeps the callback target alive across scene loads.
		DontDestroyOnLoad(this);
	}

	private static void SetCallbackHandler(string handlerName)
	{
		Exchanger.CallStatic("setHandlerName", handlerName);
	}

	// UnityPlayer listener definition
	/// <summary>
	/// Raises the start waiting event.
	/// Occured when the main thread start waiting for Exchanger
	/// </summary>
	public static event System.Action onStartWaiting;
	public void ExchangerListenerOnStartWaiting()
	{
		if(onStartWaiting != null)
		{
			onStartWaiting();
		}
	}

	/// <summary>
	/// Raises the show event.
	/// Displayed when the current campaign is shown
	/// </summary>
	public static event System.Action onShow;
	public void ExchangerListenerOnShow()
	{
		if(onShow != null)
		{
			onShow();
		}
	}

	/// <summary>
	/// Raises the show not possible event.
	/// Occured when the current campaign can't be shown
	/// </summary>
	public static event System.Action<int> onShowNotPossible;
	public void ExchangerListenerOnShowNotPossible(string cause)
	{
		if(onShowNotPossible != null)
		{
			// A non-numeric cause is logged and reported as ShowErrorNoApplication. The handlers
			// run outside the try, once.
			int code = ShowErrorNoApplication;
			try
			{
				code = System.Convert.ToInt32(cause);
			}
			catch
			{
				Debug.Log("EXCHANGER_UNITY Wrapper sends an incorrect cause [" + cause + "]");
			}
			onShowNotPossible(code);
		}
	}

	/// <summary>
	/// Raises the dismiss event.
	/// Occured when the current campaign is dismissed
	/// </summary>
	public static event System.Action<int> onDismiss;
	public void ExchangerListenerOnDismiss(string cause)
	{
		if(onDismiss != null)
		{
			// Same handling as above, with DismissCloseButton as the fallback code.
			int code = DismissCloseButton;
			try
			{
				code = System.Convert.ToInt32(cause);
			}
			catch
			{
				Debug.Log("EXCHANGER_UNITY Wrapper sends an incorrect cause [" + cause + "]");
			}
			onDismiss(code);
		}
	}

	// Campaign loading definition and calling
	public static void Start(string applicationCode, bool testMode)
	{
		Exchanger.CallStatic("start", applicationCode, testMode);
	}

	// Campaign showing definition and calling
	/// <summary>
	/// start the campaign stored on the device and then download a new campaign
	/// </summary>
	/// <param name="useListener">Whether this wrapper uses the listener or not for tracking campaign thumbnail</param>
	public static void ShowFullScreen(bool useListener, bool noWait)
	{
		Exchanger.CallStatic("showFullScreen", useListener, noWait);
	}

	/// <summary>
	/// start the campaign stored on the device and then download a new campaign
	/// end the countdown for launching the scheduled operating scheme
	/// </summary>
	/// <param name="useListener">Whether this wrapper uses the listener or not for tracking campaign thumbnail</param>
	public static void ShowFinishScreen(bool useListener, bool noWait)
	{
		Exchanger.CallStatic("showFinishScreen", useListener, noWait);
	}

	/// <summary>
	/// start the campaign stored on the device and then download a new campaign
	/// </summary>
	/// <param name="useListener">Whether this wrapper uses the listener or not for tracking campaign thumbnail</param>
	/// <param name="config">Config's container</param>
	public static void ShowPrelude(bool useListener, PreludeConfig config)
	{
		// A null config sends null to Java rather than an empty string.
		string param = null;

		if (config != null)
		{
			param = config.ConvertToJSON();
		}

		Exchanger.CallStatic("showPrelude", useListener, param);
	}
}
