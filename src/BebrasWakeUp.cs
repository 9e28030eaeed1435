/*
 * Passes a wake-up to the Bebras component on the target, either when a Player-tagged collider
 * enters this trigger or through the public WakeUp call.
 */
using UnityEngine;

public class BebrasWakeUp : MonoBehaviour
{
    public Transform target;
    public bool active = true;
    private Bebras bebrasData;

    // Use this for initialization
    void Start()
    {
        if (target)
            bebrasData = target.GetComponent<Bebras>();
    }

    void OnTriggerEnter(Collider col)
    {
        // The active flag gates only this trigger path; the public WakeUp ignores it.
        if (col.gameObject.tag == "Player" && active && bebrasData)
        {
            bebrasData.WakeUp();
        }
    }

    public void WakeUp()
    {
        if (bebrasData)
        {
            bebrasData.WakeUp();
        }
    }
}
