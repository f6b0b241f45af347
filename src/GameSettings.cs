/*
 * Connects the audio settings sliders to an AudioMixer and keeps their values in PlayerPrefs. Each
 * slider callback writes its value straight into one exposed mixer parameter. On disable the four
 * mixer values are copied to PlayerPrefs, and on enable the sliders are restored from them.
 */
using UnityEngine.Audio;
using UnityEngine;
using UnityEngine.UI;

public class GameSettings : MonoBehaviour
{
    public Slider masterSlider;
    public AudioMixer mixer;
    public Slider musicSlider;
    public Slider FXSlider;
    public Slider bckSlider;
    public Slider sensSlider;
    public PlayerData PData;

    private void OnDisable()
    {
        float holder;

        // Mixer names such as MusicVol and PlayerPrefs keys such as musicVolume differ, and
        // ImportSettings reads the same keys, so both files must change together.
        mixer.GetFloat("MusicVol", out holder);
        PlayerPrefs.SetFloat("musicVolume", holder);

        mixer.GetFloat("MasterVol", out holder);
        PlayerPrefs.SetFloat("masterVolume", holder);

        mixer.GetFloat("EffectsVol", out holder);
        PlayerPrefs.SetFloat("effectsVolume", holder);

        mixer.GetFloat("BackgroundVol", out holder);
        PlayerPrefs.SetFloat("backgroundVolume", holder);
    }

    private void OnEnable()
    {
        sensSlider.value = PData.mouseSensitivity;
        
        // A key that was never saved reads back as 0.
        masterSlider.value = PlayerPrefs.GetFloat("masterVolume");
        FXSlider.value = PlayerPrefs.GetFloat("effectsVolume");
        bckSlider.value = PlayerPrefs.GetFloat("backgroundVolume");
        musicSlider.value = PlayerPrefs.GetFloat("musicVolume");
    }

    public void MasterChange()
    {
        mixer.SetFloat("MasterVol", masterSlider.value);
    }

    public void MusicChange()
    {
        mixer.SetFloat("MusicVol", musicSlider.value);
    }

    public void FXChange()
    {
        mixer.SetFloat("EffectsVol", FXSlider.value);
    }

    public void BckChange()
    {
        mixer.SetFloat("BackgroundVol", bckSlider.value);
    }
}
