/*
 * Drives a spear's physics. In free flight it turns to face its velocity and is destroyed below y
 * = -30. When it hits anything not tagged Player, Weapon or Trigger, it sticks to that object,
 * damages enemies by its speed, and despawns 45 seconds later. Separately, SetCheckMeelee opens a
 * melee window in which the sphere collider damages the first enemy or shrine it touches for the
 * strike force divided by 4.5.
 */
using UnityEngine;

public class JavelinScript : MonoBehaviour
{
    Rigidbody rb;
    float despawnTimer = 45f;
    bool toDespawn = false;
    bool checkMeelee = false;
    public SphereCollider sphereCollider;
    float force;
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody>();
    }

    void Update()
    {
        if(transform.parent == null && !toDespawn)
        {
            if(rb.velocity.sqrMagnitude != 0)
            {
                // The huge step angle makes RotateTowards snap straight to the flight direction.
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(rb.velocity, Vector3.up), 1000000);
                if (transform.position.y < -30)
                {
                    Destroy(gameObject);
                }
            }
        }

        if (toDespawn)
        {
            despawnTimer -= Time.deltaTime;
            if(despawnTimer <= 0)
            {
                Destroy(gameObject);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(!other.transform.CompareTag("Player") && 
            !other.transform.CompareTag("Weapon") && 
            !other.transform.CompareTag("Trigger") &&
            transform.parent == null)
        {
            if (other.transform.CompareTag("Enemy"))
            { 
                other.GetComponent<EnemyComponent>().EHManager.OnDamaged(rb.velocity.magnitude);
            }
            // Parenting ends the free-flight branch, and kinematic mode keeps the spear fixed to
            // what it hit.
            transform.parent = other.transform;
            rb.velocity = Vector3.zero;
            rb.isKinematic = true;
            toDespawn = true;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (checkMeelee)
        {
            if (other.transform.CompareTag("Enemy"))
            {
                other.GetComponent<EnemyComponent>().EHManager.OnDamaged(force/4.5f);
                // Clearing the flag and the collider limits each strike to one hit; for example,
                // force 9 deals 2.
                checkMeelee = false;
                sphereCollider.enabled = false;
                return;
            }
            if (other.transform.CompareTag("Shrine"))
            {
                other.GetComponent<Shrine>().OnDamage(force/4.5f);
                sphereCollider.enabled = false;
                checkMeelee = false;
                return;
            }
        }
    }

    public void SetCheckMeelee(float strikeForce)
    {
        checkMeelee = true;
        force = strikeForce;
        sphereCollider.enabled = true;
    }

    public void UnsetCheckMeelee()
    {
        checkMeelee = false;
        sphereCollider.enabled = false;
    }
}
