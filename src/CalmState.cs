/*
 * Singleton state for the calm mood, which AI.Start enters first. On entry it sets materials 4 and
 * 0, caches the trigger, walking and fleeing components, enables the player's NavMeshObstacle and
 * starts the patrol. Each update flees while the trigger reports the player as visible and goes
 * back to walking once RunAway stops running. It then moves to whichever of the Alerted, Enraged,
 * Furious or Death states AI.currentState names.
 */
using StateStuff;
using UnityEngine;
using UnityEngine.AI;

public class CalmState : State<AI>
{
    private static CalmState instance;
    private EnemyTrigger trigger;
    private WalkingScript walk;
    private RunAway run;

    private CalmState()
    {
        if (instance != null)
        {
            return;
        }
        instance = this;
    }

    public static CalmState Instance
    {
        get
        {
            if (instance == null)
            {
                new CalmState();
            }
            return instance;
        }
    }

    public override void EnterState(AI Owner)
    {
        Material[] newMaterial = new Material[] { Owner.material[4], Owner.material[0] };
        Owner.rend.materials = newMaterial;

        if (trigger == null)
        {
            trigger = Owner.GetComponentInChildren<EnemyTrigger>();
        }

        if (walk == null)
        {
            walk = Owner.GetComponent<WalkingScript>();
        }
        if (run == null)
        {
            run = Owner.GetComponent<RunAway>();
        }

        // Turns the player's NavMeshObstacle back on. EnragedState turns it off on entry.
        GameObject.FindGameObjectWithTag("Player").GetComponent<NavMeshObstacle>().enabled = true;
        walk.enabled = true;
        Debug.Log("Entering CalmState");

    }
    public override void ExitState(AI Owner)
    {

        walk.enabled = false;
        run.enabled = false;
        Debug.Log("Exiting CalmState");

    }


    public override void UpdateState(AI Owner)
    {
        if (trigger.isVisible)
        {
            walk.enabled = false;
            run.enabled = true;
        }
        else if (!run.isRunning)
        {
            run.enabled = false;
            walk.enabled = true;
        }

        if (Owner.currentState == (int)State.ALERTED)
        {
            Owner.StateMachine.changeState(AlertedState.Instance);
        }
        else if (Owner.currentState == (int)State.ENRAGED)
        {
            Owner.StateMachine.changeState(EnragedState.Instance);
        }
        else if (Owner.currentState == (int)State.FURIOUS)
        {
            Owner.StateMachine.changeState(FuriousState.Instance);
        }
        else if (Owner.currentState == (int)State.DEATH)
        {
            Owner.StateMachine.changeState(DeathState.Instance);
        }
    }
}
