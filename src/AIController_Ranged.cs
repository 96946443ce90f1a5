/*
 * Runs a ranged enemy as a state machine: Wait, Chase, melee Attack inside its trigger, and Shoot.
 * Each state has one coroutine, started by ChangeStates after it stops the running one. Every
 * frame Update casts an 8-unit ray from shooter and switches to Shoot when the ray hits the
 * player, but AI_Shoot keeps firing only while its own 5-unit ray hits something. With the player
 * between 5 and 8 units away, AI_Shoot can drop straight back to Chase, and Update then switches
 * it to Shoot again. Death handling matches the melee enemy: a possible health drop, the
 * OutOfBounds flags, the room count and the kill count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.AI;

using System;

public class AIController_Ranged : Enemy
{
    public enum State
    {
        Chase,
        Attack,
        Shoot,
        Wait
    }

    public State currentState;
    public GameObject bullet;
    public Transform shooter;
    public int health, damage;

    GameObject player;
    GameObject room;
    Transform playerT;
    /// <summary>
    /// Filled by each raycast; Update and AI_Shoot share it.
    /// </summary>
    RaycastHit check;
    NavMeshAgent agent;

    public AudioSource audioSource;
    public AudioClip smack;
    public AudioClip pew;
    public AudioClip wilhelmScream;

    private void Start() 
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerT = player.GetComponent<Transform>();
        agent = GetComponent<NavMeshAgent>();
        ChangeStates(State.Wait);
        room = FindClosestRoom();
    }

    private void Update()
    {
        // This 8-unit range decides when shooting starts, while the loop in AI_Shoot uses 5 units.
        if (Physics.Raycast(shooter.position, shooter.forward, out check, 8f))
        {
            if (check.collider.gameObject.CompareTag("Player"))
            {
                // Skips the switch when already shooting, so the coroutine and its 0.35 s wait are
                // not restarted every frame.
                if (currentState != State.Shoot)
                {
                    ChangeStates(State.Shoot);
                }
            }
        }
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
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

    /// <summary>
    /// Each call subtracts damage; at 0 or below the enemy may drop a pickup, updates the shared
    /// counters and destroys itself.
    /// </summary>
    public void Oof(int damage)
    {
        health -= damage;
        if (health <= 0)
        {
            DropHRI();
            OutOfBounds.isEnemyBoss = false;
            OutOfBounds.enemyNeedDieSFX = true;
            room.GetComponent<RoomController>().enemyCount--;
            player.GetComponent<PlayerController>().enemiesKilled++;
            Destroy(gameObject);
        }
    }

    private IEnumerator AI_Chase()
    {
        while (currentState == State.Chase && player != null)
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
    /// Faces the player once, then deals damage at once and every 0.5 s while the state stays
    /// Attack.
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
        while (currentState == State.Attack && player != null)
        {
            audioSource.clip = smack;
            audioSource.Play();
            player.GetComponent<PlayerController>().TakeDamage(damage);

            yield return new WaitForSeconds(0.5f);
        }
        yield return null;
    }

    /// <summary>
    /// While the ray hits the player, each pass holds the agent at its own position, fires a
    /// bullet, plays the shot sound and re-aims with LookAt both before and after the 0.35 s wait.
    /// </summary>
    private IEnumerator AI_Shoot()
    {
        try
        {
            agent.SetDestination(playerT.position);
        }
        catch(Exception ex)
        {
        }
        transform.LookAt(player.transform.position);
        while (Physics.Raycast(shooter.position, shooter.forward, out check, 5f) && player != null)
        {
            if (check.collider.gameObject.CompareTag("Player"))
            {
                // Setting the destination to its own position stops the enemy moving while it
                // fires.
                agent.SetDestination(gameObject.transform.position);
                GameObject temp = Instantiate(bullet, shooter.position, shooter.rotation);
                // Stores the firing enemy on the bullet.
                temp.GetComponent<BulletController>().enemy = this.gameObject;
                audioSource.clip = pew;
                audioSource.Play();
                transform.LookAt(player.transform.position);
            }
            else
            {
                transform.LookAt(player.transform.position);
                // Something stands between, so chase instead; this stops the loop at its yield.
                ChangeStates(State.Chase);
            }

            yield return new WaitForSeconds(0.35f);
            transform.LookAt(player.transform.position);
        }
        // Reached when the ray hits nothing within 5 units; the enemy goes back to chasing.
        ChangeStates(State.Chase);
        yield return null;
    }

    /// <summary>
    /// Keeps the agent stopped until the player is within 8 units, then starts the chase and lets
    /// the agent move again.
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
    /// Returns the nearest Room-tagged object by squared distance, or null if none exists.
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
