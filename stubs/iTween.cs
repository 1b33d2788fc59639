// Stands in for the iTween library: own code, only what the scripts call. Each tween is a component on its target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	string kind, oncomplete;
	float from, to, begin, time;
	bool ease;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void RotateTo(GameObject target, Hashtable args) => Launch(target, "x", args);

	public static void FadeTo(GameObject target, Hashtable args) => Launch(target, "alpha", args);

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		target.components.RemoveAll(c => c is iTween t && t.kind == kind);
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.from = tween.Value;
		tween.to = Convert.ToSingle(args[kind]);
		tween.time = Convert.ToSingle(args["time"]);
		tween.begin = Time.time + Convert.ToSingle(args["delay"]);
		// Only easeInOutQuad eases; any other easeType, including iTween's default easeOutExpo,
		// runs linearly in this stub.
		tween.ease = "easeInOutQuad".Equals(args["easeType"]);
		tween.oncomplete = args["oncomplete"] as string;
	}

	// A tween ends in the frame nearest to its end time.
	void Update()
	{
		float now = Time.time + Time.deltaTime / 2;
		if (now < begin) return;
		float t = now >= begin + time ? 1 : Math.Max(0, Time.time - begin) / time;
		if (ease) t = t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
		Value = t < 1 ? from + (to - from) * t : to;
		if (t < 1) return;
		gameObject.components.Remove(this);
		if (oncomplete != null) gameObject.SendMessage(oncomplete);
	}

	float Value
	{
		get { return kind == "x" ? transform.eulerAngles.x : guiTexture.color.a; }
		set { if (kind == "x") transform.eulerAngles.x = value; else guiTexture.color.a = value; }
	}
}
