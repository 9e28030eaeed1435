// Stand-in for LeanTween (the tween library): a stand-in written from its callers in src/, not the
// maker's code. Its TweenDriver also runs the iTween and HOTween stand-ins.
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// easeOutExpo is iTween's default ease.
public enum LeanTweenType { linear, easeOutQuad, easeInOutSine, easeOutExpo }

public static class LeanTween {
	public static int move (GameObject go, Vector3 to, float time, Hashtable optional = null) {
		Vector3 from = go.transform.position;
		return Add(go, time, optional, k => go.transform.position = from + (to - from) * k);
	}

	// Each angle turns the short way round, as LeanTween's rotate does (a door opened to -90 closes back by 90).
	public static int rotate (GameObject go, Vector3 to, float time, Hashtable optional = null) {
		Vector3 from = go.transform.eulerAngles;
		return Add(go, time, optional, k => go.transform.eulerAngles = new Vector3(Mathf.LerpAngle(from.x, to.x, k), Mathf.LerpAngle(from.y, to.y, k), Mathf.LerpAngle(from.z, to.z, k)));
	}

	// Sends callOnUpdate(value) to go each step.
	public static int value (GameObject go, string callOnUpdate, float from, float to, float time, Hashtable optional = null) {
		return Add(go, time, optional, k => go.SendMessage(callOnUpdate, from + (to - from) * k));
	}

	public static void cancel (GameObject go) { TweenDriver.Cancel(go, -1); }
	public static void cancel (GameObject go, int id) { TweenDriver.Cancel(go, id); }

	// Options: "ease" (LeanTweenType, default linear), "onComplete" (method sent to go at the end).
	static int Add (GameObject go, float time, Hashtable optional, Action<float> apply) {
		string onComplete = optional?["onComplete"] as string;
		return TweenDriver.Add(go, time, optional?["ease"] is LeanTweenType e ? e : LeanTweenType.linear, apply,
			onComplete == null ? null : () => go.SendMessage(onComplete), null);
	}
}

// Runs every tween on a GameObject of its own, made on first use and again after a scene load destroyed it.
public class TweenDriver : MonoBehaviour {
	class Tween {
		public int id;
		public UnityEngine.Object owner;
		public float time, duration;
		public LeanTweenType ease;
		public Action<float> apply;
		public Action done, start;
	}
	static List<Tween> tweens = new List<Tween>();
	static TweenDriver driver;
	static int lastId;

	// apply gets the eased share 0..1; start runs before the first step, done after the last.
	public static int Add (UnityEngine.Object owner, float duration, LeanTweenType ease, Action<float> apply, Action done, Action start) {
		if (!driver) driver = new GameObject("TweenDriver").AddComponent<TweenDriver>();
		tweens.Add(new Tween { id = ++lastId, owner = owner, duration = duration, ease = ease, apply = apply, done = done, start = start });
		return lastId;
	}

	// id -1: every tween of go.
	public static void Cancel (GameObject go, int id) {
		tweens.RemoveAll(t => t.owner == go && (id == -1 || t.id == id));
	}

	void Update () {
		foreach (Tween t in tweens.ToArray()) {
			if (!tweens.Contains(t)) continue; // cancelled by an earlier callback
			if (!t.owner) { tweens.Remove(t); continue; }
			if (t.start != null) { t.start(); t.start = null; }
			t.time += Time.deltaTime;
			bool end = t.time >= t.duration;
			t.apply(end ? 1 : Ease(t.ease, t.time / t.duration));
			if (!end) continue;
			tweens.Remove(t);
			if (t.done != null) t.done();
		}
	}

	static float Ease (LeanTweenType ease, float k) {
		switch (ease) {
			case LeanTweenType.easeOutQuad: return k * (2 - k);
			case LeanTweenType.easeInOutSine: return (1 - Mathf.Cos(Mathf.PI * k)) / 2;
			case LeanTweenType.easeOutExpo: return 1 - (float)Math.Pow(2, -10 * k);
			default: return k;
		}
	}
}
