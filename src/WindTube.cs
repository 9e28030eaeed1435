/*
 * Turns a trigger volume into a lift for the player. Entering or leaving the trigger registers or
 * unregisters this object with the player's WindTubesActivator, which applies the force. Toggling
 * enabled while the player is inside does the same, so the activator's list follows the switch.
 * Enable, Disable and Switch are the names listed in commandsArray. In the editor, gizmos draw the
 * volume, a state colour and its three axes.
 */
using UnityEngine;
using System;

public class WindTube : CallaNixObject
{
    public GameObject player;
    public bool isInTrigger;

    [SerializeField]
    private bool _enabled = true;
    public bool enabled
    {
        get
        {
            return _enabled;
        }
        // Setting the flag while the player is outside does nothing else, and the next
        // OnTriggerEnter reads the new state.
        set
        {
            _enabled = value;
            if (_enabled && isInTrigger)
            {
                player.GetComponent<WindTubesActivator>().AddItem(gameObject);
            }
            if (!_enabled && isInTrigger)
            {
                player.GetComponent<WindTubesActivator>().RemoveItem(gameObject);
            }
        }
    }
    /// <summary>
    /// The activator uses the tube with the highest acceleration and pushes only while the player's
    /// upward speed is below maxVelocityY.
    /// </summary>
    public float acceleration = 120;
    public float maxVelocityY = 10;

    void Awake()
    {
        commandsArray = new String[] { "Enable", "Disable", "Switch" };
    }

    void Start()
    {

    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            isInTrigger = true;
            player = other.gameObject;
            if (enabled)
            {
                player.GetComponent<WindTubesActivator>().AddItem(gameObject);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            isInTrigger = false;
            // Removal runs even when the tube is disabled; if it was never added, the activator
            // finds no match and leaves its list unchanged.
            player.GetComponent<WindTubesActivator>().RemoveItem(gameObject);
            player = null;
        }
    }

    public void Enable()
    {
       enabled = true;
    }
    public void Disable()
    {
        enabled = false;
    }
    public void Switch()
    {
        enabled = !enabled;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = enabled ? Color.green : Color.yellow;
        Gizmos.DrawCube(transform.position, new Vector3(0.3f, 0.3f, 0.3f));
        Gizmos.DrawWireCube(transform.position, transform.collider.bounds.size);
        Gizmos.color = Color.red;
        Gizmos.DrawLine(new Vector3(transform.position.x - ((BoxCollider)transform.collider).size.x / 2, transform.position.y, transform.position.z), new Vector3(transform.position.x + ((BoxCollider)transform.collider).size.x / 2, transform.position.y, transform.position.z));
        Gizmos.DrawLine(new Vector3(transform.position.x, transform.position.y - ((BoxCollider)transform.collider).size.y / 2, transform.position.z), new Vector3(transform.position.x, transform.position.y + ((BoxCollider)transform.collider).size.y / 2, transform.position.z));
        Gizmos.DrawLine(new Vector3(transform.position.x, transform.position.y, transform.position.z - ((BoxCollider)transform.collider).size.z / 2), new Vector3(transform.position.x, transform.position.y, transform.position.z + ((BoxCollider)transform.collider).size.z / 2));
    }
}
