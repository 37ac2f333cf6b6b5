// Stand-in for the NGUI 2.x widgets the game uses: labels and sprites keep their text, sprite
// name, colour and fill; panels their alpha and clip range; the tweens really tween over frames
// and switch themselves off at the end. A click is the host sending OnClick to an object.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] Color colorValue = Color.white;
	public Color color { get { return colorValue; } set { colorValue = value; } }
	public float alpha { get { return colorValue.a; } set { colorValue.a = value; } }
}

public class UILabel : UIWidget
{
	[SerializeField] string textValue = "";
	public string text { get { return textValue; } set { textValue = value ?? ""; } }
}

public class UISprite : UIWidget
{
	[SerializeField] string spriteNameValue = "";
	[SerializeField] float fillAmountValue = 1f;
	public string spriteName { get { return spriteNameValue; } set { spriteNameValue = value; } }
	public float fillAmount { get { return fillAmountValue; } set { fillAmountValue = Mathf.Clamp01(value); } }
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] float alphaValue = 1f;
	[SerializeField] Vector4 clipRangeValue;
	public float alpha { get { return alphaValue; } set { alphaValue = Mathf.Clamp01(value); } }
	public Vector4 clipRange { get { return clipRangeValue; } set { clipRangeValue = value; } }
}

public class UIRoot : MonoBehaviour
{
	public bool automatic = true;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
}

public class UIDragPanelContents : MonoBehaviour { }

/// <summary>Runs from the start to the end value over duration while enabled; Play(true) plays it
/// forward, Play(false) back, Reset returns it to the start of its direction. At the end it sends
/// callWhenFinished to eventReceiver.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	[SerializeField] float factor;
	[SerializeField] bool forward = true;

	public void Play(bool forward) { this.forward = forward; enabled = true; }
	public void Reset() { factor = forward ? 0 : 1; Sample(factor); }

	void Update()
	{
		float step = duration <= 0 ? 1 : Time.deltaTime / duration;
		factor = Mathf.Clamp01(factor + (forward ? step : -step));
		Sample(factor);
		if (forward ? factor < 1 : factor > 0) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	protected abstract void Sample(float factor);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

/// <summary>Fades the widget or panel on the same object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void Sample(float f)
	{
		float a = Mathf.Lerp(from, to, f);
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = a;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.alpha = a;
	}
}

public static class NGUITools
{
	/// <summary>Sends the message to every active script.</summary>
	public static void Broadcast(string message)
	{
		foreach (GameObject go in System.Linq.Enumerable.Distinct(System.Linq.Enumerable.Select(Engine.Scripts(), mb => mb.gameObject)))
			go.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
	}
}
