/*
 * Runs the enemy at speed 10 to a randomly picked point from the point array. A new point is
 * chosen on Start and each time the component is enabled. On arrival it sets isHiden and records
 * the arrival time in timer. AlertedState and EnragedState compare that timer against 2 s and 3 s
 * to leave cover.
 */
using UnityEngine;
using UnityEngine.AI;

public class Hide : MonoBehaviour
{
    [SerializeField] private Transform enemy;
    [SerializeField] private Transform[] point;
    
    private NavMeshAgent agent;
    private Transform chosenPoint;
    private Transform newChosenPoint;
    public bool isHiden;
    public float timer;

    private Animator animator;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();

        isHiden = false;
        chosenPoint = point[Random.Range(0, point.Length)];
    }

    /// <summary>
    /// Re-enabling is how the states start a new hide, so the point is chosen again and isHiden is
    /// cleared.
    /// </summary>
    private void OnEnable()
    {
        chosenPoint = point[Random.Range(0, point.Length)];
        isHiden = false;
    }

    void Update()
    {
        // Once hidden, the else branch runs again every frame. The block below then sets Run back
        // to false on the same frame.
        if (Vector3.Distance(enemy.position, chosenPoint.position) < agent.stoppingDistance && !isHiden)
        {
            isHiden = true;
            timer = Time.time;
            Debug.Log("Hiden"); 
        }
        else
        {
            animator.SetBool("Run", true);
            agent.speed = 10;
            agent.SetDestination(chosenPoint.position);
        }
        if (isHiden)
        {
            animator.SetBool("Run", false);
            animator.SetBool("Walk", false);
        }
    }
}
