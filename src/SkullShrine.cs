using UnityEngine;

/// <summary>
/// As the player's, it adds 10 to staminaRegen; as the enemy's, it keeps the enemy immortal every
/// frame.
/// </summary>
public class SkullShrine : Shrine
{
    // Start is called before the first frame update
    void Start()
    {
        isBuilt = true;

        if (isPlayers)
        {
            PState.staminaRegen += 10;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isPlayers)
        {
            EState.mortal = false;
        }
    }

    public override void Terminate()
    {
        if (isPlayers)
        {
            PState.staminaRegen -= 10;
        }
        else
        {
            // Any enemy skull that is broken makes the enemy mortal, even if another one still
            // stands.
            EState.mortal = true;
        }

        base.Terminate();
    }
}
