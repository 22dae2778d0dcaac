// Stand-in for the iTween tween library: a tween is a component on its target that moves, scales or
// turns the target's transform over the frames.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Part { position, localScale, eulerAngles }

	Part part;
	Vector3 from, to;
	float start, time, delay;
	bool by, begun, pingPong;
	string easeType;

	/// <summary>Pairs of key and value.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) { hash[args[i]] = args[i + 1]; }
		return hash;
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time) => Launch(target, Part.localScale, scale, false, time, new Hashtable());

	public static void MoveTo(GameObject target, Vector3 position, float time) => Launch(target, Part.position, position, false, time, new Hashtable());

	/// <summary>Moves by x over one second.</summary>
	public static void MoveBy(GameObject target, Hashtable args) => Launch(target, Part.position, new Vector3(Convert.ToSingle(args["x"]), 0, 0), true, 1, args);

	/// <summary>Turns about x by a fraction of a full turn over one second.</summary>
	public static void RotateBy(GameObject target, Hashtable args) => Launch(target, Part.eulerAngles, new Vector3(Convert.ToSingle(args["x"]) * 360, 0, 0), true, 1, args);

	static void Launch(GameObject target, Part part, Vector3 to, bool by, float time, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.part = part;
		tween.to = to;
		tween.by = by;
		tween.time = time;
		tween.start = Time.time;
		tween.delay = Convert.ToSingle(args["delay"]);
		tween.easeType = args["easeType"] as string;
		tween.pingPong = args["loopType"] as string == "pingPong";
	}

	Vector3 Value
	{
		get => part == Part.position ? transform.position : part == Part.localScale ? transform.localScale : transform.eulerAngles;
		set
		{
			if (part == Part.position) { transform.position = value; }
			else if (part == Part.localScale) { transform.localScale = value; }
			else { transform.eulerAngles = value; }
		}
	}

	void Update()
	{
		float t = (Time.time - start - delay) / time;
		if (t < 0) { return; }
		if (!begun)
		{
			begun = true;
			from = Value;
			if (by) { to = new Vector3(from.x + to.x, from.y + to.y, from.z + to.z); }
		}
		if (pingPong)
		{
			int leg = (int)t;
			t = leg % 2 == 0 ? t - leg : 1 - (t - leg);
		}
		else if (t >= 1)
		{
			t = 1;
			Destroy(this);
		}
		float e = Ease(t);
		Value = new Vector3(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e);
	}

	/// <summary>Maps the share of the time gone to the share of the way gone.</summary>
	float Ease(float t)
	{
		const float back = 1.70158f * 1.525f;
		switch (easeType)
		{
			case "easeInOutExpo":
				return t <= 0 || t >= 1 ? t : t < .5f ? MathF.Pow(2, 20 * t - 10) / 2 : 1 - MathF.Pow(2, 10 - 20 * t) / 2;
			case "easeInOutBack":
				return t < .5f
					? 2 * t * 2 * t * ((back + 1) * 2 * t - back) / 2
					: ((2 * t - 2) * (2 * t - 2) * ((back + 1) * (2 * t - 2) + back) + 2) / 2;
			default:
				return t;
		}
	}
}
