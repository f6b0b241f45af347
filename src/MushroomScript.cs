/*
 * Interacting adds one mushroom to player state and deactivates this object.
 */
using UnityEngine;

public class MushroomScript : Item
{
    public MushroomScript() { }
    public override void Interact()
    {
        PState.mushrooms += 1;
        gameObject.SetActive(false);
    }

}
