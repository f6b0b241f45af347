/*
 * A shared asset holding the player's live values, which the movement, look, stamina, spear and
 * pickup scripts read and write. Reset copies starting values from the linked PlayerData, clears
 * the collected item counts, marks the player safe and ungrounded, and sets playing.
 * PlayerJavelinThrow calls Reset on Start and ignores input until playing is set.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerState", menuName = "Player State")]
public class PlayerState : ScriptableObject
{
    public enum PlayerStatus
    {
        COMBAT,
        SAFE
    }

    public float mouseSensitivity;
    public bool grounded;

    
    public float HP;
    public float maxHP;
    public float healthRegen;
    public float stamina;
    public float maxStamina;
    public float staminaRegen;
    public float maximumStandingSlope;
    public float maxSpeed;
    /// <summary>
    /// Cached square of maxSpeed; call UpdateSpeedSquared after changing maxSpeed to keep the two
    /// in step.
    /// </summary>
    public float maxSpeedSquared;
    public float moveAcceleration;
    public float moveAirModifier;
    public float moveDeacceleration;
    public float jumpVelocity;
    public float spearReload;
    public int spearAmmo;
    public float runModifier;
    public bool canSprint;
    public float throwForceGain;
    public float maxThrowForce;
    public float minThrowForce;
    public float thrustForceGain;
    public float maxThrustForce;
    public float minThrustForce;
    public float spearAttackRate;
    public float maxSpearSpread;
    public float minSpearSpread;
    public float spearAccuracyGain;
    public float interactDistance;
    public bool aiming;
    public bool charging;
    public PlayerData PData;
    public PlayerStatus status;
    public float sprintStaminaPerSecond;

    /// <summary>
    /// Starts false and is set only by Reset.
    /// </summary>
    public bool playing = false;

    /// <summary>
    /// Counts of collected pickups, each raised by one on the matching item's interaction.
    /// </summary>
    public int sticks;
    public int ropes;
    public int crystals;
    public int mushrooms;
    public int flowers;
    public int statues;
    public int skulls;

    public void Reset()
    {
        
        status = PlayerStatus.SAFE;
        grounded = false;

        mouseSensitivity = PData.mouseSensitivity;
        HP = PData.HP;
        maxHP = PData.maxHealth;
        healthRegen = PData.healthRegen;
        stamina = PData.stamina;
        maxStamina = PData.maxStamina;
        staminaRegen = PData.staminaRegen;
        maximumStandingSlope = PData.maximumStandingSlope;
        // maxSpeed starts at the data's base movementSpeed, so the bob and footstep scripts see a
        // ratio of 1 until it changes.
        maxSpeed = PData.movementSpeed;
        maxSpeedSquared = PData.movementSpeedSquared;
        moveAcceleration = PData.movementAcceleration;
        moveAirModifier = PData.movementAirModifier;
        moveDeacceleration = PData.movementDeacceleration;
        jumpVelocity = PData.jumpVelocity;
        spearReload = PData.javelinReloadTime;
        spearAmmo = PData.javelinCount;
        // runModifier multiplies maxSpeed while sprinting.
        runModifier = PData.runVelocity;
        // Sprinting is re-enabled on every reset, whatever the data holds.
        canSprint = true;
        throwForceGain = PData.throwForceGain;
        maxThrowForce = PData.maxThrowForce;
        minThrowForce = PData.minThrowForce;
        thrustForceGain = PData.thrustForceGain;
        maxThrustForce = PData.maxThrustForce;
        minThrustForce = PData.minThrustForce;
        spearAttackRate = PData.spearAttackRate;
        maxSpearSpread = PData.maxSpearSpread;
        minSpearSpread = PData.minSpearSpread;
        spearAccuracyGain = PData.spearAccuracyGain;
        interactDistance = PData.interactDistance;
        aiming = false;
        charging = false;
        sprintStaminaPerSecond = PData.sprintStaminaPerSecond;

        playing = true;

        sticks = 0;
        ropes = 0;
        crystals = 0;
        mushrooms = 0;
        flowers = 0;
        statues = 0;
        skulls = 0;
    }

    /// <summary>
    /// SetCombat and SetSafe change only status; Reset returns it to SAFE.
    /// </summary>
    public void SetCombat()
    {
        status = PlayerStatus.COMBAT;
    }

    public void SetSafe()
    {
        status = PlayerStatus.SAFE;
    }

    public void UpdateSpeedSquared()
    {
        maxSpeedSquared = maxSpeed * maxSpeed;
    }
}
