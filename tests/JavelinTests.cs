/*
 * Drives the player's javelin through simulated frames and mouse buttons, and checks the aimed
 * throw, the thrust and how each is cancelled. Holding the right button aims and charges a throw,
 * and pressing the left button while aiming releases it. The left button on its own charges a
 * thrust. Every test starts a new game, then reads the live PlayerState and the first
 * PlayerJavelinThrow found, so values are re-read after each step.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class JavelinTests
{
    static PlayerState P => Assets.PState;
    /// <summary>
    /// Looked up on every access, so after a throw Hand.javelin can read null and later hold a new
    /// javelin.
    /// </summary>
    static PlayerJavelinThrow Hand => Get<PlayerJavelinThrow>();
    /// <summary>
    /// Width of the crosshair image, which these tests use as the visible spread: 16 at full aim
    /// and 50 after the throw.
    /// </summary>
    static float Crosshair => Find("Crosshair").GetComponent<UnityEngine.UI.RawImage>().rectTransform.size.x;

    /// <summary>
    /// The javelin is captured before release because Hand.javelin is null after the throw. The
    /// extra free frame lets the launch velocity be read.
    /// </summary>
    static GameObject Throw(int aimFrames)
    {
        Run(aimFrames, "mouse 1");
        var javelin = Hand.javelin;
        Run(1, "mouse 1", "mouse 0");
        Run(1);
        return javelin;
    }

    [Fact]
    public void AimingChargesTightensAndThrows()
    {
        NewGame();
        var javelin = Hand.javelin;
        var start = javelin.transform.localPosition;
        Run(50, "mouse 1");
        Assert.Equal(P.throwForceGain, Hand.throwForce, 0);
        Assert.Equal(P.maxSpearSpread, Hand.throwSpread);
        // While aiming, the javelin is drawn back at least 0.2 along its local z.
        Assert.True(javelin.transform.localPosition.z < start.z - 0.2f);
        Run(200, "mouse 1");
        // The charge is capped at maxThrowForce minus minThrowForce, so it counts only the part
        // above the minimum.
        Assert.Equal(P.maxThrowForce - P.minThrowForce, Hand.throwForce);
        Assert.Equal(P.minSpearSpread, Hand.throwSpread);
        Assert.Equal(16, Crosshair, 0);

        Run(1, "mouse 1", "mouse 0");
        Assert.Null(javelin.transform.parent);
        Assert.Equal(0, javelin.layer);
        // The throw costs the charge divided by 5 in stamina. For example, a capped charge of 50
        // would cost 10.
        Assert.Equal(P.maxStamina - (P.maxThrowForce - P.minThrowForce) / 5, P.stamina, 0);
        Run(1);
        // Read one frame after release. The minimum plus the capped charge equals maxThrowForce,
        // which the expected speed scales by 1/0.5 and by one 0.02 s frame.
        Assert.Equal(P.maxThrowForce / 0.5f * 0.02f, javelin.GetComponent<Rigidbody>().velocity.magnitude, 0);
        Assert.Equal(50, Crosshair);
        Assert.True(Hand.gruntSource.isPlaying);
        Assert.Null(Hand.javelin);
    }

    [Fact]
    public void ReleasingTheAimPutsTheJavelinBackAndWaits()
    {
        NewGame();
        var javelin = Hand.javelin;
        Run(30, "mouse 1");
        Run(1);
        Assert.Equal(Vector3.zero, javelin.transform.localPosition);
        Assert.Equal(0, Hand.throwForce);
        // Letting go of aim returns the javelin, drops the charge and starts the counter at
        // spearAttackRate. While that counter runs, aiming again builds no force.
        Assert.Equal(P.spearAttackRate, Hand.GetReloadCounter());
        Run(5, "mouse 1");
        Assert.Equal(0, Hand.throwForce);
    }

    [Fact]
    public void NoStaminaKeepsTheCharge()
    {
        NewGame();
        Run(50, "mouse 1");
        // With stamina at 1, below the cost, the throw is refused: the javelin stays on its
        // animate point and keeps its charge.
        P.stamina = 1;
        Run(1, "mouse 1", "mouse 0");
        Assert.Same(Hand.javelin.transform.parent, Find("Javelin Animate Point").transform);
        Assert.True(Hand.throwForce > 0);
    }

    [Fact]
    public void ThrownJavelinFliesSticksAndGoes()
    {
        NewGame();
        Find("Player").transform.rotation = Quaternion.Euler(0, 270, 0);
        var javelin = Throw(50);
        var body = javelin.GetComponent<Rigidbody>();
        // The javelin's forward axis points along its velocity at launch.
        Assert.Equal(0, Vector3.Angle(body.velocity, javelin.transform.forward), 0);
        float vy = body.velocity.y;
        Run(1);
        // One frame of gravity lowers vy by 9.81 × 0.02 = 0.1962, checked to two decimals.
        Assert.Equal(vy - 9.81f * 0.02f, body.velocity.y, 2);
        Run(20);
        // On impact the javelin parents to the object it hit, turns kinematic and stops.
        Assert.StartsWith("Rubble", javelin.transform.parent.name);
        Assert.True(body.isKinematic);
        Assert.Equal(Vector3.zero, body.velocity);
        // Waits spearReload seconds, but never less than 50 frames, for a new javelin to reach the
        // hand.
        Run(P.spearReload > 1 ? (int)(P.spearReload * 50) : 50);
        Assert.NotNull(Hand.javelin);
        // A destroyed UnityEngine.Object converts to false, so this checks the stuck javelin is
        // gone after 45 seconds.
        Run(45 * 50);
        Assert.False(javelin);

        Find("Player").transform.position = new Vector3(0, 0, -45);
        Find("Player").transform.rotation = Quaternion.Euler(0, 180, 0);
        // With the ground switched off, even a one-frame throw must be gone within 200 frames.
        Find("Ground").SetActive(false);
        Run(10);
        javelin = Throw(1);
        Run(200);
        Assert.False(javelin);
    }

    [Fact]
    public void ThrownJavelinHurtsTheEnemyOnlyWhenMortal()
    {
        NewGame();
        var enemy = Find("Enemy");
        // Turning the agent off keeps the enemy at the position set here, 8 units along z.
        enemy.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        enemy.transform.position = new Vector3(0, 0, 8);
        var javelin = Throw(50);
        float speed = javelin.GetComponent<Rigidbody>().velocity.magnitude;
        Run(20);
        Assert.Same(enemy.transform, javelin.transform.parent);
        Assert.Equal(100, Assets.EState.HP);

        ((Shrine)ShrineManager.Instance().getShribbles()[16]).OnDamage(100);
        Run(400);
        javelin = Throw(50);
        speed = javelin.GetComponent<Rigidbody>().velocity.magnitude;
        Run(20);
        // Damage is speed² / 300 × mortality. For example, speed 10 with mortality 1 takes 100 /
        // 300 ≈ 0.33 HP.
        Assert.Equal(100 - speed * speed / 300 * Assets.EState.mortality, Assets.EState.HP, 0);
    }

    [Fact]
    public void ThrustStrikesTheFirstShrineInsideTheSphere()
    {
        NewGame();
        Run(100, "mouse 0");
        // Holding the left button for 100 frames caps the thrust charge at max minus min and sets
        // the Animator's Charge flag.
        Assert.Equal(P.maxThrustForce - P.minThrustForce, Hand.thrustForce);
        Assert.True(Find("Player").GetComponent<Animator>().GetBool("Charge"));
        Run(1);
        // Releasing costs the charge divided by 3 in stamina and plays the Thrust clip.
        Assert.Equal(P.maxStamina - (P.maxThrustForce - P.minThrustForce) / 3, P.stamina, 0);
        Assert.Equal("Thrust", Find("Player").GetComponent<Animator>().currentClip);
        Run(10);
        // The sphere collider is live only for a window: on 10 frames after release and off again
        // by 20.
        Assert.True(Hand.javelin.GetComponent<JavelinScript>().sphereCollider.enabled);
        Run(10);
        Assert.False(Hand.javelin.GetComponent<JavelinScript>().sphereCollider.enabled);

        Find("Player").transform.position = new Vector3(-9, 0, 32.5f);
        var shrine = (Shrine)ShrineManager.Instance().getShribbles()[16];
        // Each round is a 60-frame charge and a 30-frame wait. Three thrusts leave the shrine in
        // slot 16 standing, and the fourth turns it into Rubble.
        for (int i = 0; i < 3; i++) { Run(60, "mouse 0"); Run(30); }
        Assert.Same(shrine, ShrineManager.Instance().getShribbles()[16]);
        Run(60, "mouse 0");
        Run(30);
        Assert.IsType<Rubble>(ShrineManager.Instance().getShribbles()[16]);
    }

    [Fact]
    public void AimingOrDamageCancelsTheThrustUntilBothButtonsAreUp()
    {
        NewGame();
        Run(20, "mouse 0");
        // Pressing the right button during a thrust charge drops the charge and sets interrupted.
        // Holding both buttons charges nothing, and interrupted clears only after a frame with
        // both buttons up.
        Run(1, "mouse 0", "mouse 1");
        Assert.Equal(0, Hand.thrustForce);
        Assert.True(Hand.interrupted);
        Run(50, "mouse 0", "mouse 1");
        Assert.Equal((0f, 0f), (Hand.thrustForce, Hand.throwForce));
        Run(1);
        Assert.False(Hand.interrupted);

        Run(20, "mouse 0");
        Get<PlayerHealthManager>().Damage(1);
        Assert.Equal(0, Hand.thrustForce);
        Run(10, "mouse 1");
        Assert.Equal(0, Hand.throwForce);
        Run(1);
        Run(10, "mouse 1");
        // Damage during aim drops the throw charge and returns the javelin to its local origin.
        Get<PlayerHealthManager>().Damage(1);
        Assert.Equal(0, Hand.throwForce);
        Assert.Equal(Vector3.zero, Hand.javelin.transform.localPosition);
    }
}
