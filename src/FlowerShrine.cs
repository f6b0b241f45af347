using UnityEngine;

/// <summary>
/// As the player's, it adds 0.5 to maxSpeed; as the enemy's, it turns off sprinting every frame
/// until it is removed.
/// </summary>
public class FlowerShrine : Shrine
{
    // Start is called before the first frame update
    void Start()
    {
        isBuilt = true;

        if (isPlayers)
        {
            PState.maxSpeed += 0.5f;
            // The squared speed is cached, so it must be recalculated whenever maxSpeed changes.
            PState.UpdateSpeedSquared();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isPlayers)
        {
            PState.canSprint = false;
        }
    }

    public override void Terminate()
    {
        if (isPlayers)
        {
            PState.maxSpeed -= 0.5f;
            PState.UpdateSpeedSquared();
        }
        else
        {
            PState.canSprint = true;
        }

        base.Terminate();
    }
}
