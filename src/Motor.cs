/*
 * Runs a motor. Open tweens the object from its start position by the offset in a CommandData
 * component and spins its gears forward; Close tweens it back and spins them in reverse. Start
 * records the start position, the tween time and each gear's base Rotate speed. OnCompleteTween,
 * named in the tween options, stops the gears when a move finishes.
 */
using UnityEngine;
using System.Collections;

public class Motor : CallaNixObject {

    // ------------- My variables ----------------
    public GameObject[] gears = new GameObject[4];
    private float[] gearSpeed = new float[4];
    private int index = 0;
    private Vector3 initialPos;
    private CommandData commData;
	private bool on = false;
    private float tweenTime;
    private Hashtable optional;
	// -------------------------------------------

	void Awake () {
		commandsArray = new string[] {"Open", "Close", "Switch"};
        optional = new Hashtable();
        optional.Add("ease", LeanTweenType.linear);
        // LeanTween calls the method with this name when a move completes.
        optional.Add("onComplete", "OnCompleteTween");
	}

	void Start () {
        initialPos = transform.position;
        commData = gameObject.GetComponent<CommandData>();
        if (commData)
            tweenTime = commData.tweenTime;
        else
            Debug.LogWarning("CommandData component not found on '" + gameObject.name + "'");

        // Each gears entry must be assigned and carry Rotate; gearSpeed is filled in the same
        // order, four slots.
        foreach (GameObject g in gears)
        {
            gearSpeed[index] = g.GetComponent<Rotate>().timeSec.x;
            index++;
        }
	}
	
	void Update () {
	}
	
	// ---------------------------------
	public void Open() {
        if (commData)
        {
            // Cancelling first lets a reversal start from wherever the object is now.
            LeanTween.cancel(gameObject);
            // With a zero offset no tween runs, so OnCompleteTween never stops the gears.
            if (commData.position != Vector3.zero)
            {
                Vector3 openPos = initialPos + commData.position;
                LeanTween.move(gameObject, openPos, tweenTime, optional);
            }
        }
		// Set before GearsOn, which reads this field for direction.
		on = true;
        GearsOn(true);
	}
	
	public void Close() {
        if (commData)
        {
            LeanTween.cancel(gameObject);
            if (commData.position != Vector3.zero)
            {
                LeanTween.move(gameObject, initialPos, tweenTime, optional);
            }
        }
		on = false;
        GearsOn(false);
	}
	
	public void Switch() {
		if (on)
			Close();
		else 
			Open();			
	}
	// ---------------------------------
	
	private void OnCompleteTween()
    {
        foreach (GameObject g in gears)
        {
            g.GetComponent<Rotate>().play = false;
        }
    }

    private void GearsOn(bool activate)
    {
        index = 0;
        foreach (GameObject g in gears)
        {
            g.GetComponent<Rotate>().play = true;
            // Speed sign follows on: a base of 2 gives 2 when on and -2 when off.
            g.GetComponent<Rotate>().timeSec = new Vector3(gearSpeed[index] * BoolToDirection(on), 0, 0);
            index++;
        }
    }

    private int BoolToDirection(bool param)
    {
        if (param)
            return 1;
        else
            return -1;
    }
}
