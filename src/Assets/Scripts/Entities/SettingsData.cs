/*
 * Data holders for player options: SettingsData groups audio, resolution, language, pause, hint,
 * graphics and scale settings and is marked serializable, while AudioSettingsData keeps the three
 * volumes.
 */
using Bravator.Core.GameData.Models;
using UnityEngine.SceneManagement;

[System.Serializable]
public class SettingsData
{
    public AudioSettingsData AudioSettings;
    public ResolutionModel ResolutionModel;
    public string LanguageCode;

    public bool PauseFullStop;
    public bool PauseOnHoverCard;
    public bool ShowIndicators;
    public bool EnableCardTileBordersHint;
    
    public bool EnableLowGraphics;
    public bool EnableVsync;
    
    public float IndicatorFocusSpeed;
    public float AdditionalTooltipScale;

    public float AdditionalCardScale;
    public float ZoomForShowDamageText;
}

public class AudioSettingsData
{
    public float MasterVolume;
    public float MusicVolume;
    public float EffectVolume;

    /// <summary>
    /// Argument order is master, music, effect, matching the slider reads in
    /// AudioSettingsController.
    /// </summary>
    public AudioSettingsData(float master, float music, float effect)
    {
        MasterVolume = master;
        MusicVolume = music;
        EffectVolume = effect;
    }
}
