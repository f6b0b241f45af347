/*
 * Checks and spends the resources a shrine costs. HasResources compares each of the seven price
 * fields of the shrine's entry with the player's counts. RemoveResources subtracts only after that
 * check passes, so a failed purchase leaves the inventory untouched.
 */
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
    public enum ShrineType { CRYSTAL, STATUE, FLOWER, SKULL, MUSHROOM };

    public PlayerState PState;
    public ShrineData PSData;

    private void Start()
    {
    }
    
    private void Update()
    {
    }

    /// <summary>
    /// The enum value indexes PSData.items, so items must be ordered CRYSTAL, STATUE, FLOWER,
    /// SKULL, MUSHROOM. Any single shortfall returns false, and a count equal to the price passes.
    /// </summary>
    public bool HasResources(ShrineType sType)
    {
        if (((PSData.items[(int)sType]).price.stick) > PState.sticks)
            return false;
        if (((PSData.items[(int)sType]).price.rope) > PState.ropes)
            return false;
        if (((PSData.items[(int)sType]).price.crystal) > PState.crystals)
            return false;
        if (((PSData.items[(int)sType]).price.mushroom) > PState.mushrooms)
            return false;
        if (((PSData.items[(int)sType]).price.staute) > PState.statues)
            return false;
        if (((PSData.items[(int)sType]).price.flower) > PState.flowers)
            return false;
        if (((PSData.items[(int)sType]).price.skull) > PState.skulls)
            return false;
        return true;
    }

    public bool RemoveResources(ShrineType sType)
    {
        if (!HasResources(sType))
            return false;

        // All seven counts are reduced together, e.g. a price of 2 sticks with 5 in hand leaves 3.
        PState.sticks -= ((PSData.items[(int)sType]).price.stick);
        PState.ropes -= ((PSData.items[(int)sType]).price.rope);
        PState.crystals -= ((PSData.items[(int)sType]).price.crystal);
        PState.mushrooms -= ((PSData.items[(int)sType]).price.mushroom);
        PState.statues -= ((PSData.items[(int)sType]).price.staute);
        PState.flowers -= ((PSData.items[(int)sType]).price.flower);
        PState.skulls -= ((PSData.items[(int)sType]).price.skull);

        return true;
    }
}
