/*
 * Runs the player's spear. Holding Fire2 charges a throw, pulling the held javelin back, and
 * spread tightens once the force is capped; pressing Fire1 while charged throws it. Holding Fire1
 * with no throw charge instead charges a melee thrust, released on Fire1 up. Both cost stamina and
 * set a reload counter that must reach zero before the next action. The interrupted flag blocks
 * charging until both buttons are up. When the counter runs out with no javelin held, a new one is
 * spawned from the prefab. PState's aiming and charging flags expose the current mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerJavelinThrow : MonoBehaviour
{
    float reloadCounter = 0f;
    public GameObject javelin;
    public GameObject spawnPoint;
    public GameObject javelinAnimatePoint;
    public GameObject javelinMaxPoint;
    public GameObject thrustMaxPoint;
    public GameObject prefab;
    public GameObject playerCamera;
    public GameObject spearBobPoint;

    private Vector3 lastPos;
    private Vector3 centrePos;
    private Vector3 bobPos;
    private float spearBobSteps;

    public PlayerData PData;
    public PlayerState PState;
    public Animator anim;
    public PlayerStaminaManager staminaManager;

    public float throwSpread;
    public float throwForce;
    public float thrustForce;
    public bool interrupted = false;

    public RawImage crosshair;

    public AudioClip[] grunts;
    public AudioSource gruntSource;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        PState.Reset();
        staminaManager = GetComponent<PlayerStaminaManager>();
        lastPos = transform.position;
        centrePos = spearBobPoint.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (!PState.playing || Time.timeScale == 0)
        {
            return;
        }
        if (PState.grounded && Time.timeScale > 0)
        {
            SpearBob();
        }
        lastPos = transform.position;
        if (reloadCounter > 0)
        {
            reloadCounter -= Time.deltaTime;
            // A new javelin appears only once the counter crosses zero with the hand empty. It
            // stays parented to the animation point and kinematic until thrown.
            if (reloadCounter <= 0 && !javelin)
            {
                javelin = Instantiate(prefab, spawnPoint.transform.position, spawnPoint.transform.rotation);
                javelin.transform.parent = javelinAnimatePoint.transform;
                javelin.GetComponent<Rigidbody>().isKinematic = true;
                reloadCounter = 0;
            }
        }
        if ((!Input.GetButton("Fire1")) && (!Input.GetButton("Fire2")))
        {
            interrupted = false;
        }
        // A throw costs a fifth of the charged force in stamina. With too little stamina nothing
        // happens, and the charge is kept.
        if (Input.GetButtonDown("Fire1") && reloadCounter <= 0 && throwForce > 0 && staminaManager.SubtractStamina(throwForce/5))
        {
            javelin.transform.parent = null;
            // Layer 0 is set on the javelin and only on its direct children.
            javelin.layer = 0;
            foreach(Transform tr in javelin.transform)
            {
                tr.gameObject.layer = 0;
            }
            reloadCounter = PState.spearReload;
            Rigidbody rb = javelin.GetComponent<Rigidbody>();
            rb.isKinematic = false;
            // Sideways force is a random point in a disc of radius throwSpread; for example,
            // spread 2 at angle 0 gives x force in [0, 2). Forward force is the charge plus the
            // minimum throw force.
            float angle = Random.value * Mathf.PI * 2;
            float distance = Random.value * throwSpread;
            rb.AddRelativeForce(Mathf.Cos(angle) * distance, 
                Mathf.Sin(angle) * distance, 
                throwForce + PState.minThrowForce);
            javelin = null;
            throwForce = 0;
            PState.aiming = false;
            crosshair.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 50);
            crosshair.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50);

            gruntSource.clip = grunts[Random.Range(0, grunts.Length)];
            gruntSource.Play();
        }
        if (Input.GetButtonUp("Fire1") && reloadCounter <= 0)
        {
            // A thrust needs some stored force and a third of it in stamina. Either way, the
            // charge is dropped on release.
            if (thrustForce > 0 && staminaManager.SubtractStamina(thrustForce / 3))
            {
                anim.SetBool("Thrust", true);
                reloadCounter = PState.spearAttackRate;
            }
            thrustForce = 0;
            anim.SetBool("Charge", false);
            PState.charging = false;
        }

        if (Input.GetButton("Fire2") && thrustForce == 0 && reloadCounter <= 0 && !interrupted)
        {
            throwForce += Time.deltaTime * PState.throwForceGain;
            // Charge is capped at max minus min throw force, because the minimum is added at
            // release. Only once the charge is capped does spread shrink toward its minimum;
            // before that it stays at the maximum.
            if (throwForce > PState.maxThrowForce-PState.minThrowForce)
            {
                float sumSpread = PState.maxSpearSpread - PState.minSpearSpread;
                throwSpread -= Time.deltaTime * PState.spearAccuracyGain;
                // The crosshair size maps spread linearly, from 16 at minimum spread to 50 at
                // maximum. For example, min 1 and max 3 give sumSpread 2, and spread 2 gives 34 +
                // 16 - 17 = 33.
                crosshair.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 34 * throwSpread / sumSpread + 16 - 34 * PState.minSpearSpread / sumSpread);
                crosshair.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 34 * throwSpread / sumSpread + 16 - 34 * PState.minSpearSpread / sumSpread);
                if (throwSpread < PState.minSpearSpread)
                {
                    throwSpread = PState.minSpearSpread;
                    crosshair.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 34 * throwSpread / sumSpread + 16 - 34 * PState.minSpearSpread / sumSpread);
                    crosshair.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 34 * throwSpread / sumSpread + 16 - 34 * PState.minSpearSpread / sumSpread);
                }
                throwForce = PState.maxThrowForce - PState.minThrowForce;
            }
            else
            {
                throwSpread = PState.maxSpearSpread;
            }
            // The held javelin slides toward the max point in proportion to the charge, reaching
            // halfway at half the capped force.
            javelin.transform.position = Vector3.Lerp(spawnPoint.transform.position, javelinMaxPoint.transform.position, throwForce / (PState.maxThrowForce - PState.minThrowForce));
            PState.aiming = true;
        }
        if (Input.GetButton("Fire1") && throwForce == 0 && reloadCounter <= 0 && !interrupted)
        {
            anim.SetBool("Charge", true);
            anim.SetBool("Thrust", false);
            thrustForce += Time.deltaTime * PState.thrustForceGain;
            if (thrustForce > PState.maxThrustForce - PState.minThrustForce)
            {
                thrustForce = PState.maxThrustForce - PState.minThrustForce;
            }
            anim.SetFloat("Force", thrustForce);
            PState.charging = true;
        }
        // Releasing Fire2 without throwing cancels the aim and returns the javelin to its rest
        // point, but still costs a reload delay.
        if (Input.GetButtonUp("Fire2") && !interrupted && javelin != null)
        {
            if (javelin)
            {
                javelin.transform.position = javelinAnimatePoint.transform.position;
            }
            reloadCounter = PState.spearAttackRate;
            throwForce = 0;
            crosshair.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 50);
            crosshair.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50);
            PState.aiming = false;
        }
        // Pressing Fire2 mid-thrust cancels the thrust and sets interrupted, so neither mode
        // charges until both buttons are up.
        if (Input.GetButtonDown("Fire2") && thrustForce > 0)
        {
            reloadCounter = PState.spearAttackRate;
            thrustForce = 0;
            interrupted = true;
            anim.SetBool("Charge", false);
            PState.charging = false;
        }
    }

    private void SpearBob()
    {
        var dist = Vector3.Distance(lastPos, transform.position);
        // The bob phase advances with the distance moved, scaled by base speed over current max
        // speed.
        spearBobSteps += (dist * PData.spearBobSpeed * PData.movementSpeed / PState.maxSpeed);
        bobPos.x = Mathf.Sin(spearBobSteps) * PData.spearBobX;
        // Doubling the phase for y makes the vertical bob cycle twice per sideways sway.
        bobPos.y = Mathf.Cos(spearBobSteps*2) * PData.spearBobY * (-1.0f);
        spearBobPoint.transform.localPosition = centrePos + bobPos;
    }

    /// <summary>
    /// StrikeEvent and EndStrikeEvent open and close the javelin's melee window, passing in the
    /// animator's charged force.
    /// </summary>
    public void StrikeEvent()
    {
        javelin.GetComponent<JavelinScript>().SetCheckMeelee(anim.GetFloat("Force"));
    }

    public void EndStrikeEvent()
    {
        javelin.GetComponent<JavelinScript>().UnsetCheckMeelee();
    }

    /// <summary>
    /// Damage drops both charges and sets interrupted, so charging waits until the buttons are
    /// released.
    /// </summary>
    public void OnDamaged()
    {
        thrustForce = 0;
        throwForce = 0;
        interrupted = true;
        anim.SetBool("Charge", false);
        if (javelin)
        {
            javelin.transform.position = javelinAnimatePoint.transform.position;
        }
    }

    public float GetReloadCounter()
    {
        return reloadCounter;
    }

    /// <summary>
    /// A positive counter destroys the held javelin and clears all charge state, so a fresh javelin
    /// spawns once the counter runs out.
    /// </summary>
    public void SetReloadCounter(float counter)
    {
        reloadCounter = counter;
        if (counter > 0)
        {
            if (javelin)
            {
                Destroy(javelin);
                javelin = null;
                interrupted = false;

                PState.charging = PState.aiming = false;

                anim.SetBool("Charge", false);
                anim.SetFloat("Force", 0);
                anim.SetBool("Thrust", false);
                throwForce = 0;
                thrustForce = 0;
            }
        }
    }
}
