/*
 * Handles spear hits for an enemy that flees to cover. While the enemy is mortal, a hit
 * deactivates the object. Otherwise the hit costs speed²/300 HP and the enemy picks a hide spot to
 * run to. Update clears running on arrival and tints the renderer green while the enemy is mortal.
 * Start resets the shared EnemyState.
 */
using UnityEngine;
using UnityEngine.AI;

public class HidingScript : MonoBehaviour
{
    public GameObject[] hideSpots;
    public Transform targetHide;
    public NavMeshAgent agent;
    public bool running;
    public Transform player;
    public EnemyData EData;
    public EnemyState EState;

    void Start()
    {
        EState.Reset();
    }

    void Update()
    {
        if (running ) 
        {
            if (Vector3.Distance(targetHide.position, transform.position) <= agent.stoppingDistance)
            {
                running = false;
            }        
           
        }

        if (EState.mortal)
        {
            GetComponent<Renderer>().material.color = Color.green;
        }


    }

    public void OnDamaged(float speed)
    {
        Debug.Log("hit");
        // Reset sets mortal to true, so until something clears it, a hit deactivates the object
        // before any damage or flight.
        if (EState.mortal)
        {
            gameObject.SetActive(false);
            return;
        }

        SpearDamage(speed);

        // From a random spot on, each spot is tried once until one is more than 40 units away and
        // its ray toward the player hits something other than the player; if none passes, it stays.
        int first = Random.Range(0, hideSpots.Length);
        for (int i = 0; i < hideSpots.Length && !running; i++)
        {
            Transform newPos = hideSpots[(first + i) % hideSpots.Length].transform;

            RaycastHit hit;

            Vector3 direction = player.position - newPos.position;

            // The ray runs from the candidate spot toward the player with no length limit. The
            // spot is accepted when the ray hits something else first, so cover stands between the
            // spot and the player.
            if (Physics.Raycast(newPos.position, direction, out hit))
            {
                if (Vector3.Distance(newPos.position, transform.position) > 40 && hit.transform != player)
                {
                    running = true;
                    agent.SetDestination(newPos.position);
                    targetHide = newPos;
                }
            }
        }
    }



    private void SpearDamage(float speed)
    {

        // Example: speed 30 costs 900/300 = 3 HP. Unlike EnemyHealthManager, there is no mortality
        // factor here.
        EState.HP -= speed * speed / 300;


    }
}
