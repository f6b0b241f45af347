/*
 * Reports isVisible while the player is inside this object's trigger collider and a ray cast from
 * Enemy toward Player hits any collider. Trigger enter and exit, filtered by the "Player" tag,
 * track the zone. After the player leaves, a countdown starts from the serialized timer and resets
 * to its starting value once it drops below zero.
 */
using UnityEngine;

public class EnemyTrigger : MonoBehaviour
{
    [SerializeField] private GameObject Player;

    [SerializeField] private GameObject Enemy;

    [SerializeField] private float timer;

    [SerializeField] private float newTimer;
    [SerializeField] public float rayLength;
    public bool isVisible;

    private bool isExited;
    private bool inZone;

    private Ray ray;

    private Vector3 direction;

    void Start()
    {
        // newTimer keeps the starting value so the countdown can be restored.
        newTimer = timer;

      
            
        inZone = false;
        
    }

    void Update()
    {
        direction = Player.transform.position - Enemy.transform.position;


        // Dividing by the magnitude normalizes the direction.
        direction /= direction.magnitude;

        // The ray goes from the enemy toward the player.
        ray = new Ray(Enemy.transform.position, direction);


        Debug.DrawRay(Enemy.transform.position, direction * rayLength, Color.green);

        // The cast has no length limit and accepts any collider. rayLength only scales the debug
        // line.
        if (inZone && Physics.Raycast(ray))
        {
            isVisible = true;
        }
        else
        {
            isVisible = false;
        }

        // The countdown runs only after an exit, and once it drops below zero it resets and stops
        // until the next exit.
        if (isExited)
        {
            timer -= Time.deltaTime;
        }

        if (timer < 0)
        {
            isExited = false;
            timer = newTimer;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            inZone = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            isExited = true;
            inZone = false;
        }
    }

}
