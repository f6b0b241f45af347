/*
 * Singleton state for the enemy's death. On entry it sets the animator's Dead flag and records the
 * time. Once 20 s have passed, and while the player state still reports playing, UpdateState calls
 * ExitState itself, which opens the win menu through the owner's QuitGame.
 */
using StateStuff;
using UnityEngine;

public class DeathState : State<AI>
{
    private static DeathState instance;
    private Animator animator;

    private float timer;

    private DeathState()
    {
        if (instance != null)
        {
            return;
        }
        instance = this;
    }

    public static DeathState Instance
    {
        get
        {
            if (instance == null)
            {
                new DeathState();
            }
            return instance;
        }
    }

    public override void EnterState(AI Owner)
    {
        if (animator == null)
        {
            animator = Owner.GetComponent<Animator>();
        }
        animator.SetBool("Dead", true);
        timer = Time.time;
        Debug.Log("Entering DeathState");
    }
    public override void ExitState(AI Owner)
    {

        // The animator was taken from Owner, so this AI is the owner itself.
        animator.GetComponent<AI>().QGame.WinMenu();

    }

    public override void UpdateState(AI Owner)
    {
        // ExitState is called directly and nothing changes state; WinMenu ends play, so it is
        // called once.
        if (Time.time > timer + 20 && Owner.QGame.PState.playing)
        {
            ExitState(Owner);
        }

    }
}
