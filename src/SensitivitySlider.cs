/*
 * Binds the sensitivity slider to PlayerData.mouseSensitivity and shows the value with one
 * decimal.
 */
using UnityEngine;
using UnityEngine.UI;

public class SensitivitySlider : MonoBehaviour
{
    public Slider sensitivitySlider;
    public Text sensitivityText;
    public PlayerData PData;

    private void Awake()
    {
        // The range is set before the value because a Slider clamps its value to its current
        // range.
        sensitivitySlider.maxValue = PData.maxSensitivity;
        sensitivitySlider.minValue = PData.minSensitivity;
        sensitivitySlider.value = PData.mouseSensitivity;
        sensitivityText.text = (sensitivitySlider.value).ToString("F1");
    }

    public void ChangeSensitivity()
    {
        PData.mouseSensitivity = sensitivitySlider.value;
        sensitivityText.text = (sensitivitySlider.value).ToString("F1");
    }
}
