/*
 * Holds the player's options as properties, each backed by a nullable cache field and a storage
 * key equal to the property's name. A getter loads lazily: on first read it asks ILocalStorage,
 * writes the default back when nothing is stored, and caches the result. A setter writes to
 * storage only when the value differs from the cache. Defaults and clamping limits come from
 * GameDataManager.Instance, which must exist before those properties are read or written.
 * SaveSettings feeds a whole SettingsData through these setters, and setting the resolution also
 * recomputes ResolutionScaleFactor.
 */
using Bravator.Core.GameData;
using Bravator.Core.GameData.Data;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.Utils;
using UnityEngine;

namespace Utils
{
    public class PlayerOptionsManager
    {
        /// <summary>
        /// Has a public setter and nothing in this class assigns it, so the code that constructs
        /// the manager must store it here.
        /// </summary>
        public static PlayerOptionsManager Instance { get; set; }

        /// <summary>
        /// Every Load and Save helper reads and writes through this backend.
        /// </summary>
        private readonly ILocalStorage _localStorage;
        
        /// <summary>
        /// Cache for SelectedLanguageCode; LoadString treats both null and empty as not loaded yet
        /// and reads storage again.
        /// </summary>
        private string _selectedLanguageCode;
        
        /// <summary>
        /// A null cache means not loaded yet; the first getter call fills it from storage or from
        /// the default.
        /// </summary>
        private int? _selectedResolutionWidth;
        private int? _selectedResolutionHight;

        private bool? _isTutorialHidden;

        private float? _currentMasterVolumeValue;
        private float? _currentMusicVolumeValue;
        private float? _currentSoundVolumeValue;

        private bool? _canShowScreenIndicators;
        private float? _currentTooltipScale;
        private float? _currentCardScale;
        private float? _currentIndicatorFocusSpeed;
        private float? _currentZoomForShowDamageText;

        /// <summary>
        /// The explicit null initializers equal the implicit default, so every cache field starts
        /// unloaded.
        /// </summary>
        private bool? _pauseOnHoverCard = null;
        private bool? _fullStopGameOnPlayerPause = null;
        private bool? _enableLowGraphics = null;
        private bool? _enableVsync = null;
        
        private int? _currentTipsIndex;

        private bool? _enableCardTileBordersHint = null;

        private bool? _elementVfxActive = null;

        private const bool TutorialIsHiddenDefaultValue = false;
        private const bool ElementVfxActiveDefaultValue = false;

        /// <summary>
        /// Index into GameDataManager.Instance.Resolutions for the fallback width and height, so
        /// that list needs at least seven entries or the resolution getters throw.
        /// </summary>
        private const int DefaultResolutionIndex = 6;
        
        
        /// <summary>
        /// Only stores the backend; nothing is read from storage until a property is first
        /// accessed.
        /// </summary>
        public PlayerOptionsManager(ILocalStorage localStorage)
        {
            _localStorage = localStorage;
        }

        /// <summary>
        /// Goes through the property setters, so unchanged values cause no storage write and scale
        /// settings are clamped before saving. ElementVfxActive, IsTutorialHidden and
        /// CurrentTipsIndex are not touched here.
        /// </summary>
        public void SaveSettings(SettingsData data)
        {
            SelectedLanguageCode = data.LanguageCode;
            SelectedResolution = data.ResolutionModel;
            PauseOnHoverCard = data.PauseOnHoverCard;
            FullStopGameOnPlayerPause = data.PauseFullStop;
            
            CanShowScreenIndicators = data.ShowIndicators;

            EnableCardTileBordersHint = data.EnableCardTileBordersHint;
            EnableLowGraphics = data.EnableLowGraphics;
            EnableVsync = data.EnableVsync;
            
            CurrentIndicatorFocusSpeed = data.IndicatorFocusSpeed;
            AdditionalTooltipScale = data.AdditionalTooltipScale;
            AdditionalCardScale = data.AdditionalCardScale;
            CurrentZoomForShowDamageText = data.ZoomForShowDamageText;

            CurrentMasterVolumeValue = data.AudioSettings.MasterVolume;
            CurrentEffectVolumeValue = data.AudioSettings.EffectVolume;
            CurrentMusicVolumeValue = data.AudioSettings.MusicVolume;
        }

