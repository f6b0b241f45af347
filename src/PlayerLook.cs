/*
 * Turns mouse movement into first-person look: horizontal input yaws the player body, and vertical
 * input pitches this camera. Pitch is clamped to ±90 degrees by tracking the accumulated input.
 * While grounded, the camera also bobs around a rest point 0.15 above its starting local position,
 * paced by how far the parent moved since the last frame. Nothing happens while paused, or while
 * the shared look manager reports the cursor unlocked.
 */
using UnityEngine;

public class PlayerLook : MonoBehaviour
{
    [SerializeField]
    private float mouseSensitivity;
    [SerializeField]
    private Transform playerBody;

    public PlayerData PData;
    public PlayerState PState;

    private float headBobSteps;

    private Vector3 lastPos;
    private Vector3 centrePos;
    private Vector3 bobPos;

    private float xAxisClamp;

    // Start is called before the first frame update
    void Start()
    {
         xAxisClamp = 0.0f;
        lastPos = transform.parent.position;
        centrePos = transform.localPosition;
        centrePos.y = centrePos.y + 0.15f;
        PlayerLookManager.Instance().LockCursor();
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale > 0 && PlayerLookManager.Instance().cursorLocked)
        {
            RotateCamera();
            if (PState.grounded)
            {
                HeadBob();
            }
            lastPos = transform.parent.position;
        }
    }

    private void RotateCamera()
    {
        var mouseX = Input.GetAxis("Mouse X") * PData.mouseSensitivity;
        var mouseY = Input.GetAxis("Mouse Y") * PData.mouseSensitivity;

        // xAxisClamp sums pitch input. Past 90, the rotation is forced to Euler x 270 (up) or 90
        // (down), and this frame's pitch is dropped.
        xAxisClamp += mouseY;
        if (xAxisClamp > 90)
        {
            xAxisClamp = 90.0f;
            mouseY = 0.0f;
            ClampXAxisRotationToValue(270.0f);
        }
        else if (xAxisClamp < -90.0f)
        {
            xAxisClamp = -90.0f;
            mouseY = 0.0f;
            ClampXAxisRotationToValue(90.0f);
        }

        transform.Rotate(Vector3.left * mouseY);
        playerBody.Rotate(Vector3.up * mouseX);
    }

    private void HeadBob()
    {
        var dist = Vector3.Distance(lastPos, transform.parent.position);
        // For example, moving 0.1 with bob speed 10 at base speed advances the phase by 1 radian.
        headBobSteps += ( dist * PData.headBobSpeed * PData.movementSpeed / PState.maxSpeed);
        bobPos.x = Mathf.Sin(headBobSteps) * PData.headBobX;
        bobPos.y = Mathf.Cos(headBobSteps*2) * PData.headBobY * (-1.0f);
        transform.localPosition = centrePos + bobPos;
    }


    private void ClampXAxisRotationToValue(float value)
    {
        Vector3 eulerRotation = transform.eulerAngles;
        eulerRotation.x = value;
        transform.eulerAngles = eulerRotation;
    }
}
