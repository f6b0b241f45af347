/*
 * Holds player tuning values and the current mouse sensitivity in a ScriptableObject asset created
 * from the editor's Create menu. Every component that references the same asset reads and writes
 * one shared copy.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerData", menuName = "Player Data")]
public class PlayerData : ScriptableObject
{
    //player values
    public float headBobSpeed;
    public float headBobX;
    public float headBobY;

    public float spearBobSpeed;
    public float spearBobX;
    public float spearBobY;

    public float HP;
    public float maxHealth;
    public float healthRegen;

    public float stamina;
    public float maxStamina;
    public float staminaRegen;
    public float staminaResetWaitTime;   //the time until you regenerate stamina
    public float maximumStandingSlope;

    public float movementSpeed;
    public float movementSpeedSquared;
    public float movementAcceleration;
    public float movementAirModifier;
    public float movementDeacceleration;
    public float jumpVelocity;
    public float javelinReloadTime;
    public float runVelocity;

    public int javelinCount;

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

    /// <summary>
    /// SensitivitySlider uses these bounds as its slider range. That slider writes
    /// mouseSensitivity, and the settings panel reads it on enable.
    /// </summary>
    public float maxSensitivity;
    public float minSensitivity;
    public float mouseSensitivity;

    public float stepsSpeed;
    public float sprintStaminaPerSecond;
}
