/*
 * Interacting adds one crystal to player state and deactivates this object.
 */
using UnityEngine;

public class CrystalScript : Item
{
    public CrystalScript() { }
    public override void Interact()
    {
        PState.crystals += 1;
        gameObject.SetActive(false);
    }
}
