/*
 * Interacting adds one rope to player state and deactivates this object.
 */
using UnityEngine;

public class RopeScript : Item
{
    public RopeScript() { }
    public override void Interact()
    {
        PState.ropes += 1;
        gameObject.SetActive(false);
    }

}
