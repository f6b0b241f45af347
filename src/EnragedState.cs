/*
 * Singleton state for the enraged mood. On entry it turns off the player's NavMeshObstacle, sets
 * materials 4 and 2, caches the trigger, hiding, attack, shrine-breaking and building components,
 * and starts attacking. Each update sends the enemy to hide after a landed hit or a finished
 * shrine task. Once it has hidden for 3 s, or whenever HP changes, it randomly returns to
 * attacking or goes to break a player shrine. The state can only move on to Furious or Death.
 */
using StateStuff;
using UnityEngine;
using UnityEngine.AI;

public class EnragedState : State<AI>
{
    private static EnragedState instance;
    private EnemyTrigger trigger;
    private WalkingScript walk;
    private Hide hide;
    private Attack attack;
    private BreakShrine destroy;
    private BuildShrine build;
    private float enemyHealth;
    private bool eHealthFlag;
    private float timer;
    private float dTime;
    private int decision;

    private EnragedState()
    {
        if (instance != null)
        {
            return;
        }
        instance = this;
    }

    public static EnragedState Instance
    {
        get
        {
            if (instance == null)
            {
                new EnragedState();
            }
            return instance;
        }
    }

    public override void EnterState(AI Owner)
    {
        // EnragedState turns off the player's NavMeshObstacle, and CalmState turns it back on.
        GameObject.FindGameObjectWithTag("Player").GetComponent<NavMeshObstacle>().enabled = false;
        Material[] newMaterial = new Material[] { Owner.material[4], Owner.material[2] };
        Owner.rend.materials = newMaterial;

        if (trigger == null)
        {
            trigger = Owner.GetComponentInChildren<EnemyTrigger>();
        }

        if (hide == null)
        {
            hide = Owner.GetComponent<Hide>();
        }

        if (attack == null)
        {
            attack = Owner.GetComponent<Attack>();
        }

        if (destroy == null)
        {
            destroy = Owner.GetComponent<BreakShrine>();
        }
        if (build == null)
        {
            build = Owner.GetComponent<BuildShrine>();
        }
        attack.enabled = true;
        enemyHealth = Owner.enemyState.HP;
        timer = Time.time;
        eHealthFlag = false;

        Debug.Log("Entering EnragedState");


    }
    public override void ExitState(AI Owner)
    {

        hide.enabled = false;
        attack.enabled = false;

        Debug.Log("Exiting EnragedState");

    }

    public override void UpdateState(AI Owner)
    {
        // Any HP change, including regeneration from EnemyHealthManager, sets the flag that forces
        // a new decision below.
        if (enemyHealth != Owner.enemyState.HP)
        {
            eHealthFlag = true;
            enemyHealth = Owner.enemyState.HP;
        }

        // After a landed hit, the enemy retreats. Enabling Hide runs its OnEnable, which picks a
        // fresh cover point.
        if (attack.isHit)
        {
            attack.enabled = false;
            attack.isHit = false;
            hide.enabled = true;
        }

        // && binds tighter than ||, so an HP change alone triggers a decision. Example: cover
        // reached at t = 10 means the next decision comes after t = 13.
        if (hide.isHiden && Time.time > hide.timer + 3 || eHealthFlag)
        {
            switch (Random.Range(1, 3))
            {
                // Go back to attacking and consume the HP flag.
                case 1:
                    hide.enabled = false;
                    hide.isHiden = false;
                    attack.enabled = true;
                    if (eHealthFlag)
                    {
                        eHealthFlag = false;
                    }
                    break;

                // Go and break a player shrine; BreakShrine signals through isDone when it is
                // finished.
                case 2:
                    hide.enabled = false;
                    hide.isHiden = false;
                    attack.enabled = false;
                    destroy.enabled = true;
                    eHealthFlag = false;
                    break;

                case 3:
                    hide.enabled = false;
                    hide.isHiden = false;
                    attack.enabled = false;
                    build.enabled = true;
                    break;
            }
        }

        // Once the shrine task ends, its flag is reset and the enemy hides before the next
        // decision.
        if (destroy.isDone)
        {
            destroy.enabled = false;
            destroy.isDone = false;
            hide.enabled = true;
        }
        if (build.isDone)
        {
            build.enabled = false;
            build.isDone = false;
            hide.enabled = true;
        }

        if (attack.isHit)
        {
            attack.enabled = false;
            attack.isHit = false;
            hide.enabled = true;
        }





        if (Owner.currentState == (int)State.FURIOUS)
        {
            Owner.StateMachine.changeState(FuriousState.Instance);
        }
        else if (Owner.currentState == (int)State.DEATH)
        {
            Owner.StateMachine.changeState(DeathState.Instance);
        }
    }
}
