/*
 * Interacting adds one stick to player state and deactivates this object.
 */
using UnityEngine;

public class StickScript : Item
{
    public StickScript() { }
    public override void Interact()
    {
        PState.sticks += 1;
        gameObject.SetActive(false);
    }
}