        public bool ElementVfxActive
        {
            // The storage key is nameof the property, so renaming a property changes its key and
            // previously stored values are no longer found.
            get => LoadBool(nameof(ElementVfxActive), ref _elementVfxActive, ElementVfxActiveDefaultValue);
            set => SaveBool(nameof(ElementVfxActive), ref _elementVfxActive, value);
        }

        public float AdditionalCardScale
        {
            // The default argument is evaluated on every get, even once the cache is filled, so
            // GameDataManager.Instance must be non-null whenever this is read.
            get => LoadFloat(nameof(AdditionalCardScale), ref _currentCardScale, GameDataManager.Instance.Settings.DefaultAdditionalCardScale);
            // The value is clamped before it is compared and saved; with limits 0.5 and 1.5,
            // setting 2 stores and caches 1.5.
            set => SaveFloat(nameof(AdditionalCardScale), ref _currentCardScale, ValidateValue(value, GameDataManager.Instance.Settings.AdditionalCardScaleMin, GameDataManager.Instance.Settings.AdditionalCardScaleMax));
        }

        public float AdditionalTooltipScale
        {
            get => LoadFloat(nameof(AdditionalTooltipScale), ref _currentTooltipScale, GameDataManager.Instance.Settings.DefaultAdditionalTooltipScale);
            set => SaveFloat(nameof(AdditionalTooltipScale), ref _currentTooltipScale, ValidateValue(value, GameDataManager.Instance.Settings.AdditionalTooltipScaleMin, GameDataManager.Instance.Settings.AdditionalTooltipScaleMax));
        }

        public float CurrentIndicatorFocusSpeed
        {
            get => LoadFloat(nameof(CurrentIndicatorFocusSpeed), ref _currentIndicatorFocusSpeed, GameDataManager.Instance.Settings.DefaultIndicatorFocusSpeed);
            set => SaveFloat(nameof(CurrentIndicatorFocusSpeed), ref _currentIndicatorFocusSpeed, ValidateValue(value, GameDataManager.Instance.Settings.IndicatorSpeedFocusMin, GameDataManager.Instance.Settings.IndicatorSpeedFocusMax));
        }
        
        public float CurrentZoomForShowDamageText
        {
            get => LoadFloat(nameof(CurrentZoomForShowDamageText), ref _currentZoomForShowDamageText, GameDataManager.Instance.Settings.DefaultZoomDamageText);
            set => SaveFloat(nameof(CurrentZoomForShowDamageText), ref _currentZoomForShowDamageText, ValidateValue(value, GameDataManager.Instance.Settings.MinZoomForShowDamageText, GameDataManager.Instance.Settings.MaxZoomForShowDamageText));
        }

        public string SelectedLanguageCode
        {
            // Falls back to "en" when storage holds nothing or an empty string, and writes "en"
            // back.
            get => LoadString(nameof(SelectedLanguageCode), ref _selectedLanguageCode, "en");
            set => SaveString(nameof(SelectedLanguageCode), ref _selectedLanguageCode, value);
        }

        public ResolutionModel SelectedResolution
        {
            // Builds a new ResolutionModel on each call from the two cached int properties.
            get => new ResolutionModel(SelectedResolutionWidth, SelectedResolutionHight);
            set
            {
                // Width and height are saved as separate keys, then the scale factor is recomputed
                // from the live screen width.
                SelectedResolutionWidth = value.Width;
                SelectedResolutionHight = value.Hight;
                ResolutionScaleFactor = CalculateResolutionScaleFactor();
            }
        }

        /// <summary>
        /// Only the SelectedResolution setter assigns this, so it stays 0 until a resolution is
        /// set.
        /// </summary>
        public float ResolutionScaleFactor { get; private set; }

        private int SelectedResolutionWidth
        {
            // Resolutions[DefaultResolutionIndex] is indexed on every get, not only when storage
            // is empty.
            get => LoadInt(nameof(SelectedResolutionWidth), ref _selectedResolutionWidth, GameDataManager.Instance.Resolutions[DefaultResolutionIndex].Width);
            set => SaveInt(nameof(SelectedResolutionWidth), ref _selectedResolutionWidth, value);
        }

