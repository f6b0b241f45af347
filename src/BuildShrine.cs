/*
 * Sends the enemy to a randomly drawn Rubble whose isBuilt is false and plays Roar once it is in
 * range. RoarEnd then turns that rubble into one of five shrine types taken from shrineData.
 * isDone is set either after a build or when no unbuilt rubble exists. AlertedState and
 * EnragedState read isDone to turn this component off and clear the flag.
 */
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class BuildShrine : MonoBehaviour
{
    public bool isDone;
    GameObject[] rubbles;
    NavMeshAgent agent;
    Animator animator;
    bool isChosen;

    private Rubble chosenRubble;

    private float time;

    public ShrineData shrineData;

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
        rubbles = GameObject.FindGameObjectsWithTag("Rubble");

        if (!System.Array.Exists(rubbles, s => !s.GetComponent<Rubble>().isBuilt))
        {
            isDone = true;
            return;
        }
        // FindGameObjectsWithTag returns an array here, and the Exists check above has already
        // returned when it is empty.
        if (rubbles != null)
        {
            // The draw repeats until a rubble with isBuilt false comes up; the check above returns
            // first when every rubble is built or none exists.
            while (!isChosen)
            {
                chosenRubble = rubbles[Random.Range(0, rubbles.Length)].GetComponent<Rubble>();
                if (!chosenRubble.isBuilt)
                {
                    isChosen = true;
                }     
            }


            agent.speed = 10;
            animator.SetBool("Run", true);
            agent.SetDestination(chosenRubble.transform.position);

            // Walk and Run are both cleared so that Roar plays from a standstill.
            if (Vector3.Distance(transform.position, chosenRubble.transform.position) <= agent.stoppingDistance)
            {
                animator.SetBool("Run", false);
                animator.SetBool("Walk", false);
                animator.SetBool("Roar", true);
            }

        }
  
    }

    public void RoarEnd()
    {
        // Integer Random.Range excludes its upper bound, so the index is 0 to 4 and
        // shrineData.items needs at least five entries. The value passed as the type is one
        // higher, from 1 to 5.
        int randomShrine = Random.Range(0, 5);
        chosenRubble.SetTypeOfShrine(shrineData.items[randomShrine].shrine, randomShrine + 1, shrineData.clothMaterial, shrineData.items[randomShrine].effect, false);
        chosenRubble.BuildShrine();
        animator.SetBool("Roar", false);
        isChosen = false;
        // Clearing isChosen makes the next build draw fresh rubble, and isDone is the signal the
        // states wait for.
        isDone = true;
        Debug.Log("Shrine is broken");
    }
}
