/*
 * Sets health regeneration for whoever stays in this trigger, depending on which side owns the
 * linked shrine. A player inside a player-owned area gets regen 2, which drops to 0.5 on exit. An
 * enemy inside an enemy-owned area gets regen 1, which drops to 0 on exit.
 */
using UnityEngine;

public class GeneralAreaEffectScript : MonoBehaviour
{
    public PlayerState PState;
    public EnemyState EState;
    public MushroomShrine shrine;

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerStay(Collider other)
    {
        if(other.transform.CompareTag("Player") && 
            shrine.isPlayers)
        {
            PState.healthRegen = 2f;
            return;
        }
        else if(other.transform.CompareTag("Enemy") && !shrine.isPlayers)
        {
            EState.healthRegen = 1f;
            return;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.CompareTag("Player") &&
            shrine.isPlayers)
        {
            PState.healthRegen = 0.5f;
            return;
        }
        else if (other.transform.CompareTag("Enemy") && !shrine.isPlayers)
        {
            EState.healthRegen = 0f;
            return;
        }
    }
}
