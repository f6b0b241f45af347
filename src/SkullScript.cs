/*
 * Interacting adds one skull to player state and deactivates this object.
 */
using UnityEngine;

public class SkullScript : Item
{
    public SkullScript() { }
    public override void Interact()
    {
        PState.skulls += 1;
        gameObject.SetActive(false);
    }
}
