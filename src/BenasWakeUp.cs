using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Wakes the target's Benas on every Player entry. It has no active flag.
/// </summary>
public class BenasWakeUp : MonoBehaviour {
    public Transform target;

    private Benas benasData;

    // Use this for initialization
    void Start()
    {
        if (target)
            benasData = target.GetComponent<Benas>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player" && benasData)
        {
            benasData.WakeUp();
        }
    }
}
