/*
 * Holds a reference to an EnemyHealthManager; Start and Update do nothing.
 */
using UnityEngine;


public class EnemyComponent : MonoBehaviour
{
    public EnemyHealthManager EHManager;

    void Start()
    {
    }

    void Update()
    {

    }

}
