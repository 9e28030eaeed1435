/*
 * A coin that a Player-tagged collider picks up. Pickup adds to the shared score, plays the
 * player's coin sound and flies the coin up and away before destroying it. Drop runs the reverse:
 * it spends a point, shows the coin at the player and flies it off before deactivating it. The
 * child rotations run only while the coin is visible.
 */
using UnityEngine;
using Holoville.HOTween;

public class Coin : MonoBehaviour
{
    public enum axisEnum { X, Z };
    public axisEnum activeAxis;
    public bool positiveDirection = true;

    public GameObject dust;
    public GameObject sphere;

    // Use this for initialization
    void Start()
    {
        // Rotation starts off; OnBecameVisible turns it on.
        DisableRotation();
    }

    void OnBecameVisible()
    {
        EnableRotation();
    }

    void OnBecameInvisible()
    {
        DisableRotation();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            if (gameObject.GetComponent<CircularMovement>() != null)
                gameObject.GetComponent<CircularMovement>().ExecuteCommand("Stop", null);

            // Turning off the collider stops the flying coin from scoring again.
            gameObject.collider.enabled = false;

            Vector3 pos;

            if (activeAxis == axisEnum.X)
            {
                // On the X axis the coin backs off along z. For example, with positiveDirection
                // true it ends 3 up and at z - 5.
                pos = new Vector3(transform.position.x, transform.position.y + 3.0f, transform.position.z - 5.0f * BoolToDirection(positiveDirection));
            }
            else
            {
                pos = new Vector3(transform.position.x + 5.0f * BoolToDirection(positiveDirection), transform.position.y + 3.0f, transform.position.z);
            }

            HOTween.To(transform, 0.5f, "position", pos);
            // The destroy at 0.45 s comes just before the 0.5 s tween ends.
            Destroy(gameObject, 0.45f);

            Registry.score++;

            col.gameObject.GetComponent<BotCtrl>().PlayCoinAudio();
        }
    }

    private void DisableRotation()
    {
        if (dust && dust.GetComponent<Rotate>())
        {
            dust.GetComponent<Rotate>().enabled = false;
        }
        if (sphere && sphere.GetComponent<Rotate>())
        {
            sphere.GetComponent<Rotate>().enabled = false;
        }
    }

    private void EnableRotation()
    {
        if (dust && dust.GetComponent<Rotate>())
        {
            dust.GetComponent<Rotate>().enabled = true;
        }
        if (sphere && sphere.GetComponent<Rotate>())
        {
            sphere.GetComponent<Rotate>().enabled = true;
        }
    }

    public void Drop(bool toLeft)
    {
        // At zero score nothing happens.
        if (Registry.score > 0)
        {
            Registry.score--;

            // Any moveAxis other than "X" maps to Z.
            activeAxis = Registry.player.GetComponent<BotCtrl>().moveAxis == "X" ? axisEnum.X : axisEnum.Z;
            positiveDirection = Registry.player.GetComponent<BotCtrl>().positiveDirection;

            transform.position = Registry.player.transform.position + new Vector3(0.0f, 1.0f, 0.0f);

            gameObject.SetActive(true);

            Vector3 dest;

            if (activeAxis == axisEnum.X)
            {
                // toLeft true moves +1 on x, and the coin backs off 2 along z against the player's
                // direction.
                dest = new Vector3(transform.position.x + 1 * BoolToDirection(toLeft), transform.position.y + 1.5f, transform.position.z - 2.0f * BoolToDirection(positiveDirection));
            }
            else
            {
                dest = new Vector3(transform.position.x + 2.0f * BoolToDirection(positiveDirection), transform.position.y + 1.5f, transform.position.z + 1 * BoolToDirection(toLeft));
            }

            HOTween.To(transform, 0.35f, "position", dest);
            // Deactivates just before the 0.35 s tween finishes.
            Invoke("Disable", 0.325f);

            Registry.player.GetComponent<BotCtrl>().PlayCoinAudio();
        }
    }

    void Disable()
    {
        gameObject.SetActive(false);
    }

    int BoolToDirection(bool param)
    {
        // true maps to 1 and false to -1, giving the sign of each offset.
        return param ? 1 : -1;
    }
}