        private int SelectedResolutionHight
        {
            get => LoadInt(nameof(SelectedResolutionHight), ref _selectedResolutionHight, GameDataManager.Instance.Resolutions[DefaultResolutionIndex].Hight);
            set => SaveInt(nameof(SelectedResolutionHight), ref _selectedResolutionHight, value);
        }

        public bool IsTutorialHidden
        {
            get => LoadBool(nameof(IsTutorialHidden), ref _isTutorialHidden, TutorialIsHiddenDefaultValue);
            set => SaveBool(nameof(IsTutorialHidden), ref _isTutorialHidden, value);
        }
        
        public float CurrentMasterVolumeValue
        {
            get => LoadFloat(nameof(CurrentMasterVolumeValue), ref _currentMasterVolumeValue, GameDataManager.Instance.Settings.DefaultMasterVolumeValue);
            // Unlike the scale settings, volumes are stored exactly as given, without clamping.
            set => SaveFloat(nameof(CurrentMasterVolumeValue), ref _currentMasterVolumeValue, value);
        }

        public float CurrentMusicVolumeValue
        {
            get => LoadFloat(nameof(CurrentMusicVolumeValue), ref _currentMusicVolumeValue, GameDataManager.Instance.Settings.DefaultMusicVolumeValue);
            set => SaveFloat(nameof(CurrentMusicVolumeValue), ref _currentMusicVolumeValue, value);
        }

        public float CurrentEffectVolumeValue
        {
            // Uses the key "CurrentEffectVolumeValue" but caches in _currentSoundVolumeValue and
            // defaults to DefaultSoundVolumeValue.
            get => LoadFloat(nameof(CurrentEffectVolumeValue), ref _currentSoundVolumeValue, GameDataManager.Instance.Settings.DefaultSoundVolumeValue);
            set => SaveFloat(nameof(CurrentEffectVolumeValue), ref _currentSoundVolumeValue, value);
        }

        public bool CanShowScreenIndicators
        {
            get => LoadBool(nameof(CanShowScreenIndicators), ref _canShowScreenIndicators, GameDataManager.Instance.Settings.DefaultShowIndicatorValue);
            set => SaveBool(nameof(CanShowScreenIndicators), ref _canShowScreenIndicators, value);
        }

        public bool PauseOnHoverCard
        {
            get => LoadBool(nameof(PauseOnHoverCard), ref _pauseOnHoverCard, GameDataManager.Instance.Settings.DefaultPauseOnHoverCard);
            set => SaveBool(nameof(PauseOnHoverCard), ref _pauseOnHoverCard, value);
        }
        
        public bool FullStopGameOnPlayerPause
        {
            get => LoadBool(nameof(FullStopGameOnPlayerPause), ref _fullStopGameOnPlayerPause, GameDataManager.Instance.Settings.DefaultFullStopGameOnPlayerPause);
            set => SaveBool(nameof(FullStopGameOnPlayerPause), ref _fullStopGameOnPlayerPause, value);
        }

        public bool EnableLowGraphics
        {
            get => LoadBool(nameof(EnableLowGraphics), ref _enableLowGraphics, GameDataManager.Instance.Settings.DefaultEnableLowGraphics);
            set => SaveBool(nameof(EnableLowGraphics), ref _enableLowGraphics, value);
        }

        public bool EnableVsync
        {
            get => LoadBool(nameof(EnableVsync), ref _enableVsync, GameDataManager.Instance.Settings.DefaultEnableVsync);
            set => SaveBool(nameof(EnableVsync), ref _enableVsync, value);
        }

        public bool EnableCardTileBordersHint
        {
            // This default comes from UiSettings rather than Settings.
            get => LoadBool(nameof(EnableCardTileBordersHint), ref _enableCardTileBordersHint, GameDataManager.Instance.UiSettings.DefaultEnableCardTileBordersHint);
            set => SaveBool(nameof(EnableCardTileBordersHint), ref _enableCardTileBordersHint, value);
        }

        public int CurrentTipsIndex
        {
            // Defaults to 0, so it needs no GameDataManager.
            get => LoadInt(nameof(CurrentTipsIndex), ref _currentTipsIndex, 0);
            set => SaveInt(nameof(CurrentTipsIndex), ref _currentTipsIndex, value);
        }
        
