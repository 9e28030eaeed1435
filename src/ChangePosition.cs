/*
 * Moves objects that enter this trigger, either by an offset from where they are or to a fixed
 * world position. An object qualifies when it is the assigned target or carries targetTag. With
 * tweening on and a "Player" tag, the object is re-tagged, hidden, made a gravity-free trigger and
 * moved by LeanTween. A delayed FinishedTweening call then restores it. Otherwise the transform is
 * set at once. tweenedPlayer carries the object from the trigger call to that delayed restore.
 */
using UnityEngine;
using System.Collections;

public class ChangePosition : MonoBehaviour {
	
	public GameObject target;
	public string targetTag = "Player";
	public Vector3 newPosition;
	public bool relativePosition = true;
	public bool tweenTarget = false;
	public float tweenTime = 1f;
	/// <summary>
	/// Ease settings for every LeanTween.move here; they are built in Start, so tweens rely on
	/// Start having run.
	/// </summary>
	private Hashtable optional;
	private GameObject tweenedPlayer;
    /// <summary>
    /// Extra wait before restoring the player; controls are disabled for tweenTime plus this, e.g.
    /// 1 + 0.15 = 1.15 s.
    /// </summary>
    private float DELAY_TIME_AFTER_TWEEN = 0.15f;
	
	void Start () {
        optional = new Hashtable();
        optional.Add("ease", LeanTweenType.easeOutQuad);
	}
	
	void Update () {

	}
	
	void OnTriggerEnter(Collider col)
	{	
		GameObject col_go = col.gameObject;
		if(CheckTarget(col_go)) {
			// In relative mode with tweening, the player is hidden and frozen while tweened by the
			// offset, then brought back as in the absolute branch.
			if(relativePosition) {
                if (tweenTarget && col_go.tag == "Player")
                {
                    // Kept because FinishedTweening, run by Invoke, takes no argument.
                    tweenedPlayer = col_go;
                    DisablePlayer(col_go);
                    // Target comes from the position at entry, e.g. (2,0,0) plus offset (0,3,0)
                    // gives (2,3,0).
                    LeanTween.move(col_go, col_go.transform.position + newPosition, tweenTime, optional);
                    Invoke ("FinishedTweening", tweenTime + DELAY_TIME_AFTER_TWEEN);
                }
                else
                    col_go.transform.position += newPosition;
			}
			else {
                if (tweenTarget && col_go.tag == "Player")
                {
                    tweenedPlayer = col_go;
                    DisablePlayer(col_go);
                    LeanTween.move(col_go, newPosition, tweenTime, optional);
                    Invoke ("FinishedTweening", tweenTime + DELAY_TIME_AFTER_TWEEN);
                }
                else
				    col_go.transform.position = newPosition;
			}
		}
	}
	
	void FinishedTweening() {
        EnablePlayer(tweenedPlayer);
        tweenedPlayer = null;
	}

    bool CheckTarget(GameObject go) {
		bool check = false;
		// Either match is enough, so an empty target still lets tagged objects through.
		if(go == target || go.tag == targetTag) {
			check = true;
		}
		return check;
    }

    void DisablePlayer(GameObject go)
    {
        // While re-tagged, checks for "Player" here no longer match the moving object.
        go.tag = "Invisible";
        if (go.rigidbody)
            go.rigidbody.useGravity = false;
        // As a trigger the collider passes through geometry during the move.
        if (go.collider)
            go.collider.isTrigger = true;
        // Requires a BotCtrl component on the object.
        go.GetComponent<BotCtrl>().DisableControls(tweenTime + DELAY_TIME_AFTER_TWEEN);
        go.GetComponent<BotCtrl>().show(false);
    }

    void EnablePlayer(GameObject go)
    {
        // Always restores the "Player" tag, whatever DisablePlayer replaced.
        go.tag = "Player";
        if (go.rigidbody)
            go.rigidbody.useGravity = true;
        if (go.collider)
            go.collider.isTrigger = false;
        go.GetComponent<BotCtrl>().show(true);
    }
	
	void OnDrawGizmos() {
		Gizmos.color = Color.cyan;
		Gizmos.DrawCube(transform.position, new Vector3(0.3f, 0.3f, 0.3f));
		Gizmos.DrawWireCube(transform.position, transform.collider.bounds.size);
		// The gizmo reads newPosition the same way the trigger does.
		if(relativePosition) {
			Gizmos.DrawLine(transform.position, transform.position + newPosition);
			Gizmos.DrawSphere(transform.position + newPosition, 0.25f);
		}
		else {
			Gizmos.DrawLine(transform.position, newPosition);
			Gizmos.DrawSphere(newPosition, 0.25f);
		}
		
	}
}
