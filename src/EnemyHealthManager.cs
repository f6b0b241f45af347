/*
 * Regenerates the enemy's HP every frame up to maxHP, tints the renderer green while the enemy is
 * mortal, and applies spear hits only while it is mortal.
 */
using UnityEngine;

public class EnemyHealthManager : MonoBehaviour
{
    public Transform player;
    public EnemyState EState;
    void Start()
    {
        
    }

    void Update()
    {
        if (EState.healthRegen > 0 && EState.HP < EState.maxHP)
        {
            var newHP = EState.HP + Time.deltaTime * EState.healthRegen;
            // The new HP is clamped so regeneration never goes past maxHP.
            EState.HP = newHP > EState.maxHP ? EState.maxHP : newHP;
        }

        if (EState.mortal)
        {
            GetComponent<Renderer>().material.color = Color.green;
        }


    }

    public void OnDamaged(float speed)
    {
        if (!EState.mortal) { return; }

        SpearDamage(speed);
    }

    private void SpearDamage(float speed)
    {

        if (EState.mortality > 0)
        {
            // Damage grows with the square of the speed. Example: speed 30 with mortality 1 gives
            // 900/300 = 3 HP.
            EState.HP -= speed * speed / 300 * EState.mortality;
        }
    }
}
