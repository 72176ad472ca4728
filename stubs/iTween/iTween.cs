// Stand-in for the iTween library: MoveTo through the frame loop, then the oncomplete message.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 from, to;
	float time, delay, elapsed;
	bool linear, running;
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

	// Keys read: position (Vector3 or Transform), time, delay, easetype ("linear", else iTween's default easeOutExpo),
	// oncomplete, oncompletetarget, oncompleteparams. A new MoveTo replaces a running one on the same object.
	public static void MoveTo(GameObject target, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>()) { old.running = false; Destroy(old); }
		iTween tw = target.AddComponent<iTween>();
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
		if (elapsed == 0f) from = transform.position;
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		float k = linear ? t : 1f - Mathf.Pow(2f, -10f * t);
		transform.position = t >= 1f ? to : from + (to - from) * k;
		if (t < 1f) return;
		running = false;
		Destroy(this);
		if (!string.IsNullOrEmpty(onComplete) && onCompleteTarget)
			onCompleteTarget.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
	}
}
