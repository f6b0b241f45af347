/*
 * Interacting adds one statue to player state and deactivates this object.
 */
using UnityEngine;

public class StatueScript : Item
{
    public StatueScript() { }
    public override void Interact()
    {
        PState.statues += 1;
        gameObject.SetActive(false);
    }
}
