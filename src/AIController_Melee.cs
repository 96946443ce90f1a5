/*
 * Runs a melee enemy as a state machine with three states, each backed by one coroutine;
 * ChangeStates stops the running coroutine before it starts the next one. The enemy waits until
 * the player is within 8 units, then chases, attacks while the player is inside its trigger, and
 * goes back to chasing when the player leaves. On death Oof may drop a health pickup through
 * Enemy.DropHRI, sets the OutOfBounds flags, and lowers the room's enemy count before it raises
 * the player's kill count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.AI;
using System;

public class AIController_Melee : Enemy
{
    public enum State
    {
        Chase,
        Attack,
        Wait
    }

    public State currentState;
    /// <summary>
    /// health is lowered by Oof with no lower bound; any value of 0 or below counts as death.
    /// </summary>
    public int health, damage;

    GameObject player;
    GameObject room;
    Transform playerT;
    NavMeshAgent agent;

    public AudioSource audioSource;
    public AudioClip smack;
    public AudioClip wilhelmScream;

    private void Start() 
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerT = player.GetComponent<Transform>();
        agent = GetComponent<NavMeshAgent>();
        ChangeStates(State.Wait);
        // The nearest Room at spawn, used to lower that room's enemyCount on death.
        room = FindClosestRoom();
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
    /// <summary>
    /// Sets currentState before it restarts the coroutines, because each loop stops once
    /// currentState no longer matches its own state.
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
        else if (current == State.Wait)
        {
            currentState = State.Wait;
            StopAllCoroutines();
            StartCoroutine("AI_Wait");
        }
    }

    /// <summary>
    /// Only the first hit that takes health to 0 or below reaches Destroy in a normal frame; weaker
    /// hits just lower health.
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

    private IEnumerator AI_Attack()
    {
        
        // Sends the agent to its own position so it stays put while it hits the player.
        agent.SetDestination(gameObject.transform.position);
        // Deals damage at once and then every 0.5 s until a trigger exit or another state change.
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
    /// Polls every 0.2 s and holds the agent still until the player is closer than 8 units, then
    /// starts chasing and lets the agent move.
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
    /// Picks the Room-tagged object with the smallest squared distance, or null if there is none.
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
