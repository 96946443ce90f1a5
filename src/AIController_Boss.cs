/*
 * Runs a boss enemy as a small state machine in which each State has its own coroutine.
 * ChangeStates stops whatever coroutine is running before it starts the one for the new state, so
 * only one behaviour loop runs at a time. Trigger enter and exit switch between Attack and Chase,
 * and Wait hands over to Chase once the player comes within 8 units. Once stage is 2, Update also
 * forces Shoot when a 5-unit ray from shooter hits the player, and it spawns an extra enemy every
 * spawnRate seconds. Oof lowers health, moves the boss to stage 2 at half health, and on death
 * sets PlayerController.end, updates the room count and the OutOfBounds flags, then destroys the
 * boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.AI;
using UnityEngine.UI;
using System;

public class AIController_Boss : MonoBehaviour
{
    public enum State
    {
        Chase,
        Attack,
        Shoot,
        Wait
    }

    public State currentState;
    public GameObject[] enemySpawns;
    public GameObject bullet;
    public Transform shooter;
    
    public bool dead;
    public int health, damage; 
    /// <summary>
    /// Starts at 1 and becomes 2 once health falls to half of maxHealth; stage 2 turns on the
    /// shooting check and enemy spawning in Update.
    /// </summary>
    public int stage;

    GameObject player;
    GameObject room;
    Transform playerT;
    RaycastHit check;
    NavMeshAgent agent;
    Slider slider;
    PauseController pause;
    ResultController results;
    OutOfBounds oob;
    /// <summary>
    /// Time.time after which the next stage-2 spawn may happen; it starts at 0, so the first frame
    /// in stage 2 spawns at once.
    /// </summary>
    private float nextSpawn;
    private float spawnRate = 5f;
    /// <summary>
    /// Full health as set in the inspector; it is used as the slider maximum and for the
    /// half-health test in Oof.
    /// </summary>
    private int maxHealth;

    public AudioSource audioSource;
    public AudioClip discord;
    public AudioClip goku;
    public AudioClip yoda;

    private void Awake()
    {
        // Awake runs before Start and before any Oof, so this records the starting health before
        // any damage.
        maxHealth = health;
    }

    private void Start() 
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerT = player.GetComponent<Transform>();
        agent = GetComponent<NavMeshAgent>();
        ChangeStates(State.Wait);
        stage = 1;
        results = GameObject.FindGameObjectWithTag("MenuManager").GetComponent<ResultController>();
        pause = GameObject.FindGameObjectWithTag("MenuManager").GetComponent<PauseController>();
        oob = GameObject.FindGameObjectWithTag("Out Of Bounds").GetComponent<OutOfBounds>();
        pause.BossSliderOff();
        // The nearest Room at spawn; its enemyCount is lowered when the boss dies.
        room = FindClosestRoom();
    }

    private void Update()
    {
        if (Physics.Raycast(shooter.position, shooter.forward, out check, 5f) && stage == 2)
        {
            if (check.collider.gameObject.CompareTag("Player"))
            {
                // Without this guard, each frame would restart AI_Shoot and its wait, so it would
                // keep firing its first bullet and never reach a later one.
                if (currentState != State.Shoot)
                {
                    ChangeStates(State.Shoot);
                }
            }
        }

        if (stage == 2 && Time.time > nextSpawn)
        {
            // For example, a spawn at time 12.3 with spawnRate 5 sets the next spawn for after
            // 17.3.
            nextSpawn = Time.time + spawnRate;
            SpawnEnemy();
        }

        // Within 15 units the slider is switched on and refreshed each frame; nothing here
        // switches it off when the player moves away again.
        if (Vector3.Distance(playerT.position, gameObject.transform.position) <= 15f)
        {
            pause.BossSliderOn();
            slider = GameObject.FindGameObjectWithTag("BossSlider").GetComponent<Slider>();
            slider.maxValue = maxHealth;
            slider.value = health;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // Entering the trigger interrupts any state, Shoot included.
            ChangeStates(State.Attack);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            ChangeStates(State.Chase);
        }
    }

    /// <summary>
    /// Sets currentState first, because every loop tests it, then stops all coroutines and starts
    /// the new one by name. When a coroutine calls this on itself, it runs on to its next yield and
    /// then stops.
    /// </summary>
    private void ChangeStates(State current)
    {
        if (current == State.Attack)
        {
            currentState = State.Attack;
            StopAllCoroutines();
            StartCoroutine("AI_Attack");
        }
        else if (current == State.Chase)
        {
            currentState = State.Chase;
            StopAllCoroutines();
            StartCoroutine("AI_Chase");
        }
        else if (current == State.Shoot)
        {
            currentState = State.Shoot;
            StopAllCoroutines();
            StartCoroutine("AI_Shoot");
        }
        else if (current == State.Wait)
        {
            currentState = State.Wait;
            StopAllCoroutines();
            StartCoroutine("AI_Wait");
        }
    }

    public void Oof(int damage)
    {
        health -= damage;
        // The slider is only found in Update once the player comes within 15 units; a hit from
        // farther away leaves it to that refresh.
        if (slider != null)
        {
            slider.value = health;
        }
        // This uses integer division: with maxHealth 25 the threshold is 12, so stage 2 starts at
        // health 12 or below.
        if (health <= maxHealth/2)
        {
            stage = 2;
        }
        if (health <= 0)
        {
            // These static flags are read by other scripts; the room count must be lowered before
            // Destroy, while room is still reachable.
            PlayerController.end = true;
            pause.BossSliderOff(); 
            room.GetComponent<RoomController>().enemyCount--;
            OutOfBounds.isEnemyBoss = true;
            OutOfBounds.enemyNeedDieSFX = true;
            Destroy(gameObject);
        }
    }
    
    void SpawnEnemy()
    {
        // The int Range excludes its upper bound and gives 0 to 3, so enemySpawns needs at least
        // four entries.
        int enemyType = UnityEngine.Random.Range(0, 4);
        GameObject enemySpawn = enemySpawns[enemyType];
        enemySpawn.GetComponent<SpawnController>().spawn();
        audioSource.clip = goku;
        audioSource.volume = 0.5f;
        audioSource.Play();
    }

    /// <summary>
    /// Sends the agent to the player's current position every 0.2 s while in Chase; an exception
    /// from SetDestination is swallowed so the loop keeps running.
    /// </summary>
    private IEnumerator AI_Chase()
    {
        while (currentState == State.Chase && player != null && !dead)
        {
            try
            {
                agent.SetDestination(playerT.position);
            }
            catch (Exception ex)
            {
            }

            yield return new WaitForSeconds(0.2f);
        }
        yield return null;
    }

    /// <summary>
    /// Turns toward the player once, then deals damage at once and again every 0.5 s for as long as
    /// the state stays Attack.
    /// </summary>
    private IEnumerator AI_Attack()
    {
        try
        {
            agent.SetDestination(playerT.position);
        }
        catch (Exception ex)
        {
        }
        transform.LookAt(player.transform.position);
        while (currentState == State.Attack && player != null && !dead)
        {
            audioSource.clip = discord;
            audioSource.Play();
            player.GetComponent<PlayerController>().TakeDamage(damage);

            yield return new WaitForSeconds(0.5f);
        }
        yield return null;
    }

    private IEnumerator AI_Shoot()
    {
        try
        {
            agent.SetDestination(playerT.position);
        }
        catch (Exception ex)
        {
        }
        // Fires every 0.1 s while the 5-unit ray hits the player. If the ray hits nothing, the
        // loop ends and the boss goes back to Chase.
        while (Physics.Raycast(shooter.position, shooter.forward, out check, 5f) && player != null && !dead)
        {
            if (check.collider.gameObject.CompareTag("Player"))
            {
                GameObject temp = Instantiate(bullet, shooter.position, shooter.rotation);
                temp.GetComponent<BulletController>().enemy = this.gameObject;
            }
            else
            {
                ChangeStates(State.Chase);
            }

            yield return new WaitForSeconds(0.1f);
        }
        ChangeStates(State.Chase);
        yield return null;
    }

    /// <summary>
    /// Keeps the agent stopped while the player is 8 or more units away. Inside that range it
    /// switches to Chase, and it clears isStopped after AI_Chase has already set its first
    /// destination.
    /// </summary>
    private IEnumerator AI_Wait()
    {
        while (currentState == State.Wait && player != null)
        {
            if (Vector3.Distance(gameObject.transform.position, playerT.position) >= 8f)
            {
                agent.isStopped = true;
            }
            else
            {
                ChangeStates(State.Chase);
                agent.isStopped = false;
            }
            yield return new WaitForSeconds(0.2f);
        }
        yield return null;
    }
    /// <summary>
    /// Compares squared distances, which keeps the same order without a square root. Returns null
    /// when no object is tagged Room, and on a tie it keeps the first one found.
    /// </summary>
    public GameObject FindClosestRoom()
    {
        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag("Room");
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;
        GameObject closest = null;
        foreach (GameObject go in gos)
        {
            Vector3 diff = go.transform.position - position;
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closest = go;
                distance = curDistance;
            }
        }
        return closest;
    }
}
