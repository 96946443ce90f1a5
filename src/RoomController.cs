/*
 * Sets up one room: it locks boss doors, unlocks plain ones, spawns an enemy at each spawner and
 * adds those enemies to the player's total. Update unlocks every door once the player's kill count
 * equals that total.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomController : MonoBehaviour
{
    public GameObject[] doors;
    public GameObject[] enemySpawners;
    public int enemyCount;
    private GameObject player;
    private List<GameObject> enemies = new List<GameObject>();
    
    // Start is called before the first frame update
    void Start()
    {
        this.player = GameObject.FindGameObjectWithTag("Player");
        this.enemyCount = 0;
        foreach (GameObject door in doors)
        {
            // Inactive doors are skipped, and doors with other tags keep their current state.
            if (door.activeSelf && door.tag == "Boss Room")
            {
                door.GetComponent<DoorController>().Lock();
                door.GetComponent<DoorController>().currentColor = Color.red;
            } else if (door.activeSelf && door.tag == "Untagged")
            {
                door.GetComponent<DoorController>().Unlock();
                door.GetComponent<DoorController>().currentColor = Color.green;
            }
                
        }

        foreach (GameObject enemySpawner in enemySpawners)
        {
            enemySpawner.GetComponent<SpawnController>().spawn();
            // enemyCount counts every spawner, active or not. The player's total counts only
            // active spawners outside boss rooms, so boss enemies never keep doors shut.
            this.enemyCount++;
            if (this.gameObject.tag != "Boss Room")
            {
                if (enemySpawner.activeSelf)
                {
                    this.player.GetComponent<PlayerController>().totalEnemies++;
                }
            }
            // This stores the spawner's enemy field, not the spawned copy, because spawn returns
            // nothing.
            this.enemies.Add(enemySpawner.GetComponent<SpawnController>().enemy);
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // totalEnemies adds up the counts from every room's Start, so the doors open only when
        // kills across all rooms reach that sum. Unlock is then called on every frame.
        if (player.GetComponent<PlayerController>().enemiesKilled ==
            player.GetComponent<PlayerController>().totalEnemies)
        {
            foreach (GameObject door in doors)
            {
                door.GetComponent<DoorController>().Unlock();
            }        
        }
    }
}
