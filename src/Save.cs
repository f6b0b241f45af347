/*
 * Flat serializable record of one saved game, converted to and from JSON by JsonUtility in
 * PauseMenu, LoadGame and StartScene. Vectors and quaternions are split into float fields, and
 * shrines are an int array from ShrineManager.
 */
using UnityEngine;

[System.Serializable]
public class Save
{

    //player stuff
    public float playerPosX, playerPosY, playerPosZ;
    public float playerRotX, playerRotY, playerRotZ, playerRotW;
    public float cameraRotX, cameraRotY, cameraRotZ, cameraRotW;
    public float playerVelX, playerVelY, playerVelZ;
    public float playerHP;
    public float playerStamina;
    public float playerReloadCounter;

    //inventory
    public int sticks, ropes, crystals, mushrooms, flowers, statues, skulls;

    //time
    public float time;

    //enemy
    public float enemyPosX, enemyPosY, enemyPosZ;
    public float enemyRotX, enemyRotY, enemyRotZ, enemyRotW;
    public float enemyHP;

    //shrines
    public int[] shrines;
}
