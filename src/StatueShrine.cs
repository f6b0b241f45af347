/*
 * Shifts EState.mortality by 0.5 on Start, up for a player shrine and down for an enemy one;
 * Terminate reverses that shift before the base teardown.
 */
using UnityEngine;

public class StatueShrine : Shrine
{
    // Start is called before the first frame update
    void Start()
    {
        isBuilt = true;

        if (isPlayers)
        {
            EState.mortality += 0.5f;
        }
        else
        {
            EState.mortality -= 0.5f;
        }
    }

    public override void Terminate()
    {
        if (isPlayers)
        {
            EState.mortality -= 0.5f;
        }
        else
        {
            EState.mortality += 0.5f;
        }

        base.Terminate();
    }
}
