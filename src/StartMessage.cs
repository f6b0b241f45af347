/*
 * Shows the start message with the crosshair hidden when the scene begins, and swaps the two once
 * F is pressed; further presses change nothing.
 */
using UnityEngine;

public class StartMessage : MonoBehaviour
{
    public Timer timer;
    public RectTransform startMessage;
    public RectTransform crosshair;

    private void Start()
    {
        startMessage.gameObject.SetActive(true);
        crosshair.gameObject.SetActive(false);
    }

    private void Update()
    {
        if(Input.GetKeyDown("f"))
        {
            startMessage.gameObject.SetActive(false);
            crosshair.gameObject.SetActive(true);
        }
    }
}
