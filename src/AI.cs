using StateStuff;
using UnityEngine;

/// <summary>
/// Maps health and shrine counts to a mood number, 0 to 4, that the current state reads to decide
/// transitions.
/// </summary>
public class AI : MonoBehaviour
{
    public StateMachine<AI> StateMachine { get; set; }

    public EnemyState enemyState;

    public int currentState;

    public Material[] material;

    public Renderer rend;

    public QuitGame QGame;

    private float timer;
    private int seconds; 

    // Start is called before the first frame update

    void Start()
    {
        StateMachine = new StateMachine<AI>(this);
        currentState = (int)State.CALM;
        StateMachine.changeState(CalmState.Instance);
        enemyState.Reset();

        rend.GetComponentInChildren<SkinnedMeshRenderer>();
        rend.enabled = true;
    }



    // Update is called once per frame
    void Update()
    {

        // Mood 1 is HP between 70 and 100, or 4 to 5 player shrines, or a destroyed enemy shrine;
        // the destroyed flag stays set, for AlertedState reads it 15 s later to rebuild.
        if (enemyState.HP < 100 && enemyState.HP > 70 || ShrineCounter.playersShrinesCount > 3 && ShrineCounter.playersShrinesCount <= 5 || ShrineCounter.enemysShrineDestroyed)
        {
            currentState = (int)State.ALERTED;
        }

        // Mood 2 is HP at 70 or below, or more than 5 player shrines; within it, HP at 20 or below
        // gives mood 3 and HP at 0 or below mood 4.
        if (enemyState.HP <= 70 || ShrineCounter.playersShrinesCount > 5)
        {
            currentState = (int)State.ENRAGED;
            if (enemyState.HP <= 20 && enemyState.HP > 0)
            {
                currentState = (int)State.FURIOUS;
            }
            else if (enemyState.HP <= 0)
            {
                currentState = (int)State.DEATH;
            }
        }
        StateMachine.Update();
    }


}
