/*
 * Interacting adds one flower to player state and deactivates this object.
 */
using UnityEngine;

public class FlowerScript : Item
{
    public FlowerScript() { }
    public override void Interact()
    {
        PState.flowers += 1;
        gameObject.SetActive(false);
    }

}
