using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Picks an unbuilt rubble spot, runs to it and roars; RoarEnd turns the rubble into a random
/// shrine.
/// </summary>
public class BuildShrine : MonoBehaviour
{
    public bool isDone;
    GameObject[] shrines;
    NavMeshAgent agent;
    Animator animator;
    bool isChosen;

    private Rubble chosenShrine;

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
        shrines = GameObject.FindGameObjectsWithTag("Rubble");

        if (!System.Array.Exists(shrines, s => !s.GetComponent<Rubble>().isBuilt))
        {
            isDone = true;
            return;
        }
        if (shrines != null)
        {
            // The draw repeats until a rubble with isBuilt false comes up; the check above returns
            // first when every rubble is built or none exists.
            while (!isChosen)
            {
                chosenShrine = shrines[Random.Range(0, shrines.Length)].GetComponent<Rubble>();
                if (!chosenShrine.isBuilt)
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
                animator.SetBool("Walk", false);
                animator.SetBool("Roar", true);
            }

        }
  
    }

    /// <summary>
    /// Called from the roar animation; it builds on the rubble chosen in Update.
    /// </summary>
    public void RoarEnd()
    {
        var rubble = chosenShrine;
        // The upper bound is exclusive, so the index is 0 to 4 and shrineData.items needs at least
        // five entries; the shrine number passed on is 1 to 5.
        int randomShrine = Random.Range(0, 5);
        rubble.SetTypeOfShrine(shrineData.items[randomShrine].shrine, randomShrine + 1, shrineData.clothMaterial, shrineData.items[randomShrine].effect, false);
        rubble.BuildShrine();
        animator.SetBool("Roar", false);
        isChosen = false;
        isDone = true;
        Debug.Log("Shrine is broken");
    }
}
