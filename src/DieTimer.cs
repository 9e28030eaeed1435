using UnityEngine;

public class DieTimer : MonoBehaviour
{
    float m_fTimer;
    public float SecondsToDie = 10;
	// Use this for initialization
	void Start ()
    {
        m_fTimer = 0;
	}
	
	// Update is called once per frame
	void Update ()
    {
        m_fTimer += Time.deltaTime;
        // Strictly greater, so a SecondsToDie of zero or less destroys on the first frame.
        if (m_fTimer > SecondsToDie)
            Destroy(gameObject);
	}
}
