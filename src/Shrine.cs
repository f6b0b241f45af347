/*
 * A built shrine that takes damage via OnDamage and, once past breakingDamage, terminates: it
 * restores its rubble to the same ShrineManager slot, starts the rubble's Destroy animation and
 * destroys itself. Subclasses undo their effects before calling base.Terminate.
 */
using UnityEngine;

public class Shrine : Shribble
{
    private Rubble rubble;
    private int index;
    public float breakingDamage;
    private float curDamage;

    // Start is called before the first frame update
    void Start()
    {
        isBuilt = true;
        gameObject.tag = "Shrine";
        curDamage = 0;
    }

    public void OnDamage(float damage)
    {
        curDamage += damage;
        // Strictly greater: with breakingDamage 10, hits of 5 and 5 leave it standing.
        if (curDamage > breakingDamage)
            Terminate();
    }

    public void SetRubbleIndexAndData(Rubble rubble, int index, EnemyState EState, PlayerState PState, GeneralData GData)
    {
        this.rubble = rubble;
        this.index = index;
        this.EState = EState;
        this.PState = PState;
        this.GData = GData;
    }

    public void SetIsPlayers(bool isPlayers)
    {
        this.isPlayers = isPlayers;
    }
    
    public override void Terminate()
    {
        rubble.gameObject.SetActive(true);
        ShrineManager.Instance().Set(rubble, index);
        rubble.Terminate();
        Destroy(gameObject);
    }
}
