// Stand-in for the iTween tweening library: each tween is an iTween component added to the tweened
// object; it moves position, scale or rotation over frames with the chosen ease, after its delay,
// then sends oncomplete (to oncompletetarget, else the object) and removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only these ten of iTween's ease types exist in this stub; iTween also has others such as
	/// easeInQuad and spring.
	/// </summary>
	public enum EaseType { linear, easeOutQuad, easeInCubic, easeInOutCubic, easeInCirc, easeOutCirc, easeInBack, easeOutBack, easeOutBounce, easeOutExpo }

	enum Kind { Move, Scale, Rotate }

	Kind kind;
	Hashtable args;
	bool from, islocal, running;
	float time = 1f, delay, elapsed;
	EaseType ease = EaseType.easeOutExpo;
	Vector3 start, end;

	public static Hashtable Hash(params object[] pairs)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2) h[pairs[i]] = pairs[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, Kind.Move, args, true); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args, false); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args, true); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args, false); }
	public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args, true); }

	/// <summary>Stops every tween on the object where it stands.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>()) { t.running = false; t.enabled = false; Destroy(t); }
	}

	static void Launch(GameObject target, Kind kind, Hashtable args, bool from)
	{
		foreach (iTween old in target.GetComponents<iTween>()) if (old.kind == kind) { old.enabled = false; Destroy(old); }
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.from = from;
		// Of iTween's option keys, only time, delay, easetype and islocal are read, besides the
		// target values and oncomplete; others such as looptype, ignoretimescale and
		// oncompleteparams are ignored here, unlike iTween.
		t.islocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		if (args.ContainsKey("time")) t.time = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("delay")) t.delay = Convert.ToSingle(args["delay"]);
		if (args.ContainsKey("easetype")) t.ease = (EaseType)args["easetype"];
		if (from) { t.end = t.Current; t.Apply(t.Target(t.end)); }
	}

	// Scale is always local; position and rotation are local with islocal, else world.
	Vector3 Current
	{
		get
		{
			switch (kind)
			{
				case Kind.Move: return islocal ? transform.localPosition : transform.position;
				case Kind.Scale: return transform.localScale;
				default: return islocal ? transform.localEulerAngles : transform.eulerAngles;
			}
		}
	}

	void Apply(Vector3 v)
	{
		switch (kind)
		{
			case Kind.Move: if (islocal) transform.localPosition = v; else transform.position = v; break;
			case Kind.Scale: transform.localScale = v; break;
			default: if (islocal) transform.localEulerAngles = v; else transform.eulerAngles = v; break;
		}
	}

	/// <summary>The values that the arguments name (the whole vector, or x, y, z alone), over a base.</summary>
	Vector3 Target(Vector3 basis)
	{
		string whole = kind == Kind.Move ? "position" : kind == Kind.Scale ? "scale" : "rotation";
		if (args.ContainsKey(whole))
		{
			object v = args[whole];
			basis = v is Transform t ? (kind == Kind.Move ? t.position : kind == Kind.Scale ? t.localScale : t.eulerAngles) : (Vector3)v;
		}
		if (args.ContainsKey("x")) basis.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) basis.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) basis.z = Convert.ToSingle(args["z"]);
		return basis;
	}

	void Update()
	{
		if (delay > 0) { delay -= Time.deltaTime; return; }
		if (!running)
		{
			running = true;
			if (from) start = Current; else { start = Current; end = Target(start); }
		}
		elapsed += Time.deltaTime;
		float p = time <= 0 ? 1 : Math.Min(1f, elapsed / time);
		Apply(start + (end - start) * Ease(ease, p));
		if (p < 1) return;
		running = false;
		enabled = false;
		Destroy(this);
		if (args.ContainsKey("oncomplete"))
		{
			var receiver = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			if (receiver != null) receiver.SendMessage((string)args["oncomplete"], null, SendMessageOptions.DontRequireReceiver);
		}
	}

	static float Ease(EaseType type, float t)
	{
		const float s = 1.70158f;
		switch (type)
		{
			case EaseType.linear: return t;
			case EaseType.easeOutQuad: return t * (2 - t);
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : (t - 1) * (2 * t - 2) * (2 * t - 2) + 1;
			case EaseType.easeInCirc: return 1 - (float)Math.Sqrt(1 - t * t);
			case EaseType.easeOutCirc: t -= 1; return (float)Math.Sqrt(1 - t * t);
			case EaseType.easeInBack: return t * t * ((s + 1) * t - s);
			case EaseType.easeOutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
			case EaseType.easeOutBounce:
				if (t < 1 / 2.75f) return 7.5625f * t * t;
				if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
			default: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
		}
	}
}
