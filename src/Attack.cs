/*
 * Chases the player every frame with the NavMeshAgent at speed 10. Once the enemy is within
 * stopping distance, and is neither attacking nor marked hit, it turns toward the player, roars
 * and starts the Attack animation. AttackEnd finishes the strike: it deals 15 damage through
 * PlayerHealthManager, sets isHit and returns to running. EnragedState and FuriousState clear
 * isHit, so no new attack starts until one of them does.
 */
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class Attack : MonoBehaviour
{
    [SerializeField] private Transform player;
    [SerializeField] private Transform enemy;
    /// <summary>
    /// Blocks further attacks until a state resets it.
    /// </summary>
    public bool isHit;
    private Animator animator;
    private NavMeshAgent agent;
    PlayerHealthManager pHealth;
    public AudioSource roarSource;
    public bool attacking;

    void Start()
    {

        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        if (agent == null)
        {
            agent = GetComponent<NavMeshAgent>();
        }
        if (pHealth == null)
        {
            // Looks up the object tagged "Player" once, so that object must exist when Start runs.
            pHealth = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealthManager>();
        }



        isHit = false;
        agent.speed = 10;

        attacking = false;
    }

    void Update()
    {
        agent.SetDestination(player.position);
        animator.SetBool("Run", true);
        
        float distance = Vector3.Distance(player.position, enemy.position);
        
        if (distance < agent.stoppingDistance && !isHit && !attacking)
        {
            Vector3 direction = (player.position - enemy.position).normalized;
            {
                Quaternion lookRotation = Quaternion.LookRotation(direction);
                // The turn is applied only on the frame the attack starts, so it covers a fraction
                // of the angle. At 60 fps that is about 5/60, roughly 8%.
                enemy.rotation = Quaternion.Slerp(enemy.rotation, lookRotation, Time.deltaTime * 5);
                
                
                roarSource.Play();
                animator.SetBool("Attack", true);
                animator.SetBool("Run", false);
                attacking = true;
            }      
        }
    }
    public void AttackEnd()
    {
                // Fixed 15 damage per completed attack. Clearing attacking here lets Update start
                // the next attack once isHit is cleared.
                pHealth.Damage(15);
                isHit = true;
                animator.SetBool("Attack", false);
                animator.SetBool("Run", true);
                Debug.Log("Oh.. its hurt");
                attacking = false;
    }
}
