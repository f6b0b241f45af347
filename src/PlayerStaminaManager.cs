/*
 * Regenerates stamina toward its maximum at staminaRegen per second, but only after a pause: each
 * successful SubtractStamina restarts a wait of staminaResetWaitTime seconds. Subtraction is
 * all-or-nothing, and fails without change when stamina is short. AddStamina clamps at the
 * maximum.
 */
using UnityEngine;

public class PlayerStaminaManager : MonoBehaviour
{
    public PlayerData PData;
    public PlayerState PState;
    float waitTime;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (waitTime > 0)
        {
            waitTime -= Time.deltaTime;
            return;
        }

        if(PState.stamina < PState.maxStamina)
        {
            // Regeneration is clamped so stamina never goes over the maximum.
            float staminaToAdd = PState.stamina + (Time.deltaTime * PState.staminaRegen);
            PState.stamina = staminaToAdd > PState.maxStamina ? PState.maxStamina : staminaToAdd;
        }
    }

    public bool SubtractStamina(float value)
    {
        // Spending exactly the remaining stamina is allowed.
        if(PState.stamina < value)
            return false;
        else
        {
            PState.stamina -= value;
            waitTime = PData.staminaResetWaitTime;
            return true;
        }
    }

    public bool CanSubtract(float value)
    {
        return PState.stamina >= value;
    }

    public void AddStamina(float value)
    {
        PState.stamina = (PState.stamina + value) >= PState.maxStamina ? PState.maxStamina : (PState.stamina + value);
    }

    public float GetStamina()
    {
        return PState.stamina;
    }
}
