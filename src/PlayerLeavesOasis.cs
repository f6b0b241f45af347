/*
 * While this object overlaps any of the four assigned border colliders, player HP falls by 0.1
 * each physics step. At zero or below, the game-over menu is opened.
 */
using UnityEngine;

public class PlayerLeavesOasis : MonoBehaviour
{
    public PlayerState PState;
    public Collider borderNorth;
    public Collider borderSouth;
    public Collider borderEast;
    public Collider borderWest;
    public QuitGame QGame;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerStay(Collider other)
    {
        if(other == borderNorth || other == borderSouth || other == borderEast || other == borderWest)
        {
            // The drain happens per physics step and is not scaled by time.
            PState.HP -= 0.1f;
            if(PState.HP <= 0)
            {
                Debug.Log("Player died in oasis");
                QGame.GameOverMenu();
            }
        }
    }
}
