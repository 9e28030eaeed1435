/*
 * Tracks the wind tubes the player is inside, up to the array's length, and lifts the rigidbody
 * using the strongest one. Each add or remove reruns ChangeTube, which picks the active tube and
 * sets the BotCtrl tunnel flag. FixedUpdate then pushes upward with that tube's settings.
 */
using UnityEngine;

public class WindTubesActivator : MonoBehaviour
{
    public GameObject[] tubes = new GameObject[5];
    public GameObject activeTube;
    public int itemsCount;

    void Awake()
    {
        for (int i = 0; i < tubes.Length; i++)
        {
            tubes[i] = null;
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    void FixedUpdate()
    {
        if (activeTube)
        {
            if (rigidbody.velocity.y < activeTube.GetComponent<WindTube>().maxVelocityY)
            {
                // With acceleration 120 and a fixed step of 0.02 s, the force is 120 × 50 × 0.02 =
                // 120 per step.
                rigidbody.AddForce(Vector3.up * activeTube.GetComponent<WindTube>().acceleration * 50 * Time.fixedDeltaTime);
            }
        }
    }

    public void AddItem(GameObject item)
    {
        // When every slot is full the tube is not stored, but the active tube is still recomputed.
        if (itemsCount < tubes.Length)
        {
            tubes[itemsCount] = item;
            itemsCount++;
        }
        ChangeTube();
    }

    public void RemoveItem(GameObject item)
    {
        bool found = false;
        // Entries after the match shift one slot left and the last used slot is cleared, so the
        // used part stays packed and in order.
        for (int i = 0; i < itemsCount; i++)
        {
            if (item == tubes[i] && !found)
            {
                found = true;
            }
            if (found)
            {
                if (i == itemsCount - 1)
                {
                    tubes[i] = null;
                }
                else
                {
                    tubes[i] = tubes[i + 1];
                }
            }
        }
        if (found)
        {
            itemsCount--;
            ChangeTube();
        }
    }

    public bool ItemExists(GameObject item)
    {
        bool result = false;
        for (int i = 0; i < itemsCount; i++)
        {
            if (item == tubes[i])
            {
                result = true;
                break;
            }
        }
        return result;
    }

    void ChangeTube()
    {
        float maxAcceleration = 0;
        int maxAccelerationIndex = 0;
        for (int i = 0; i < itemsCount; i++)
        {
            // Strictly greater keeps the first of equal tubes, and if no acceleration exceeds
            // zero, index 0 wins.
            if (tubes[i].GetComponent<WindTube>().acceleration > maxAcceleration)
            {
                maxAcceleration = tubes[i].GetComponent<WindTube>().acceleration;
                maxAccelerationIndex = i;
            }
        }
        activeTube = itemsCount > 0 ? tubes[maxAccelerationIndex] : null;
        gameObject.GetComponent<BotCtrl>().isInTunnel = itemsCount > 0;
    }
}
