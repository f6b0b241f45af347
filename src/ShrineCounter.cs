/*
 * Each frame counts every object tagged Shrine by owner, keeping playersShrinesCount in step with
 * the player's total and raising enemysShrineDestroyed when the enemy's total drops.
 */
using UnityEngine;

public class ShrineCounter : MonoBehaviour
{
    GameObject[] allShrines;

    public static int playersShrinesCount;
    public static bool enemysShrineDestroyed;

    int countP;
    int countOldP;

    int countE;
    int countOldE;

    bool isChanged;

    void Start()
    {
        countP = 0;
        countE = 0;

        playersShrinesCount = 0;

        enemysShrineDestroyed = false;
        isChanged = false;
    }

    void Update()
    {
        allShrines = GameObject.FindGameObjectsWithTag("Shrine");

        countP = 0;
        countE = 0;

        for(int i = 0; i < allShrines.Length; i++)
        {
            if(allShrines[i].GetComponent<Shrine>().isPlayers == true)
            {
                countP++;
            }
            else
            {
                countE++;
            }
        }

        // Player shrines count
        if(countP > countOldP)
        {
            // Applies the difference, e.g. old 2, now 3 adds 1; starting from 0 this keeps the
            // static equal to countP.
            playersShrinesCount += (countP - countOldP);
            countOldP = countP;
        }
        else if(countP < countOldP)
        {
            playersShrinesCount -= (countOldP - countP);
            countOldP = countP;
        }
        // A destroyed enemy shrine raises the flag, which stays up until AlertedState rebuilds
        if(countE < countOldE && !enemysShrineDestroyed)
        {
            enemysShrineDestroyed = true;
            isChanged = true;
        }
        else 
        {
            // On the frame the flag is raised, countOldE keeps the higher count; it catches up on
            // the next frame once the flag is set.
            countOldE = countE;
        }
    }
}
