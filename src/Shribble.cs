/*
 * Common base for shrine sites: type holds a ShribbleType value, isPlayers the owner, plus shared
 * state references.
 */
using UnityEngine;

public enum ShribbleType
{
    NONE,
    CRYSTAL,
    STATUE,
    FLOWER,
    SKULL,
    MUSHROOM
}

public class Shribble : Interactable
{
    public int type;
    public bool isBuilt;

    public bool isPlayers;

    public EnemyState EState;
    public PlayerState PState;

    public GeneralData GData;
}
