// Stand-in for the iTween tween library: a small working replacement written from the scripts'
// calls. A tween runs as a script on the tweened object, in the engine's frame loop.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A Hash with an odd count of arguments drops the last one here, whereas iTween.Hash logs an error
/// and returns null.
/// </summary>
public class iTween : MonoBehaviour {

	public enum EaseType { linear, easeInQuad, easeOutQuad, easeOutCirc, easeOutExpo, easeOutBounce }

	private string type;
	private Hashtable args;
	private float delay;
	private float time;
	private float elapsed;
	private EaseType easeType;
	private bool begun;
	private bool stopped;
	private Vector3 from;
	private Vector3 to;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { launch(target, "move", args); }
	public static void MoveBy(GameObject target, Hashtable args) { launch(target, "moveby", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { launch(target, "scale", args); }
	public static void FadeTo(GameObject target, Hashtable args) { launch(target, "fade", args); }
	public static void ValueTo(GameObject target, Hashtable args) { launch(target, "value", args); }

	public static void Stop(GameObject target) {
		foreach (Component c in target.components.ToArray()) {
			iTween tween = c as iTween;
			if (tween == null) continue;
			tween.stopped = true;
			Destroy(tween);
		}
	}

	private static void launch(GameObject target, string type, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = args;
		tween.delay = number("delay", args, 0);
		tween.time = number("time", args, 1);
		tween.easeType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
	}

	private static float number(string key, Hashtable args, float defaultValue) {
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : defaultValue;
	}

	private void Update() {
		if (stopped) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun) {
			begun = true;
			begin();
		}
		float t = time <= 0 ? 1 : Mathf.Min((elapsed - delay) / time, 1);
		apply(from + (to - from) * ease(t));
		if (t < 1) return;
		stopped = true;
		Destroy(this);
		// Any oncompleteparams value is not sent with the message here, unlike iTween, which
		// passes it to the oncomplete method.
		if (args.ContainsKey("oncomplete")) target("oncompletetarget").SendMessage((string)args["oncomplete"]);
	}

	// The start values are taken when the tween begins, after its delay.
	private void begin() {
		if (type == "move" || type == "moveby") {
			from = transform.position;
			to = from;
			if (type == "move") {
				// Only x and y are read here, so a z argument is ignored, unlike iTween's MoveTo
				// and MoveBy, which also move along z.
				to.x = number("x", args, from.x);
				to.y = number("y", args, from.y);
			}
			else {
				to += new Vector3(number("x", args, 0), number("y", args, 0));
			}
		}
		else if (type == "scale") {
			from = transform.localScale;
			to = (Vector3)args["scale"];
		}
		else if (type == "fade") {
			from = new Vector3(GetComponent<SpriteRenderer>().material.color.a, 0);
			to = new Vector3(number("a", args, 0), 0);
		}
		else {
			from = new Vector3(number("from", args, 0), 0);
			to = new Vector3(number("to", args, 0), 0);
		}
	}

	private void apply(Vector3 v) {
		if (type == "move" || type == "moveby") {
			transform.position = v;
		}
		else if (type == "scale") {
			transform.localScale = v;
		}
		else if (type == "fade") {
			Material m = GetComponent<SpriteRenderer>().material;
			Color c = m.color;
			c.a = v.x;
			m.color = c;
		}
		else if (args.ContainsKey("onupdate")) {
			target("onupdatetarget").SendMessage((string)args["onupdate"], v.x);
		}
	}

	private GameObject target(string key) {
		return args.ContainsKey(key) ? (GameObject)args[key] : gameObject;
	}

	private float ease(float t) {
		switch (easeType) {
		case EaseType.easeInQuad:
			return t * t;
		case EaseType.easeOutQuad:
			return 1 - (1 - t) * (1 - t);
		case EaseType.easeOutCirc:
			return Mathf.Sqrt(1 - (t - 1) * (t - 1));
		case EaseType.easeOutExpo:
			return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
		case EaseType.easeOutBounce:
			if (t < 1 / 2.75f) return 7.5625f * t * t;
			if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + .75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + .9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + .984375f;
		default:
			return t;
		}
	}
}
