/*
 * Exposes Application.Quit to a UI button; the call has no effect inside the editor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuitButton : MonoBehaviour
{
    public void Quit()
    {
        Application.Quit();
    }
}
