/*
 * Applies the startup choice made in the main menu when the game scene starts. A one-byte marker
 * in the temp file selects a fresh game (0, or no file) or save slot 1 to 3. A fresh game only
 * builds the enemy shrines. A slot is parsed from JSON, and its player, inventory, time, enemy and
 * shrine data are written back into the scene objects and the shared state.
 */
using UnityEngine;
using System.IO;

public class LoadGame : MonoBehaviour
{
    public PlayerState PState;
    public EnemyState EState;

    public GameObject player;
    public GameObject mCamera;
    public GameObject dirLight;
    public GameObject enemy;

    private void Start()
    {
        //load the scene

        int fileIndex;
        if (!File.Exists(Application.persistentDataPath + "/temp"))
            fileIndex = 0;
        else
        {
            FileStream iFile = File.Open(Application.persistentDataPath + "/temp", FileMode.Open);
            // ReadByte gives -1 on an empty file, which falls to the default case and loads
            // nothing.
            fileIndex = iFile.ReadByte();
            iFile.Close();
        }

        Save data;
        switch (fileIndex)
        {
            case 0:
                ShrineManager.Instance().BuildInitialEnemyShrines();

                return;
            case 1:
                data = JsonUtility.FromJson<Save>(File.ReadAllText(Application.persistentDataPath + "/save1.sav"));
                break;
            case 2:
                data = JsonUtility.FromJson<Save>(File.ReadAllText(Application.persistentDataPath + "/save2.sav"));
                break;
            case 3:
                data = JsonUtility.FromJson<Save>(File.ReadAllText(Application.persistentDataPath + "/save3.sav"));
                break;
            default:
                return;
        }

        // The marker is removed only after a slot was read, so a later scene start that does not
        // go through the menu finds no file and starts fresh.
        if (File.Exists(Application.persistentDataPath + "/temp"))
            File.Delete(Application.persistentDataPath + "/temp");

        //play the save:

        //Player
        player.transform.position = new Vector3(data.playerPosX, data.playerPosY, data.playerPosZ);
        // Rotations are rebuilt from the raw x, y, z, w components that PauseMenu.SaveGame stores.
        player.transform.rotation = new Quaternion(data.playerRotX, data.playerRotY, data.playerRotZ, data.playerRotW);
        mCamera.transform.rotation = new Quaternion(data.cameraRotX, data.cameraRotY, data.cameraRotZ, data.cameraRotW);
        player.GetComponent<Rigidbody>().velocity = new Vector3(data.playerVelX, data.playerVelY, data.playerVelZ);
        PState.HP = data.playerHP;
        PState.stamina = data.playerStamina;
        player.GetComponent<PlayerJavelinThrow>().SetReloadCounter(data.playerReloadCounter);
        
        //inventory
        PState.sticks = data.sticks;
        PState.ropes = data.ropes;
        PState.crystals = data.crystals;
        PState.mushrooms = data.mushrooms;
        PState.flowers = data.flowers;
        PState.statues = data.statues;
        PState.skulls = data.skulls;

        dirLight.GetComponent<Timer>().SetTime(data.time);
        dirLight.GetComponent<DayNightCycle>().SkipTime(data.time);

        //enemy
        enemy.gameObject.SetActive(false);
        // The enemy is switched off while its transform is set and switched on again afterwards,
        // so its components go through disable and enable around the loaded pose.
        enemy.transform.position = new Vector3(data.enemyPosX,data.enemyPosY,data.enemyPosZ);
        enemy.transform.rotation = new Quaternion(data.enemyRotX, data.enemyRotY, data.enemyRotZ, data.enemyRotW);
        enemy.gameObject.SetActive(true);
        EState.HP = data.enemyHP;

        //shrines
        ShrineManager.Instance().LoadShrines(data.shrines);
    }
}
