/*
 * Sends the enemy to a randomly drawn shrine whose isPlayers is set and plays the Attack animation
 * once it is within stopping distance. ShrineAttackEnd then deals 20 damage to that shrine, sets
 * isDone and clears isChosen, so the next Update draws a new shrine. When no player shrine is
 * found, isDone is set at once. EnragedState polls isDone to disable this component and send the
 * enemy to hide.
 */
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class BreakShrine : MonoBehaviour
{
    public bool isDone;
    GameObject[] shrines;
    NavMeshAgent agent;
    Animator animator;
    bool isChosen;

    private Shrine chosenShrine;

    private float time;

    void Start()
    {
        if (agent == null)
        {
            agent = GetComponent<NavMeshAgent>();
        }
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        time = Time.time;
        isChosen = false;
    }

    void Update()
    {
        // The tagged shrines are searched again every frame, so shrines added or removed take
        // effect immediately.
        shrines = GameObject.FindGameObjectsWithTag("Shrine");

        if(!System.Array.Exists(shrines, s => s.GetComponent<Shrine>().isPlayers))
        {
            isDone = true;
            return;
        }

        // The loop only exits once a shrine with isPlayers set is drawn; the check above returns
        // first when no such shrine stands.
        while (!isChosen)
        {
            chosenShrine = shrines[Random.Range(0, shrines.Length)].GetComponent<Shrine>();
            if (chosenShrine.isPlayers)
            {
                isChosen = true;
            }
        }

        agent.speed = 10;
        animator.SetBool("Run", true);
        agent.SetDestination(chosenShrine.transform.position);

        if (Vector3.Distance(transform.position, chosenShrine.transform.position) <= agent.stoppingDistance)
        {
            animator.SetBool("Run", false);
            animator.SetBool("Attack", true);
        }
    }

    public void ShrineAttackEnd()
    {
        chosenShrine.OnDamage(20);
        animator.SetBool("Attack", false);
        isDone = true;
        // Clearing isChosen makes the next Update draw again instead of reusing this shrine.
        isChosen = false;
        Debug.Log("Shrine is broken");
    }
}
