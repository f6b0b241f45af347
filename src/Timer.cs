/*
 * Counts up in-game time, scaled by GData.timeFlowSpeed, and shows it as minutes:seconds; reaching
 * the limit opens the game-over menu and disables the component.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
    [SerializeField]
    public UnityEngine.UI.Text timerText;
    public GeneralData GData;
    float startTime;
    float currentTime;
    string minutes;
    string seconds;
    int endTime;
    public QuitGame QGame;

    // Start is called before the first frame update
    void Start()
    {
        endTime = GData.timeLimitMinutes * 60;
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        // With timeFlowSpeed 0.9 the clock runs slower than real time.
        currentTime += Time.deltaTime * GData.timeFlowSpeed;
        if (currentTime >= endTime)
        {
            QGame.GameOverMenu();
            // Disabling stops Update, so the menu opens only once.
            enabled = false;
        }

        minutes = ((int)currentTime / 60).ToString();
        seconds = ((int)currentTime % 60).ToString();

        // Pads seconds: 125.7 s shows as 2:05, not 2:5.
        if ((int)currentTime % 60 < 10)
        {
            timerText.text = minutes + ":0" + seconds;
        }
        else
        {
            timerText.text = minutes + ":" + seconds;
        }

    }

    public float GetTime()
    {
        return currentTime;
    }

    public void SetTime(float time)
    {
        currentTime = time;
    }
}
