/*
 * Live enemy stats shared through an asset, read and written by AI, the states and the health
 * scripts. Reset refills them from EData.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyState", menuName = "Enemy State")]
public class EnemyState : ScriptableObject
{
  public float HP;
  public float maxHP;
  public float healthRegen;
  public float movementSpeed;
  public float movementSpeedSquared;
  public bool mortal;
  public float mortality;
   public EnemyData EData;


   /// <summary>
   /// Fills HP to the maximum and always sets mortal to true. AI.Start and HidingScript.Start call
   /// it.
   /// </summary>
   public void Reset()
  {
      
      HP = EData.maximumHealth;
      maxHP = EData.maximumHealth;
      healthRegen = EData.baseHealthRegen;
      movementSpeed = EData.baseMovementSpeed;
      movementSpeedSquared = EData.baseMovementSpeedSquared;
      mortal = true;
      mortality = EData.mortality;

  }
}
