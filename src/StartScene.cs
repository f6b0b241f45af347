/*
 * Handles the main menu actions. Starting a game writes a one-byte marker file named temp under
 * persistentDataPath, holding 0 for a new game or the slot number, then loads a scene. LoadGame
 * reads that byte when the game scene starts. ReadSaves fills the slot labels with each save's
 * play time.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartScene : MonoBehaviour{

    public Text sav1;
    public Text sav2;
    public Text sav3;

    public void StartSceneByIndex(int SceneIndex)
    {
        SceneManager.LoadScene(SceneIndex);
    }

    public void NewGame(int index)
    {
        // File.Create overwrites any existing marker, so the last choice wins.
        FileStream iFile = File.Create(Application.persistentDataPath + "/temp");
        
        //0 = new game, 1 = save1, etc
        iFile.WriteByte(0);

        iFile.Close();

        // The caller chooses the scene index here, while LoadGame always loads scene 1.
        StartSceneByIndex(index);
    }

    public void LoadGame(int fileIndex)
    {
        // A slot whose save file is absent, or any number outside 1 to 3, returns without writing
        // the marker or changing the scene.
        switch(fileIndex)
        {
            case 1:
                {
                    if (!File.Exists(Application.persistentDataPath + "/save1.sav"))
                        return;
                    break;
                }
            case 2:
                {
                    if (!File.Exists(Application.persistentDataPath + "/save2.sav"))
                        return;
                    break;
                }
            case 3:
                {
                    if (!File.Exists(Application.persistentDataPath + "/save3.sav"))
                        return;
                    break;
                }
            default:
                return;
        }

        //move the desired file name into the temporary save
        FileStream iFile = File.Create(Application.persistentDataPath + "/temp");

        //0 = new game, 1 = save1, etc
        iFile.WriteByte((byte)(fileIndex));

        iFile.Close();


        //load the scene
        StartSceneByIndex(1);
    }

    /// <summary>
    /// Each slot file is read and parsed in full just to show its time.
    /// </summary>
    public void ReadSaves()
    {
        if (File.Exists(Application.persistentDataPath + "/save1.sav"))
        {
            Save data = JsonUtility.FromJson<Save>(File.ReadAllText(Application.persistentDataPath + "/save1.sav"));

            // Shows minutes:seconds with the seconds padded by D2, e.g. 754.9 seconds gives 12:34.
            sav1.text = (((int)(data.time) / 60).ToString() + ":" + ((int)(data.time) % 60).ToString("D2"));
        }
        else
        {
            sav1.text = "No Save";
        }

        if (File.Exists(Application.persistentDataPath + "/save2.sav"))
        {
            Save data = JsonUtility.FromJson<Save>(File.ReadAllText(Application.persistentDataPath + "/save2.sav"));

            sav2.text = (((int)(data.time) / 60).ToString() + ":" + ((int)(data.time) % 60).ToString("D2"));
        }
        else
        {
            sav2.text = "No Save";
        }

        if (File.Exists(Application.persistentDataPath + "/save3.sav"))
        {
            Save data = JsonUtility.FromJson<Save>(File.ReadAllText(Application.persistentDataPath + "/save3.sav"));

            sav3.text = (((int)(data.time) / 60).ToString() + ":" + ((int)(data.time) % 60).ToString("D2"));
        }
        else
        {
            sav3.text = "No Save";
        }
    }
}
