// Stand-in for HOTween (the tween library): a stand-in written from its callers in src/, not the
// maker's code. Runs on the TweenDriver in LeanTween.cs.
using UnityEngine;
using System.Reflection;

namespace Holoville.HOTween {
	public static class HOTween {
		// Tweens target's float or Vector3 field or property to endValue with HOTween's default ease.
		public static void To (object target, float duration, string property, object endValue) {
			PropertyInfo p = target.GetType().GetProperty(property);
			FieldInfo f = target.GetType().GetField(property);
			object from = p != null ? p.GetValue(target) : f.GetValue(target);
			TweenDriver.Add(target as Object, duration, LeanTweenType.easeOutQuad, k => {
				object v = from is Vector3 a ? a + ((Vector3)endValue - a) * k : (object)((float)from + ((float)endValue - (float)from) * k);
				if (p != null) p.SetValue(target, v); else f.SetValue(target, v);
			}, null, null);
		}
	}
}
