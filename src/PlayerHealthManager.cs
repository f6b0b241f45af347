/*
 * Keeps the player's health in the shared PlayerState. It regenerates health each frame while the
 * player is safe, handles incoming damage, and ends the game when health reaches 0.
 */
using UnityEngine;

public class PlayerHealthManager : MonoBehaviour
{
    public PlayerState PState;
    public AudioClip[] grunts;
    public AudioSource gruntSource;
    public QuitGame QGame;

    private void Start()
    {

    }

    private void Update()
    {
        //health regeneration iff player is in safe zone, scaled by remaining stamina
        if (PState.status == PlayerState.PlayerStatus.SAFE && PState.HP < PState.maxHP && PState.playing)
        {
            // The rate scales with the stamina fraction, e.g. a regen of 10 at half stamina adds 5
            // HP per second, and the result is capped at maxHP.
            float newHP = PState.HP + Time.deltaTime * PState.healthRegen * (PState.stamina / PState.maxStamina);
            PState.HP = newHP > PState.maxHP ? PState.maxHP : newHP;
        }
    }

    public void Damage(float damage)
    {
        PState.HP -= damage;
        // The game over menu opens, yet the javelin hook and the grunt sound below still run for
        // this hit.
        if (PState.HP <= 0)
            QGame.GameOverMenu();
        GetComponent<PlayerJavelinThrow>().OnDamaged();
        gruntSource.clip = grunts[Random.Range(0, grunts.Length)];
        gruntSource.Play();
    }

    //for healthbar implementation
    public float GetHealth()
    {
        return PState.HP;
    }

    [ContextMenu("Hurt test")]
    private void Hurt()
    {
        Damage(200);
    }
}
