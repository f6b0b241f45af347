/*
 * Patrols the point array in order with the Walk animation at speed 2.5. It moves to the next
 * point once within stopping distance and wraps back to the first, so with three points the order
 * is 0, 1, 2, 0. The array must be non-empty.
 */
using UnityEngine;
using UnityEngine.AI;

public class WalkingScript : MonoBehaviour
{
    [SerializeField] private Transform enemy;
    [SerializeField] private Transform[] point;
    private NavMeshAgent agent;
    private int currPoint;
    private float time;

    private Animator animator;


    private void Start()
    {
        animator = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        currPoint = 0;
    }

    public void Update()
    {
        
        if (Vector3.Distance(enemy.position, point[currPoint].position) >= agent.stoppingDistance)
        {
            animator.SetBool("Walk", true);
            animator.SetBool("Run", false);
            time = Time.time;
            agent.speed = 2.5f;
            agent.SetDestination(point[currPoint].position);

        }
        else
        {
            // Advancing happens on the frame the enemy is close, and the next Update starts
            // walking toward the new point.
            currPoint++;
            if (currPoint > point.Length - 1)
            {
                currPoint = 0;
            }
        }

    }
}
