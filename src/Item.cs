/*
 * Gives pickup subclasses a shared player state asset to update.
 */
using UnityEngine;

public class Item : Interactable
{
    public PlayerState PState;
}
