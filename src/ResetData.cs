/*
 * When the scene starts, restores the player and enemy state and unfreezes time.
 */
using UnityEngine;

public class ResetData : MonoBehaviour
{
    public PlayerState PState;
    public EnemyState EState;

	private void Start()
    {
        PState.Reset();
        EState.Reset();
        Time.timeScale = 1f;
    }
}
