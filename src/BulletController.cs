/*
 * Moves a projectile along its facing at speed 4. On hitting the player it deals 3 damage and is
 * destroyed; it is also destroyed on hitting anything other than a bullet or an enemy tag.
 */
using UnityEngine;

public class BulletController : MonoBehaviour {

    public GameObject enemy;

    private Rigidbody rb;
    Vector3 direction;
    private int speed = 4;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        direction = GetComponent<Transform>().forward;
        rb.velocity = speed * direction;
    }

    private void FixedUpdate()
    {
        // Forward is read again each physics step, so the velocity always follows the current
        // facing at speed 4, whatever changed it.
        direction = GetComponent<Transform>().forward;
        rb.velocity = speed * direction;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            collision.gameObject.GetComponent<PlayerController>().TakeDamage(3);
            Die();
        }
        else if (!collision.gameObject.CompareTag("Bullet") && !collision.gameObject.CompareTag("Enemy_Boss") && !collision.gameObject.CompareTag("Enemy_Melee") && !collision.gameObject.CompareTag("Enemy_Ranged"))
        {
            // Bullets pass through other bullets and all three enemy tags, so they are not
            // destroyed on the enemy that fired them.
            Die();
        }
    }

    private void Die()
    {
        Destroy(gameObject);
    }
}
