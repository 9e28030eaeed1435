using UnityEngine;
using System;

/// <summary>
/// Full-screen colour fade. A hidden object, made on first use (and again after a level load
/// destroyed it), runs the fade each frame and draws the colour at CurrentAlpha.
/// </summary>
public class ScreenFade : MonoBehaviour {

	public static event Action OnFadeBegin;
	// Progress of the running fade, 0..1.
	public static event Action<float> OnFadeUpdate;
	public static event Action OnFadeEnd;

	static ScreenFade instance;
	static float alpha;
	static Color color = Color.black;
	static float fromAlpha, toAlpha, duration, beginTime;
	static bool running, begun;
	// Counts Fade calls, so a fade started by a handler is not overrun by the one that raised it.
	static int fadeId;

	public static float CurrentAlpha {
		get { return alpha; }
		set { alpha = value; CreateInstance(); }
	}

	// After delay: OnFadeBegin, alpha from -> to over duration, then OnFadeEnd. Replaces a running
	// fade. The last argument is not used (every caller passes false).
	public static void Fade (Color fadeColor, float from, float to, float fadeDuration, float delay, bool unused) {
		CreateInstance();
		color = fadeColor;
		fromAlpha = from;
		toAlpha = to;
		duration = fadeDuration;
		beginTime = Time.time + delay;
		running = true;
		begun = false;
		fadeId++;
	}

	static void CreateInstance () {
		if (!instance) instance = new GameObject("__ScreenFade__").AddComponent<ScreenFade>();
	}

	void Update () {
		if (!running || Time.time < beginTime) return;
		int id = fadeId;
		if (!begun) {
			begun = true;
			alpha = fromAlpha;
			if (OnFadeBegin != null) OnFadeBegin();
			if (id != fadeId) return;
		}
		float t = duration > 0f ? (Time.time - beginTime) / duration : 1f;
		if (t < 1f) {
			alpha = Mathf.Lerp(fromAlpha, toAlpha, t);
			if (OnFadeUpdate != null) OnFadeUpdate(t);
		} else {
			alpha = toAlpha;
			running = false;
			if (OnFadeEnd != null) OnFadeEnd();
		}
	}

	void OnGUI () {
		if (alpha <= 0f) return;
		GUI.color = new Color(color.r, color.g, color.b, alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
	}
}
