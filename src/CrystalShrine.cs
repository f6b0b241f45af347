using UnityEngine;

/// <summary>
/// As the enemy's, it adds 3 to spearReload; as the player's, it holds timeFlowSpeed at 0.9 for the
/// Timer.
/// </summary>
public class CrystalShrine : Shrine
{
    // Start is called before the first frame update
    void Start()
    {
        isBuilt = true;

        if (isPlayers)
        {
            //nothing
        }
        else
        {
            PState.spearReload += 3;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isPlayers)
        {
            // This is set every frame, so removing one player crystal while another remains puts
            // 0.9 back on the next frame.
            GData.timeFlowSpeed = 0.9f;
        }
    }

    public override void Terminate()
    {
        if (isPlayers)
        {
            GData.timeFlowSpeed = 1;
        }
        else
        {
            PState.spearReload -= 3;
        }

        base.Terminate();
    }
}
