/*
 * Instantiates the enemy object as a child of this spawner's transform.
 */
using UnityEngine;

public class SpawnController : MonoBehaviour
{
    public GameObject enemy;
    
    public void spawn()
    {
        Instantiate(this.enemy, this.gameObject.transform);
    }
}
