// Stand-in for iTween (tweening library); written from the game's calls. Each tween is a component
// on the tweened GameObject: ValueTo sends the eased float to "onupdate" by name each frame, MoveTo
// moves the transform; "oncomplete" is sent by name at the end (and at each turn of a pingPong).
// Keys are case-insensitive. Defaults: time 1, delay 0, easetype easeOutExpo; a tween ends on its exact end value.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad,
		easeOutQuad,
		easeInCubic,
		easeInOutCubic,
		easeInQuart,
		easeOutQuart,
		easeOutQuint,
		easeInOutSine,
		easeOutExpo,
		easeOutCirc,
		easeOutBack,
		linear
	}

	public enum LoopType
	{
		none,
		pingPong
	}

	bool isMove, isLocal, ignoreTimeScale, running, reverse, stopped;
	string tweenName, onUpdate, onComplete;
	GameObject updateTarget;
	float time, delay, wait, elapsed;
	EaseType easeType;
	LoopType loopType;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, false);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		// A new move replaces the moves already running on the object.
		foreach (iTween other in target.GetComponents<iTween>())
			if (other.isMove)
				other.Dispose();
		Launch(target, args, true);
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			tween.Dispose();
	}

	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			if (tween.tweenName == name)
				tween.Dispose();
	}

	static void Launch(GameObject target, Hashtable args, bool isMove)
	{
		args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		iTween tween = target.AddComponent<iTween>();
		tween.isMove = isMove;
		tween.tweenName = args["name"] as string;
		tween.onUpdate = args["onupdate"] as string;
		tween.onComplete = args["oncomplete"] as string;
		tween.updateTarget = args["onupdatetarget"] as GameObject ?? target;
		tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = tween.wait = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		tween.loopType = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		tween.isLocal = args.Contains("islocal") && (bool)args["islocal"];
		tween.ignoreTimeScale = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
		if (isMove)
			tween.to = (Vector3)args["position"];
		else
		{
			tween.from.x = Convert.ToSingle(args["from"]);
			tween.to.x = Convert.ToSingle(args["to"]);
		}
	}

	void Dispose()
	{
		stopped = true;
		Destroy(this);
	}

	// Applies the value for the time reached, then advances the clock; the exact end value is
	// applied on the frame after the time is up.
	void Update()
	{
		if (stopped)
			return;
		float deltaTime = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (wait > 0)
		{
			wait -= deltaTime;
			return;
		}
		if (!running && isMove)
			from = isLocal ? transform.localPosition : transform.position;
		running = true;
		if (elapsed < time)
		{
			Apply(reverse ? 1 - elapsed / time : elapsed / time);
			elapsed += deltaTime;
			return;
		}
		Set(reverse ? from : to);
		if (loopType == LoopType.none)
			Dispose();
		else
		{
			reverse = !reverse;
			elapsed = 0;
			wait = delay;
		}
		if (onComplete != null)
			gameObject.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
	}

	void Apply(float percentage)
	{
		Set(new Vector3(Ease(from.x, to.x, percentage), Ease(from.y, to.y, percentage), Ease(from.z, to.z, percentage)));
	}

	void Set(Vector3 value)
	{
		if (!isMove)
		{
			if (onUpdate != null)
				updateTarget.SendMessage(onUpdate, value.x, SendMessageOptions.DontRequireReceiver);
		}
		else if (isLocal)
			transform.localPosition = value;
		else
			transform.position = value;
	}

	float Ease(float start, float end, float value)
	{
		end -= start;
		switch (easeType)
		{
			case EaseType.easeInQuad:
				return end * value * value + start;
			case EaseType.easeOutQuad:
				return -end * value * (value - 2) + start;
			case EaseType.easeInCubic:
				return end * value * value * value + start;
			case EaseType.easeInOutCubic:
				value *= 2;
				if (value < 1)
					return end / 2 * value * value * value + start;
				value -= 2;
				return end / 2 * (value * value * value + 2) + start;
			case EaseType.easeInQuart:
				return end * value * value * value * value + start;
			case EaseType.easeOutQuart:
				value--;
				return -end * (value * value * value * value - 1) + start;
			case EaseType.easeOutQuint:
				value--;
				return end * (value * value * value * value * value + 1) + start;
			case EaseType.easeInOutSine:
				return -end / 2 * (MathF.Cos(MathF.PI * value) - 1) + start;
			case EaseType.easeOutExpo:
				return end * (1 - MathF.Pow(2, -10 * value)) + start;
			case EaseType.easeOutCirc:
				value--;
				return end * MathF.Sqrt(1 - value * value) + start;
			case EaseType.easeOutBack:
				value--;
				return end * (value * value * (2.70158f * value + 1.70158f) + 1) + start;
			default:
				return end * value + start;
		}
	}
}
