// Stand-in for the virtual controls kit (on-screen buttons and analog stick): a stand-in written from
// its callers in src/, not the maker's code. The touch screen is a device, so the host presses and
// releases buttons (Press/Release) and sets the stick's axes.
using UnityEngine;
using System.Collections.Generic;

// A control is found by the vcName the scene gives it.
public class VCControl : MonoBehaviour {
	public string vcName;
	static List<VCControl> all = new List<VCControl>();

	void Awake () { all.Add(this); }
	void OnDestroy () { all.Remove(this); }

	protected static T Find<T> (string name) where T : VCControl {
		return all.Find(c => c && c.vcName == name && c is T) as T;
	}
}

public class VCButtonBase : VCControl {
	public bool PressBeganThisFrame { get; set; }
	public bool PressEndedThisFrame { get; private set; }
	public float HoldTime { get; private set; }
	bool held;

	public static VCButtonBase GetInstance (string name) { return Find<VCButtonBase>(name); }

	// Called between frames: the next frame sees the press begin or end. A hidden button or a disabled collider
	// takes no touch.
	public void Press () { if (!held && gameObject.activeInHierarchy && (!collider || collider.enabled)) PressBeganThisFrame = held = true; }
	public void Release () { if (held) { held = false; PressEndedThisFrame = true; HoldTime = 0; } }

	// After every Update and FixedUpdate of the frame has read them.
	void LateUpdate () {
		PressBeganThisFrame = PressEndedThisFrame = false;
		if (held) HoldTime += Time.deltaTime;
	}
	// A button hidden while pressed reports no press (its LateUpdate no longer runs to clear it).
	void OnDisable () { PressBeganThisFrame = PressEndedThisFrame = held = false; HoldTime = 0; }
}

public class VCButtonWithBehaviours : VCButtonBase {
	public GameObject upStateObject, pressedStateObject;
}

public class VCAnalogJoystickBase : VCControl {
	public float AxisX { get; set; }
	public float AxisY { get; set; }

	public static VCAnalogJoystickBase GetInstance (string name) { return Find<VCAnalogJoystickBase>(name); }
}
