/*
 * Moves the player with physics forces in FixedUpdate. Input pushes the rigidbody, with less force
 * in the air. While grounded, speed eases to zero when there is no input and is capped at the walk
 * or sprint limit, and sprinting drains stamina. Grounded is set by contacts within the standing
 * slope and cleared on any collision exit or jump. Update plays a random footstep each time
 * accumulated distance crosses a whole step, and raises breathing volume as stamina falls.
 */
using System;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    
    Rigidbody rb;
    public bool isRunning;
    private float minBreathVolume;
    private float deaccelXV;
    private float deaccelYV;
    private float deaccelZV;
    public float steps;
    private Vector3 lastPos;

    private float maxBreathVolume = 1f;
    private float maxBreathPoint = 40f;
    private float minBreathPoint = 10f;
    float breathSlope;
    float breathOffset;

    public PlayerData PData;
    public PlayerState PState;

    public AudioClip[] footstepsGrass;
    public AudioSource stepSource;
    private PlayerStaminaManager staManager;
    public AudioSource breathSource;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        lastPos = transform.position;
        staManager = GetComponent<PlayerStaminaManager>();
        // Breath volume falls linearly from its max at stamina 10 to its min at stamina 40. With
        // min volume 0, the slope is -1/30 and the offset 4/3, so stamina 25 gives 0.5.
        breathSlope = (maxBreathVolume - minBreathVolume) / (minBreathPoint - maxBreathPoint);
        breathOffset = maxBreathVolume - (breathSlope * minBreathPoint);
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale > 0 && PState.grounded)
        {
            Footsteps();
        }
        float sta = staManager.GetStamina();
        if (sta < minBreathPoint)
            breathSource.volume = maxBreathVolume;
        else if (sta > maxBreathPoint)
            breathSource.volume = minBreathVolume;
        else
            breathSource.volume = breathSlope * sta + breathOffset;
    }

    private void FixedUpdate()
    {
        if(Time.timeScale > 0)
        {
            MovePlayer();
        }
    }

    private void MovePlayer()
    {
        if (PState.grounded)
        {
            rb.AddRelativeForce(Input.GetAxis("Horizontal") * PState.moveAcceleration, 0, Input.GetAxis("Vertical") * PState.moveAcceleration);
        }
        else
        {//in the air
            rb.AddRelativeForce(Input.GetAxis("Horizontal") * PState.moveAcceleration * PState.moveAirModifier, 0, Input.GetAxis("Vertical") * PState.moveAcceleration * PState.moveAirModifier);
        }

        if (PState.grounded)
        {
            Vector3 vec;

            if (Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") == 0)
            {
                // With no input, SmoothDamp eases each velocity axis, the vertical one included,
                // toward zero over roughly moveDeacceleration seconds.
                vec = new Vector3(Mathf.SmoothDamp(rb.velocity.x, 0.0f, ref deaccelXV, PState.moveDeacceleration),
                Mathf.SmoothDamp(rb.velocity.y, 0.0f, ref deaccelYV, PState.moveDeacceleration),
                Mathf.SmoothDamp(rb.velocity.z, 0.0f, ref deaccelZV, PState.moveDeacceleration));
            }
            else
            {
                vec = new Vector3(rb.velocity.x, rb.velocity.y, rb.velocity.z);
            }

            float max = GetRunInput();

            // Squared lengths are compared so no square root is needed, and the whole vector,
            // vertical part included, is scaled down.
            if (vec.sqrMagnitude > max * max)
            {
                vec.Normalize();
                vec *= max;
            }
            rb.velocity = vec;
        }
        GetJumpInput();
    }

    private void GetJumpInput()
    {
        if (Input.GetButton("Jump") && PState.grounded)
        {
            PState.grounded = false;
            rb.velocity = new Vector3(rb.velocity.x, PState.jumpVelocity, rb.velocity.z);
        }
    }

    private float GetRunInput()
    {
        float run = PState.maxSpeed;
        if (PState.canSprint)
        {
            if (
                Input.GetKey(KeyCode.LeftShift) &&
                !PState.aiming &&
                !PState.charging &&
                staManager.SubtractStamina(PState.sprintStaminaPerSecond * Time.deltaTime)
                )
            {
                run *= PState.runModifier;
            }
        }
        return run;
    }

    private void Footsteps()
    {
        var dist = Vector3.Distance(transform.position, lastPos);
        // For example, stepsSpeed π at base speed gives one step per unit travelled.
        var stepSample = dist * PData.stepsSpeed / Mathf.PI * PData.movementSpeed / PState.maxSpeed;

        // A sound plays when the running total crosses an integer; for example, 2.9 plus 0.2
        // reaches 3.1.
        if (Mathf.Floor(stepSample + steps) > Mathf.Floor(steps))
        {
            stepSource.clip = footstepsGrass[UnityEngine.Random.Range(0, footstepsGrass.Length)];
            stepSource.Play();
        }
        steps += stepSample;
        lastPos = transform.position;
    }

    private void OnCollisionStay(Collision collision)
    {
        foreach (ContactPoint contact in collision.contacts)
        {
            if (Vector3.Angle(contact.normal, Vector3.up) < PState.maximumStandingSlope)
            {
                PState.grounded = true;
            }
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        // Leaving any collider clears grounded, even if another contact remains; OnCollisionStay
        // sets it again on the next step.
        PState.grounded = false;
    }
}
