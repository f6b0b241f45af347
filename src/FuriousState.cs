/*
 * Singleton state for the furious mood. It sets materials 4 and 3 and keeps Attack enabled for as
 * long as the state lasts. The only way out is to the Death state.
 */
using StateStuff;
using UnityEngine;

public class FuriousState : State<AI>
{
    private static FuriousState instance;
    private Attack attack;

    private FuriousState()
    {
        if (instance != null)
        {
            return;
        }
        instance = this;
    }

    public static FuriousState Instance
    {
        get
        {
            if (instance == null)
            {
                new FuriousState();
            }
            return instance;
        }
    }

    public override void EnterState(AI Owner)
    {

        Material[] newMaterial = new Material[] { Owner.material[4], Owner.material[3] };
        Owner.rend.materials = newMaterial;

        if (attack == null)
        {
            attack = Owner.GetComponent<Attack>();
        }
        attack.enabled = true;

        Debug.Log("Entering FuriousState");
    }
    public override void ExitState(AI Owner)
    {

        attack.enabled = false;
        Debug.Log("Exiting FuriousState");
    }

    public override void UpdateState(AI Owner)
    {
        // Clearing isHit every update lets Attack strike again as soon as the player is in range,
        // with no retreat between blows.
        attack.isHit = false;
        if (Owner.currentState == (int)State.DEATH)
        {
            Owner.StateMachine.changeState(DeathState.Instance);
        }

    }
}
