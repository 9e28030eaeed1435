// Stand-in for iTween (the tween library): a stand-in written from its callers in src/, not the
// maker's code. Runs on the TweenDriver in LeanTween.cs.
using UnityEngine;
using System.Collections;

public static class iTween {
	public static Hashtable Hash (params object[] args) {
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	// Tweens a float "from" -> "to" over "time" with iTween's default ease, sending "onstart",
	// "onupdate" (with the value) and "oncomplete" to go by name.
	public static void ValueTo (GameObject go, Hashtable args) {
		float from = (float)args["from"], to = (float)args["to"];
		TweenDriver.Add(go, (float)args["time"], LeanTweenType.easeOutExpo,
			k => Send(go, args["onupdate"], from + (to - from) * k),
			() => Send(go, args["oncomplete"], null), () => Send(go, args["onstart"], null));
	}

	static void Send (GameObject go, object method, object value) {
		if (method != null) go.SendMessage((string)method, value);
	}
}
