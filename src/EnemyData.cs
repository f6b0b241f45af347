/*
 * Base enemy stats that EnemyState.Reset copies into the live EnemyState.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyData", menuName = "Enemy Data")]
public class EnemyData : ScriptableObject
{
  public float maximumHealth;
  public float HP;
  public float baseHealthRegen;
  public float baseMovementSpeed;
  public float baseMovementSpeedSquared;
  public float mortality;
}
