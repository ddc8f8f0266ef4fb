/*
 * Connects three sliders to the FMOD master, music and SFX buses. Start publishes this component
 * as Instance, fetches the buses by path, loads the saved volumes into both buses and sliders, and
 * only then adds the slider listeners, so the load itself does not fire them. GetAudioSettingsData
 * reads the current slider values back.
 */
using FMODUnity;
using TMPro;
using UnityEngine;
using Utils;
using FMOD.Studio;
using UnityEngine.UI;

public class AudioSettingsController : MonoBehaviour
{
    public static AudioSettingsController Instance;

    public Slider MasterVolumeSlider;
    public Slider EffectVolumeSlider;
    public Slider MusicVolumeSlider;

    /// <summary>
    /// bus:/ is the FMOD Studio path of the master bus; the other two are named buses under it.
    /// </summary>
    private const string MasterSoundBusPath = "bus:/";
    private const string MusicSoundBusPath = "bus:/Music Bus";
    private const string SfxSoundBusPath = "bus:/SFX Bus";

    private Bus _masterBus;
    private Bus _musicBus;
    private Bus _sfxBus;
    
    
    
    public void Start()
    {

        Instance = this;

        _masterBus = RuntimeManager.GetBus(MasterSoundBusPath);
        _musicBus = RuntimeManager.GetBus(MusicSoundBusPath);
        _sfxBus = RuntimeManager.GetBus(SfxSoundBusPath);

        LoadAudioSettings();

        MasterVolumeSlider.onValueChanged.AddListener(delegate { SetMasterVolume(MasterVolumeSlider.value); });
        MusicVolumeSlider.onValueChanged.AddListener(delegate { SetMusicVolume(MusicVolumeSlider.value); });
        EffectVolumeSlider.onValueChanged.AddListener(delegate { SetSoundVolume(EffectVolumeSlider.value); });
    }

    public AudioSettingsData GetAudioSettingsData()
    {
        return new AudioSettingsData(MasterVolumeSlider.value, MusicVolumeSlider.value, EffectVolumeSlider.value);
    }

    public void SetMasterVolume(float value)
    {
        // The slider value goes straight to FMOD as the bus volume, a linear gain.
        _masterBus.setVolume(value);
    }

    public void SetSoundVolume(float value)
    {
        _sfxBus.setVolume(value);
    }

    public void SetMusicVolume(float value)
    {
        _musicBus.setVolume(value);
    }

    public void LoadAudioSettings()
    {
        // Without an options manager the buses and sliders keep their existing values.
        if (PlayerOptionsManager.Instance == null)
        {
            return;
        }
        
        var master = PlayerOptionsManager.Instance.CurrentMasterVolumeValue;
        var music = PlayerOptionsManager.Instance.CurrentMusicVolumeValue;
        var effect = PlayerOptionsManager.Instance.CurrentEffectVolumeValue;
        
        SetMasterVolume(master);
        MasterVolumeSlider.value = master;
        
        SetMusicVolume(music);
        MusicVolumeSlider.value = music;

        SetSoundVolume(effect);
        EffectVolumeSlider.value = effect;
    }
}
