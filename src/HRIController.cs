/*
 * A pickup that calls GiveHealth on the player with 10 when the player touches it, then destroys
 * itself.
 */
using UnityEngine;

public class HRIController : MonoBehaviour {

    private GameObject player;
    private float health = 10f;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            player = other.gameObject;
            player.GetComponent<PlayerController>().GiveHealth(health);
            // Destroying the pickup right after the call means one touch gives health only once.
            Destroy(gameObject);
        }
    }
}
