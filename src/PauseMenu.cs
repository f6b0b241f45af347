/*
 * Runs the in-game pause menu. Escape toggles pause while the game is being played, and
 * Time.timeScale serves as the paused flag. Pausing swaps the HUD for the pause canvas and frees
 * the cursor; resuming reverses that and resets the pause canvas to its main panel. The save panel
 * lists each slot's play time. SaveGame gathers player, camera, inventory, clock, enemy and shrine
 * state into a Save and writes it as JSON to save<slot>.sav, which LoadGame reads back.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    private bool paused;
    public Canvas mainUI;
    public RectTransform mainPanel;
    public RectTransform savePanel;
    public Text sav1;
    public Text sav2;
    public Text sav3;
    public RectTransform settPanel;
    public RectTransform controlPanel;
    public RectTransform shrinePanel;
    public Canvas pauseUI;

    public PlayerState PState;
    public EnemyState EState;

    public GameObject player;
    public GameObject mCamera;
    public GameObject dirLight;
    public GameObject enemy;


    private void Awake()
    {

    }

    private void Update()
    {
        // PState.playing is cleared by the game over and win menus, so Escape does nothing once
        // the game has ended.
        if (Input.GetKeyDown("escape") && PState.playing)
        {
            paused = TogglePause();
        }
    }

    /// <summary>
    /// A timeScale of exactly 0 means paused, and the returned value is the new paused state.
    /// </summary>
    private bool TogglePause()
    {
        if(Time.timeScale == 0)
        {
            Time.timeScale = 1;
            // Sub-panels are reset on resume so the next pause opens on the main panel.
            mainPanel.gameObject.SetActive(true);
            savePanel.gameObject.SetActive(false);
            settPanel.gameObject.SetActive(false);
            controlPanel.gameObject.SetActive(false);
            shrinePanel.gameObject.SetActive(false);

            mainUI.gameObject.SetActive(true);
            pauseUI.gameObject.SetActive(false);

            // Play uses a locked, hidden cursor; the pause branch below confines it and makes it
            // visible.
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;

            return false;
        }
        else
        {
            Time.timeScale = 0;
            mainUI.gameObject.SetActive(false);
            pauseUI.gameObject.SetActive(true);

            Cursor.lockState = CursorLockMode.Confined;
            Cursor.visible = true;
            return true;
        }
    }

    /// <summary>
    /// Fills each slot label with the saved play time as minutes:seconds, or No Save when the file
    /// is absent.
    /// </summary>
    public void ReadSaves()
    {
        if (File.Exists(Application.persistentDataPath + "/save1.sav"))
        {
            Save data = JsonUtility.FromJson<Save>(File.ReadAllText(Application.persistentDataPath + "/save1.sav"));

            // D1 does not pad, so seconds under 10 get a literal 0 prefix, e.g. a time of 125.7
            // gives 2 and 5 and shows as 2:05, while 754 shows as 12:34.
            if (((int)(data.time)) % 60 < 10)
                sav1.text = ((int)(data.time / 60)).ToString("D1") + ":0" + ((int)(data.time % 60)).ToString("D1");
            else
                sav1.text = ((int)(data.time / 60)).ToString("D1") + ":" + ((int)(data.time % 60)).ToString("D1");
        }
        else
        {
            sav1.text = "No Save";
        }

        if (File.Exists(Application.persistentDataPath + "/save2.sav"))
        {
            Save data = JsonUtility.FromJson<Save>(File.ReadAllText(Application.persistentDataPath + "/save2.sav"));

            if (((int)(data.time)) % 60 < 10)
                sav2.text = ((int)(data.time / 60)).ToString("D1") + ":0" + ((int)(data.time % 60)).ToString("D1");
            else
                sav2.text = ((int)(data.time / 60)).ToString("D1") + ":" + ((int)(data.time % 60)).ToString("D1");
        }
        else
        {
            sav2.text = "No Save";
        }

        if (File.Exists(Application.persistentDataPath + "/save3.sav"))
        {
            Save data = JsonUtility.FromJson<Save>(File.ReadAllText(Application.persistentDataPath + "/save3.sav"));

            if (((int)(data.time)) % 60 < 10)
                sav3.text = ((int)(data.time / 60)).ToString("D1") + ":0" + ((int)(data.time % 60)).ToString("D1");
            else
                sav3.text = ((int)(data.time / 60)).ToString("D1") + ":" + ((int)(data.time % 60)).ToString("D1");
        }
        else
        {
            sav3.text = "No Save";
        }
    }
    /// <summary>
    /// Resumes like TogglePause but leaves the sub-panels as they are.
    /// </summary>
    public void Continue()
    {
        Time.timeScale = 1;
        mainUI.gameObject.SetActive(true);
        pauseUI.gameObject.SetActive(false);
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    public void EndGame()
    {
        Application.Quit();
    }

    public void GotoMenu()
    {
        pauseUI.gameObject.SetActive(false);
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// The slot number only picks the file name save&lt;slot&gt;.sav. Slots 1 to 3 also refresh
    /// their label, and any other number still writes a file.
    /// </summary>
    public void SaveGame(int slot)
    {
        Save data = new Save();

        data.playerPosX = player.transform.position.x;
        data.playerPosY = player.transform.position.y;
        data.playerPosZ = player.transform.position.z;
        // The rotation is stored as its four raw quaternion components, which LoadGame passes back
        // to the Quaternion constructor.
        data.playerRotX = player.transform.rotation.x;
        data.playerRotY = player.transform.rotation.y;
        data.playerRotZ = player.transform.rotation.z;
        data.playerRotW = player.transform.rotation.w;
        data.cameraRotX = mCamera.transform.rotation.x;
        data.cameraRotY = mCamera.transform.rotation.y;
        data.cameraRotZ = mCamera.transform.rotation.z;
        data.cameraRotW = mCamera.transform.rotation.w;
        data.playerVelX = player.GetComponent<Rigidbody>().velocity.x;
        data.playerVelY = player.GetComponent<Rigidbody>().velocity.y;
        data.playerVelZ = player.GetComponent<Rigidbody>().velocity.z;
        data.playerHP = PState.HP;
        data.playerStamina = PState.stamina;
        data.playerReloadCounter = player.GetComponent<PlayerJavelinThrow>().GetReloadCounter();

        data.sticks = PState.sticks;
        data.ropes = PState.ropes;
        data.crystals = PState.crystals;
        data.mushrooms = PState.mushrooms;
        data.flowers = PState.flowers;
        data.statues = PState.statues;
        data.skulls = PState.skulls;

        // Play time is read from the Timer on the directional light, the same component LoadGame
        // restores it to.
        data.time = dirLight.GetComponent<Timer>().GetTime();

        data.enemyPosX = enemy.transform.position.x;
        data.enemyPosY = enemy.transform.position.y;
        data.enemyPosZ = enemy.transform.position.z;
        data.enemyRotX = enemy.transform.rotation.x;
        data.enemyRotY = enemy.transform.rotation.y;
        data.enemyRotZ = enemy.transform.rotation.z;
        data.enemyRotW = enemy.transform.rotation.w;
        data.enemyHP = EState.HP;

        // Shrine state comes from ShrineManager as an int array, and LoadGame restores it through
        // LoadShrines.
        data.shrines = ShrineManager.Instance().SaveShrines();

        string fileName = "save" + slot.ToString() + ".sav";

        // WriteAllText replaces any earlier save in the same slot.
        File.WriteAllText(Application.persistentDataPath + "/" + fileName, JsonUtility.ToJson(data));
        Debug.Log("SAVED");

        switch(slot)
        {
            case 1:
                // D2 pads the seconds to two digits, e.g. 65 seconds shows as 1:05.
                sav1.text = (((int)(data.time) / 60).ToString() + ":" + ((int)(data.time) % 60).ToString("D2"));
                break;
            case 2:
                sav2.text = (((int)(data.time) / 60).ToString() + ":" + ((int)(data.time) % 60).ToString("D2"));
                break;
            case 3:
                sav3.text = (((int)(data.time) / 60).ToString() + ":" + ((int)(data.time) % 60).ToString("D2"));
                break;
        }
    }
}
