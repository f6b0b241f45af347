/*
 * Singleton state for the AI's alerted mood, which switches the enemy's behaviour components on
 * and off. On entry it sets the renderer to materials 4 and 1, caches the trigger, walking,
 * fleeing, hiding and building components, and turns walking on. Each update notes any HP change,
 * sends the enemy to rebuild a destroyed shrine once 15 s have passed, flees and then hides when
 * seen or hurt, and goes back to walking 2 s after reaching cover. It moves on to the Enraged,
 * Furious or Death state when AI.currentState asks for it, and it never returns to Calm.
 */
using StateStuff;
using UnityEngine;

public class AlertedState : State<AI>
{
    private static AlertedState instance;
    private EnemyTrigger trigger;
    private WalkingScript walk;
    private RunAway run;
    private Hide hide;
    private BuildShrine build;
    private float time;
    private float timer;
    private float enemyHealth;
    private bool eHealthFlag;
    private bool destroyShrineFlag;

    /// <summary>
    /// Only the first construction registers itself, so Instance always hands out that one object.
    /// </summary>
    private AlertedState()
    {
        if (instance != null)
        {
            return;
        }
        instance = this;
    }

    /// <summary>
    /// Created lazily on first use and shared by every AI owner. The component fields are cached
    /// only while they are null, so they keep the first owner's components.
    /// </summary>
    public static AlertedState Instance
    {
        get
        {
            if (instance == null)
            {
                new AlertedState();
            }
            return instance;
        }
    }

    public override void EnterState(AI Owner)
    {
        Material[] newMaterial = new Material[] {Owner.material[4], Owner.material[1]};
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
        if (hide == null)
        {
            hide = Owner.GetComponent<Hide>();
        }

        if (build == null)
        {
            build = Owner.GetComponent<BuildShrine>();
        }


        walk.enabled = true;
        enemyHealth = Owner.enemyState.HP;
        // Start of the 15 s delay that UpdateState waits before it allows a rebuild.
        time = Time.time;
        timer = Random.Range(20f, 40f);
        destroyShrineFlag = false;

        Debug.Log("Entering AlertedState");
    }
    public override void ExitState(AI Owner)
    {

        walk.enabled = false;
        run.enabled = false;
        hide.enabled = false;
        Debug.Log("Exiting AlertedState");
    }

    public override void UpdateState(AI Owner)
    {
        // Any change in HP counts as being hurt, whether it comes from damage or from
        // regeneration. The flag stays set until the flee branch below consumes it.
        if (enemyHealth != Owner.enemyState.HP)
        {
            eHealthFlag = true;
            enemyHealth = Owner.enemyState.HP;
        }



        // Rebuilding waits at least 15 s after entering the state; a finished rebuild clears the
        // destroyed flag, so each later destroyed shrine is rebuilt in turn.
        if (Time.time > time + 15 && ShrineCounter.enemysShrineDestroyed && !build.isDone)
        {
            walk.enabled = false;
            run.enabled = false;
            hide.enabled = false;

            build.enabled = true;
            destroyShrineFlag = false;
        }
        // destroyShrineFlag makes sure a finished build is handled once. It resets BuildShrine's
        // isDone, turns building off and sends the enemy to hide.
        if (build.isDone && !destroyShrineFlag)
        {
            destroyShrineFlag = true;
            build.enabled = false;
            build.isDone = false;
            ShrineCounter.enemysShrineDestroyed = false;
            hide.enabled = true;
        }

        // RunAway sets isRunning only in its own Update, so this check sees the value from its
        // last run. When the player is beyond 12 units, fleeing stops and hiding takes over.
        if (trigger.isVisible || eHealthFlag)
        {
            eHealthFlag = false;
            walk.enabled = false;
            run.enabled = true;
            hide.isHiden = false;
            if (!run.isRunning)
            {
                run.enabled = false;
                hide.enabled = true;
            }
        }
        // Hide sets timer when it reaches its point, so walking resumes 2 s after the enemy
        // arrives at cover.
        if (hide.isHiden && Time.time > hide.timer + 2)
        {
            walk.enabled = true;
            hide.enabled = false;
        }



        if (Owner.currentState == (int)State.ENRAGED)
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
