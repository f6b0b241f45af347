/*
 * Keeps one instance reachable through Instance() and destroys the game object of any later
 * duplicate. It records cursor locking in cursorLocked, which PlayerLook checks before moving the
 * camera.
 */
using UnityEngine;

public class PlayerLookManager : MonoBehaviour
{
    static PlayerLookManager ins;

    public bool cursorLocked;

    public static PlayerLookManager Instance() { return ins; }

    public void Awake()
    {
        if (ins == null)
        {
            ins = this;
        }
        else if (ins != this)
        {
            Destroy(this.gameObject);
        }
    }

    public void LockCursor()
    {
        cursorLocked = true;
        Cursor.lockState = CursorLockMode.Locked;
    }

    public void UnlockCursor()
    {
        cursorLocked = false;
        Cursor.lockState = CursorLockMode.None;
        // Unlocking the cursor also leaves it hidden.
        Cursor.visible = false;
    }
}
