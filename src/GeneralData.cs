/*
 * Time settings read by DayNightCycle: the real-time limit in minutes, start and end clock times,
 * extra full days and a flow multiplier; Start and Update are empty.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GeneralData", menuName = "General Data")]
public class GeneralData : ScriptableObject
{
    public int timeLimitMinutes;
    public int fullDayCycles, timeStartHours, timeStartMinutes, timeEndHours, timeEndMinutes;
    public float timeFlowSpeed;
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
