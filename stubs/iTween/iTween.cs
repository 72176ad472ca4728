// Stand-in for the iTween library: MoveTo, ScaleTo and ScaleFrom through the frame loop, then the oncomplete message.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 from, to;
	float time, delay, elapsed;
	bool linear, running, scale;
	string onComplete;
	GameObject onCompleteTarget;
	object onCompleteParams;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	// Scales to the size over the time (ScaleFrom: from the size back to the present one).
	public static void ScaleTo(GameObject target, Vector3 size, float time)
	{
		Run(target, Hash("position", size, "time", time), true);
	}

	public static void ScaleFrom(GameObject target, Vector3 size, float time)
	{
		Vector3 present = target.transform.localScale;
		target.transform.localScale = size;
		ScaleTo(target, present, time);
	}

	// Keys read: position (Vector3 or Transform), time, delay, easetype ("linear", else iTween's default easeOutExpo),
	// oncomplete, oncompletetarget, oncompleteparams.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Run(target, args, false);
	}

	// A new tween replaces a running one of the same kind (move or scale) on the object.
	static void Run(GameObject target, Hashtable args, bool scale)
	{
		foreach (iTween old in target.GetComponents<iTween>()) if (old.scale == scale) { old.running = false; Destroy(old); }
		iTween tw = target.AddComponent<iTween>();
		tw.scale = scale;
		object p = args["position"];
		tw.to = p is Transform ? ((Transform)p).position : (Vector3)p;
		tw.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		tw.delay = args.ContainsKey("delay") ? System.Convert.ToSingle(args["delay"]) : 0f;
		tw.linear = args.ContainsKey("easetype") && args["easetype"].ToString().ToLower() == "linear";
		tw.onComplete = args["oncomplete"] as string;
		tw.onCompleteTarget = (args["oncompletetarget"] as GameObject) ?? target;
		tw.onCompleteParams = args["oncompleteparams"];
		tw.running = true;
	}

	void Update()
	{
		if (!running) return;
		if (delay > 0f) { delay -= Time.deltaTime; return; }
		if (elapsed == 0f) from = scale ? transform.localScale : transform.position;
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		float k = linear ? t : 1f - Mathf.Pow(2f, -10f * t);
		Vector3 now = t >= 1f ? to : from + (to - from) * k;
		if (scale) transform.localScale = now; else transform.position = now;
		if (t < 1f) return;
		running = false;
		Destroy(this);
		if (!string.IsNullOrEmpty(onComplete) && onCompleteTarget)
			onCompleteTarget.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
	}
}
