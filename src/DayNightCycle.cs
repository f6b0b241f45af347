/*
 * Rotates a directional light so that one real-time limit covers the span from the configured
 * start clock time to the end time. The span includes fullDayCycles extra days, and one more day
 * is added when the end is earlier than the start. Start computes the degrees per second and the
 * light's starting angle, Update advances the light scaled by timeFlowSpeed, and SkipTime jumps it
 * ahead by a given number of seconds.
 */
using UnityEngine;

public class DayNightCycle : MonoBehaviour
{
    public GameObject dirLight;
    public GeneralData GData;
    public float rotSpeed;
    void Start()
    {
        //360 / minutes per day * dayCyclesADay * dayCyclesASecond = movement speed

        int timeStartDifference =
        GData.timeEndHours * 60 + GData.timeEndMinutes - GData.timeStartHours * 60 - GData.timeStartMinutes >= 0 ?
        GData.timeEndHours * 60 + GData.timeEndMinutes - GData.timeStartHours * 60 - GData.timeStartMinutes + 60 * 24 * GData.fullDayCycles :
        GData.timeEndHours * 60 + GData.timeEndMinutes - GData.timeStartHours * 60 - GData.timeStartMinutes + 60 * 24 * (GData.fullDayCycles + 1);

        // The span in minutes is converted to degrees. Example: start 6:00, end 18:00, no extra
        // days gives 720 minutes, which is 180°. With timeLimitMinutes 10 the speed is 180/600 =
        // 0.3°/s.
        float rotTimeStartDifference = 360 * timeStartDifference / 1440f;
        rotSpeed = rotTimeStartDifference / (GData.timeLimitMinutes * 60);
        // The start time maps to an angle, with 6:00 giving 90 − 90 = 0° and 12:00 giving 90°. The
        // z angle of 15 gives a fixed tilt.
        dirLight.transform.rotation = Quaternion.Euler(360 * (GData.timeStartMinutes + GData.timeStartHours * 60) / 1440f - 90, 0, 15);
    }

    void Update()
    {
        // Time.deltaTime already includes timeScale.
        dirLight.transform.Rotate(rotSpeed * Time.deltaTime * GData.timeFlowSpeed, 0f, 0f);
    }

    /// <summary>
    /// Jumps the light forward by the given number of seconds without applying timeFlowSpeed.
    /// </summary>
    public void SkipTime(float time)
    {
         dirLight.transform.Rotate(rotSpeed * time, 0f, 0f);
    }

}