        /// <summary>
        /// An empty string counts as missing both in the cache and in storage, so an empty stored
        /// value is replaced by the default and overwritten in storage.
        /// </summary>
        private string LoadString(string key, ref string currentValue, string defaultValue)
        {
            if (string.IsNullOrEmpty(currentValue))
            {
                var val = _localStorage.LoadByKey(key);
                if (string.IsNullOrEmpty(val))
                {
                    val = defaultValue;
                    _localStorage.SaveByKey(key, defaultValue);
                }

                currentValue = val;
            }

            return currentValue;
        }

        private void SaveString(string key, ref string currentValue, string value)
        {
            // String != compares by value; if no get has run yet, the cache is null and any
            // non-null value is written.
            if (currentValue != value)
            {
                _localStorage.SaveByKey(key, value);
                currentValue = value;
            }
        }

        /// <summary>
        /// Example: with nothing stored and default false, the first call saves false, caches it
        /// and returns false; later calls return the cache without touching storage.
        /// </summary>
        private bool LoadBool(string key, ref bool? currentValue, bool defaultValue)
        {
            if (currentValue == null)
            {
                var val = _localStorage.LoadByKeyBool(key);
                if (val == null)
                {
                    val = defaultValue;
                    _localStorage.SaveByKeyBool(key, defaultValue);
                }

                currentValue = val;
            }

            return currentValue.Value;
        }

        /// <summary>
        /// A null cache never equals a bool, so a set before any get always writes to storage.
        /// </summary>
        private void SaveBool(string key, ref bool? currentValue, bool value)
        {
            if (currentValue != value)
            {
                _localStorage.SaveByKeyBool(key, value);
                currentValue = value;
            }
        }

        /// <summary>
        /// Same lazy pattern as LoadBool: storage is read once, and a missing entry is replaced by
        /// the default in both storage and cache.
        /// </summary>
        private float LoadFloat(string key, ref float? currentValue, float defaultValue)
        {
            if (currentValue == null)
            {
                var val = _localStorage.LoadByKeyFloat(key);
                if (val == null)
                {
                    val = defaultValue;
                    _localStorage.SaveByKeyFloat(key, defaultValue);
                }

                currentValue = val;
            }

            return currentValue.Value;
        }

        /// <summary>
        /// Exact float equality decides the write; any difference, however small, is saved.
        /// </summary>
        private void SaveFloat(string key, ref float? currentValue, float value)
        {
            if (currentValue != value)
            {
                _localStorage.SaveByKeyFloat(key, value);
                currentValue = value;
            }
        }

        /// <summary>
        /// Writes only on change; a null cache forces the first write.
        /// </summary>
        private void SaveInt(string key, ref int? currentValue, int value)
        {
            if (currentValue != value)
            {
                _localStorage.SaveByKeyInt(key, value);
                currentValue = value;
            }
        }

        /// <summary>
        /// Same lazy pattern as LoadBool: storage is read once, and a missing entry is replaced by
        /// the default in both storage and cache.
        /// </summary>
        private int LoadInt(string key, ref int? currentValue, int defaultValue)
        {
            if (currentValue == null)
            {
                var val = _localStorage.LoadByKeyInt(key);
                if (val == null)
                {
                    val = defaultValue;
                    _localStorage.SaveByKeyInt(key, defaultValue);
                }

                currentValue = val;
            }

            return currentValue.Value;
        }

        /// <summary>
        /// Clamps into [min, max]; with min 0.5 and max 1.5, the value 0.2 gives 0.5 and 1.0 is
        /// returned unchanged.
        /// </summary>
        private float ValidateValue(float value, float min, float max)
        {
            if (value > max)
                return max;
            if (value < min)
                return min;
            return value;
        }
        
        /// <summary>
        /// Taking log base 0.5 and then raising 0.5 to that power returns the ratio itself: a
        /// screen width of 3840 gives a ratio of 2, a log of -1 and 0.5^-1 = 2. It reads
        /// Screen.width at call time.
        /// </summary>
        private float CalculateResolutionScaleFactor()
        {
            var logValue = Mathf.Log(Screen.width / 1920f, 0.5f);
            return Mathf.Pow(0.5f, logValue);
        }
    }
}
