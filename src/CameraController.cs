/*
 * Keeps the camera at the offset from the player that it had at Start. LateUpdate runs after every
 * Update, so the camera uses the player's position from this same frame.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    private Vector3 offset;
    public Transform player;

    void Start()
    {
        offset = player.position - transform.position;
    }
    void LateUpdate()
    {
        transform.position = player.position - offset;
    }
}
