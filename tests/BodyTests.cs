/*
 * Drives fresh games step by step to check player movement, jumping, sprint and stamina, breathing
 * audio, mouse look, camera bob, health, damage and the border drain. Each test starts with
 * NewGame, sets fields on the shared PlayerState where a case needs it, runs steps with keys held
 * and compares velocity, transforms or state. The expected numbers assume 0.02 seconds per step
 * and gravity of 9.81.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class BodyTests
{
    static Rigidbody Body => Find("Player").GetComponent<Rigidbody>();
    static PlayerState P => Assets.PState;
    static float Flat(Vector3 v) => new Vector3(v.x, 0, v.z).magnitude;

    [Fact]
    public void WalkingSpeedsUpInTheFacingDirectionAndStops()
    {
        NewGame();
        Run(2, "w");
        // Two held steps each add moveAcceleration × 0.02 to forward speed.
        Assert.Equal(2 * P.moveAcceleration * 0.02f, Body.velocity.z, 1);
        Run(50, "w");
        // The cap holds maxSpeed, and the step after it adds one push.
        Assert.InRange(Body.velocity.z, P.maxSpeed, P.maxSpeed + P.moveAcceleration * 0.02f + 0.01f);
        Assert.Equal(0, Body.velocity.x, 2);
        // 450 units turn the body 90 degrees at the 0.2 degrees per unit expected below, so
        // walking then runs along x and z speed floors to zero.
        Do("mouse 450 0", "1");
        Run(50, "w");
        Assert.True(Body.velocity.x > P.maxSpeed && Mathf.Floor(Body.velocity.z * 100) == 0);
        Run(50);
        Assert.Equal(0, Flat(Body.velocity), 2);
        Assert.StartsWith("Step", Get<PlayerMovement>().stepSource.clip.name);
    }

    [Fact]
    public void JumpLeavesTheGroundAndAirGetsLessPush()
    {
        NewGame();
        Run(5);
        Assert.True(P.grounded);
        Run(1, "space");
        Assert.False(P.grounded);
        // One step after the jump, gravity has taken 9.81 × 0.02 = 0.196 off jumpVelocity.
        Assert.Equal(P.jumpVelocity - 9.81f * 0.02f, Body.velocity.y, 1);
        Run(5, "w");
        // Five airborne steps give five pushes scaled by moveAirModifier.
        Assert.Equal(5 * P.moveAcceleration * P.moveAirModifier * 0.02f, Body.velocity.z, 1);
        Run(60);
        Assert.True(P.grounded);
        Assert.Equal(0, Find("Player").transform.position.y, 1);
    }

    [Fact]
    public void GroundCountsOnlyWithinTheStandingSlope()
    {
        NewGame();
        P.maximumStandingSlope = 0;
        P.grounded = false;
        Run(10, "w");
        Assert.False(P.grounded);
        // A zero standing slope keeps the player airborne, so ten steps stay below the speed of
        // eleven air pushes.
        Assert.True(Body.velocity.z < P.moveAcceleration * P.moveAirModifier * 0.02f * 11);
    }

    [Fact]
    public void SprintNeedsStaminaAndTheEnemyFlowerShrineGone()
    {
        NewGame();
        Run(100);
        Run(50, "w", "left shift");
        Assert.Equal(P.maxStamina, P.stamina);
        Assert.True(Body.velocity.z < P.maxSpeed * 1.3f);

        ((Shrine)ShrineManager.Instance().getShribbles()[15]).OnDamage(100);
        Run(50, "w", "left shift");
        Assert.True(Body.velocity.z > P.maxSpeed * P.runModifier - 0.1f);
        // Fifty steps are one second, so stamina falls by sprintStaminaPerSecond.
        Assert.Equal(P.maxStamina - 50 * P.sprintStaminaPerSecond * 0.02f, P.stamina, 0);
        P.aiming = true;
        Run(5, "w", "left shift");
        Assert.InRange(Body.velocity.z, 0, P.maxSpeed + 1.1f);
        P.aiming = false;
        P.stamina = 0.1f;
        Run(5, "w", "left shift");
        Assert.InRange(Body.velocity.z, 0, P.maxSpeed + 1.1f);
    }

    [Fact]
    public void BreathFollowsStamina()
    {
        NewGame();
        var breath = Get<PlayerMovement>().breathSource;
        Assert.True(breath.isPlaying);
        P.stamina = 5; Run(1); Assert.Equal(1, breath.volume);
        // Volume is expected to fall from 1 at stamina 5, through about 0.5 at 25, to 0 at 50.
        P.stamina = 25; Run(1); Assert.Equal(0.5f, breath.volume, 1);
        P.stamina = 50; Run(1); Assert.Equal(0, breath.volume);
    }

    [Fact]
    public void MouseTurnsTheBodyAndPitchesTheCameraWithinNinetyDegrees()
    {
        NewGame();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Do("mouse 150 50", "1");
        var player = Find("Player").transform;
        var cam = Find("Main Camera").transform;
        // 150 sideways units turn the body 30 degrees, and 50 vertical units pitch the camera by
        // -10, shown as 350.
        Assert.Equal(30, player.eulerAngles.y, 0);
        Assert.Equal(350, cam.localRotation.eulerAngles.x, 0);
        Do("mouse 0 1000", "1");
        // A large move stops at -90 degrees (270); moving back 50 units gives 280.
        Assert.Equal(270, cam.eulerAngles.x, 0);
        Do("mouse 0 -50", "1");
        Assert.Equal(280, cam.eulerAngles.x, 0);

        PlayerLookManager.Instance().UnlockCursor();
        Do("mouse 150 0", "1");
        Assert.Equal(30, player.eulerAngles.y, 0);
        PlayerLookManager.Instance().LockCursor();
        // Escape is expected to unlock the cursor again, so the later mouse move leaves the yaw at
        // 30.
        Run(1, "escape");
        Do("mouse 150 0", "1");
        Assert.Equal(30, player.eulerAngles.y, 0);
    }

    [Fact]
    public void CameraBobsWhileWalking()
    {
        NewGame();
        var cam = Find("Main Camera").transform;
        Run(5);
        var rest = cam.localPosition;
        Run(20, "w");
        Assert.NotEqual(rest, cam.localPosition);
    }

    [Fact]
    public void StaminaWaitsThenRegenerates()
    {
        NewGame();
        Assert.True(Get<PlayerStaminaManager>().SubtractStamina(50));
        Run(45);
        // 45 steps (0.9 seconds) after spending, stamina has not started to return.
        Assert.Equal(50, P.stamina);
        Run(10);
        Assert.InRange(P.stamina, 50.5f, 51);
        Run(500);
        Assert.Equal(P.maxStamina, P.stamina);
        Assert.False(Get<PlayerStaminaManager>().SubtractStamina(200));
    }

    [Fact]
    public void HealthRegeneratesWithStaminaAndDamageEndsTheGame()
    {
        NewGame();
        P.HP = 50;
        P.stamina = 50;
        P.staminaRegen = 0;
        Run(100);
        // 100 steps are 2 seconds; with staminaRegen zero, stamina stays at 50, and the expected
        // gain is healthRegen per second at half rate.
        Assert.Equal(50 + 2 * P.healthRegen * 0.5f, P.HP, 1);

        var health = Get<PlayerHealthManager>();
        Run(10, "mouse 1");
        Assert.True(Get<PlayerJavelinThrow>().throwForce > 0);
        health.Damage(10);
        Assert.Equal(0, Get<PlayerJavelinThrow>().throwForce);
        Assert.True(health.gruntSource.isPlaying);
        Assert.False(Shown("End Canvas"));
        health.Damage(100);
        Assert.True(Shown("End Canvas"));
    }

    [Fact]
    public void BorderDrainsHealthUntilTheEnd()
    {
        NewGame();
        P.healthRegen = 0;
        Find("Player").transform.position = new Vector3(0, 0, 52);
        Run(10);
        // At z = 52 the border takes 0.1 HP on 9 of the 10 steps, 99.1 left in all.
        Assert.Equal(100 - 9 * 0.1f, P.HP, 2);
        Run(1000);
        Assert.True(Shown("End Canvas"));
        Assert.True(P.HP <= 0);
    }
}
