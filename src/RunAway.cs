/*
 * While the player is closer than 12 units, each frame it sets a destination 10 units directly
 * away from the player at speed 10 and reports isRunning. Otherwise it clears isRunning and the
 * Run animation. CalmState and AlertedState read isRunning to decide when fleeing ends.
 */
using UnityEngine;
using UnityEngine.AI;

public class RunAway : MonoBehaviour
{
    public bool isRunning;
    public GameObject player;
    NavMeshAgent agent;
    Animator animator;
    private float runDistance =12;

    void Start()
    {
        isRunning = false;
        if (agent == null)
        {
            agent = GetComponent<NavMeshAgent>();
        }

        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
    }

    void Update()
    {
        float distance = Vector3.Distance(transform.position, player.transform.position);

        if (distance < runDistance)
        {
            isRunning = true;
            Vector3 direction = transform.position - player.transform.position;
            // Example: enemy at (0,0,0) and player at (5,0,0) give the direction (−5,0,0) and the
            // target (−10,0,0).
            Vector3 newPos = transform.position + direction.normalized * 10;
            agent.speed = 10;
            agent.SetDestination(newPos);
        }
        else
        {
            isRunning = false;
            animator.SetBool("Run", false);
        }

        if (isRunning)
        {
            animator.SetBool("Run", true);
            animator.SetBool("Walk", false);
        }
    }
}
