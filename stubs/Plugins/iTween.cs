// Replaces the iTween library, written from what the game's scripts call: a tween is a component on its target
// that moves, turns, scales, colours or shakes it over the frames, after its delay, on its easing curve, and
// sends "oncomplete" to the target when it ends. A new tween of a kind ends the running one of that kind.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInCubic, easeInExpo, easeOutExpo, easeInCirc, bounce }
	public enum LoopType { none, pingPong }

	public static ArrayList tweens = new ArrayList();

	string type, method;
	Hashtable args;
	float time, delay, elapsed;
	EaseType easeType = EaseType.easeOutExpo;
	LoopType loopType = LoopType.none;
	bool running, paused, stopped, backwards;
	Vector3 from, to;
	Quaternion fromRotation;
	Renderer[] renderers;
	Color[] fromColors, toColors;

	/// <summary>
	/// With an odd number of arguments, this stub silently drops the last key, while iTween's Hash
	/// logs an error and returns null.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", "to", args); }
	public static void MoveFrom(GameObject target, Vector3 position, float time) { MoveFrom(target, Hash("position", position, "time", time)); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, "move", "from", args); }
	public static void MoveAdd(GameObject target, Vector3 amount, float time) { MoveAdd(target, Hash("amount", amount, "time", time)); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, "move", "add", args); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { Launch(target, "rotate", "to", Hash("rotation", rotation, "time", time)); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, "rotate", "add", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", "to", args); }
	public static void ScaleFrom(GameObject target, Vector3 scale, float time) { ScaleFrom(target, Hash("scale", scale, "time", time)); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, "scale", "from", args); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, "color", "to", args); }
	public static void ColorFrom(GameObject target, Color color, float time) { ColorFrom(target, Hash("color", color, "time", time)); }
	public static void ColorFrom(GameObject target, Hashtable args) { Launch(target, "color", "from", args); }
	public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "color", "to", args); }
	public static void FadeFrom(GameObject target, float alpha, float time) { Launch(target, "color", "from", Hash("alpha", alpha, "time", time)); }
	public static void ShakePosition(GameObject target, Vector3 amount, float time) { ShakePosition(target, Hash("amount", amount, "time", time)); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "shake", "to", args); }

	public static void Stop()
	{
		foreach (iTween tween in new ArrayList(tweens)) tween.Halt();
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.Halt();
	}

	/// <summary>
	/// Paused tweens never run again in this stub, which has no Resume, unlike iTween.
	/// </summary>
	public static void Pause()
	{
		foreach (iTween tween in tweens) tween.paused = true;
	}

	public static void PutOnPath(GameObject target, Vector3[] path, float percent) { target.transform.position = PointOnPath(path, percent); }

	// The point at that share of the path's length.
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		float length = 0;
		for (int i = 1; i < path.Length; i++) length += Vector3.Distance(path[i - 1], path[i]);
		float left = Mathf.Clamp01(percent) * length;
		for (int i = 1; i < path.Length; i++) {
			float segment = Vector3.Distance(path[i - 1], path[i]);
			if (left <= segment || i == path.Length - 1) return Vector3.Lerp(path[i - 1], path[i], segment > 0 ? Mathf.Clamp01(left / segment) : 1);
			left -= segment;
		}
		return path[0];
	}

	static void Launch(GameObject target, string type, string method, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.method = method;
		tween.args = args;
		// A "speed" argument is ignored here and the time defaults to 1; iTween works the time out
		// from speed when speed is given.
		tween.time = Number(args, "time", 1);
		tween.delay = Number(args, "delay", 0);
		// Only enum values are read here, so a string ease type or loop type throws at the cast,
		// while iTween also accepts names as strings.
		if (args.Contains("easetype")) tween.easeType = (EaseType)args["easetype"];
		if (args.Contains("looptype")) tween.loopType = (LoopType)args["looptype"];
		tweens.Add(tween);
		if (tween.delay <= 0) tween.Begin();
	}

	static float Number(Hashtable args, string key, float otherwise) { return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise; }

	// The vector under the key, or the given one with the x, y and z keys put in.
	static Vector3 Axes(Hashtable args, string key, Vector3 v)
	{
		if (args.Contains(key)) v = (Vector3)args[key];
		v.x = Number(args, "x", v.x);
		v.y = Number(args, "y", v.y);
		v.z = Number(args, "z", v.z);
		return v;
	}

	static Color Tint(Hashtable args, Color c)
	{
		if (args.Contains("color")) c = (Color)args["color"];
		c.r = Number(args, "r", c.r);
		c.g = Number(args, "g", c.g);
		c.b = Number(args, "b", c.b);
		c.a = Number(args, "alpha", Number(args, "a", c.a));
		return c;
	}

	static float Shortest(float from, float to) { return from + ((to - from) % 360 + 540) % 360 - 180; }

	void Begin()
	{
		running = true;
		foreach (iTween other in GetComponents<iTween>()) {
			if (other != this && other.running && other.type == type) other.Halt();
		}
		Transform t = transform;
		switch (type) {
		case "move":
			if (method == "add") {
				from = t.position;
				to = from + t.rotation * Axes(args, "amount", Vector3.zero);
			} else {
				Vector3 given = Axes(args, "position", t.position);
				from = method == "to" ? t.position : given;
				to = method == "to" ? given : t.position;
			}
			break;
		case "rotate":
			from = t.eulerAngles;
			fromRotation = t.rotation;
			if (method == "add") {
				to = Axes(args, "amount", Vector3.zero);
			} else {
				to = (Vector3)args["rotation"];
				to = new Vector3(Shortest(from.x, to.x), Shortest(from.y, to.y), Shortest(from.z, to.z));
			}
			break;
		case "scale":
			Vector3 scale = Axes(args, "scale", t.localScale);
			from = method == "to" ? t.localScale : scale;
			to = method == "to" ? scale : t.localScale;
			break;
		case "color":
			renderers = GetComponentsInChildren<Renderer>();
			fromColors = new Color[renderers.Length];
			toColors = new Color[renderers.Length];
			for (int i = 0; i < renderers.Length; i++) {
				Color now = renderers[i].material.color;
				fromColors[i] = method == "to" ? now : Tint(args, now);
				toColors[i] = method == "to" ? Tint(args, now) : now;
			}
			break;
		case "shake":
			from = t.position;
			to = Axes(args, "amount", Vector3.zero);
			break;
		}
		Apply(0);
	}

	void Update()
	{
		if (paused || stopped) return;
		if (!running) {
			delay -= Time.deltaTime;
			if (delay > 0) return;
			Begin();
		}
		elapsed += Time.deltaTime;
		float share = time <= 0 ? 1 : Mathf.Clamp01(elapsed / time);
		if (loopType == LoopType.pingPong) {
			Apply(backwards ? 1 - share : share);
			if (share >= 1) {
				elapsed = 0;
				backwards = !backwards;
			}
			return;
		}
		Apply(share);
		if (share < 1) return;
		Halt();
		// The message always goes to the tween's own object without a parameter, while iTween
		// honours oncompletetarget and oncompleteparams.
		string message = args["oncomplete"] as string;
		if (message != null) gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}

	void Apply(float share)
	{
		float k = Ease(easeType, share);
		Transform t = transform;
		switch (type) {
		case "move":
			t.position = Vector3.Lerp(from, to, k);
			break;
		case "rotate":
			t.rotation = method == "add" ? fromRotation * Quaternion.Euler(to * k) : Quaternion.Euler(Vector3.Lerp(from, to, k));
			break;
		case "scale":
			t.localScale = Vector3.Lerp(from, to, k);
			break;
		case "color":
			for (int i = 0; i < renderers.Length; i++) {
				if (renderers[i] != null) renderers[i].material.color = Color.Lerp(fromColors[i], toColors[i], k);
			}
			break;
		case "shake":
			Vector3 offset = share >= 1 ? Vector3.zero : Vector3.Scale(to, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f))) * (1 - share);
			t.position = from + offset;
			break;
		}
	}

	static float Ease(EaseType ease, float t)
	{
		switch (ease) {
		case EaseType.linear: return t;
		case EaseType.easeInQuad: return t * t;
		case EaseType.easeOutQuad: return 1 - (1 - t) * (1 - t);
		case EaseType.easeInCubic: return t * t * t;
		case EaseType.easeInExpo: return t <= 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
		case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
		case EaseType.easeInCirc: return 1 - Mathf.Sqrt(1 - t * t);
		default:
			const float n = 7.5625f, d = 2.75f;
			if (t < 1 / d) return n * t * t;
			if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
			if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
			t -= 2.625f / d;
			return n * t * t + 0.984375f;
		}
	}

	void Halt()
	{
		running = false;
		stopped = true;
		tweens.Remove(this);
		Destroy(this);
	}
}
