/*
 * Drives the settings menu. Awake fills the language and resolution dropdowns and the slider
 * ranges from game data, copies stored player options into the controls, applies quality and
 * vsync, publishes the static Instance and hides the object. ShowSettings opens the menu, blocks
 * the Main scene and hooks Escape to HideSettings. Saving writes the control values through
 * PlayerOptionsManager, but a change of language, low graphics or vsync first asks to reload the
 * scene. Picking a resolution applies it at once and starts a four-second confirmation that
 * reverts on cancel or timeout. One shared ConfirmWindow serves the resolution, reset-progress and
 * scene-reload dialogs, and each dialog adds and removes its own button listeners.
 */
using System.Collections;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using SceneMain;
using SceneMain.Messengers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class OptionsController: MonoBehaviour
{
    /// <summary>
    /// Indices into the project's Quality Settings list, selected by the low-graphics toggle.
    /// </summary>
    private const int      LowQualityLevelIndex = 0;
    private const int      HighQualityLevelIndex = 1;
    /// <summary>
    /// Values for QualitySettings.vSyncCount: 0 turns vsync off, 1 waits for every vertical blank.
    /// </summary>
    private const int      DisableVsyncIndex = 0;
    private const int      EveryVBlank = 1;

    /// <summary>
    /// The resolution countdown coroutine; HideSettings treats a non-null value as a pending
    /// resolution dialog.
    /// </summary>
    private IEnumerator    _changeResolutionAnswer;
    /// <summary>
    /// The resolution applied on trial, so selecting it again does not restart the prompt;
    /// OnDisable clears it.
    /// </summary>
    private ResolutionModel _tempResolutionSelect;

    [SerializeField]
    private Dropdownv2 LanguageSelector;

    [SerializeField]
    private Dropdownv2 ResolutionSelector;

    [Header("Buttons")]
    [SerializeField]
    private Button SaveButton;

    [SerializeField]
    private Button BackButton;

    [SerializeField]
    private Button _resetProgressButton;

    [Header("Toggles")]
    [SerializeField]
    private Toggle ShowIndicatorToggle;

    [SerializeField]
    private Toggle PauseOnHoverCard;

    [SerializeField]
    private Toggle FullStopGameOnPlayerPause;

    [SerializeField]
    private Toggle EnableLowGraphics;

    [SerializeField]
    private Toggle EnableVsync;

    [SerializeField]
    private Toggle EnableCardTileBordersHint;

    [Header("Sliders")]
    [SerializeField]
    private Slider IndicatorFocusSpeedSlider;

    [SerializeField]
    private Slider TooltipScaleSlider;

    [SerializeField]
    private Slider CardScaleSlider;

    [SerializeField]
    private Slider ShowDamageTextZoom;

    [Header("ConfirmWindow")]
    [SerializeField]
    private GameObject ConfirmWindow;

    [SerializeField]
    private TextMeshProUGUI ConfirmWindowTitleText;

    [SerializeField]
    private TextMeshProUGUI ConfirmWindowDescriptionText;

    [SerializeField]
    private Button ConfirmWindow_ConfirmButton;

    [SerializeField]
    private Button ConfirmWindow_CancelButton;

    public static OptionsController      Instance;

    /// <summary>
    /// FMOD event id played each time the menu opens.
    /// </summary>
    private static readonly System.Guid _settingsOpenSoundEventId = new System.Guid("2e91a601-49dc-4112-b7f3-8d0f18faf853");

    public void Awake()
    {
        InitLanguageDropDown();
        InitResolutionDropDown();
        // Slider ranges must be set before LoadSettingsStates, because a Unity Slider clamps its
        // value to the current range.
        CardScaleSlider.minValue = GameDataManager.Instance.Settings.AdditionalCardScaleMin;
        CardScaleSlider.maxValue = GameDataManager.Instance.Settings.AdditionalCardScaleMax;
        TooltipScaleSlider.minValue = GameDataManager.Instance.Settings.AdditionalTooltipScaleMin;
        TooltipScaleSlider.maxValue = GameDataManager.Instance.Settings.AdditionalTooltipScaleMax;
        IndicatorFocusSpeedSlider.minValue = GameDataManager.Instance.Settings.IndicatorSpeedFocusMin;
        IndicatorFocusSpeedSlider.maxValue = GameDataManager.Instance.Settings.IndicatorSpeedFocusMax;
        ShowDamageTextZoom.minValue = GameDataManager.Instance.Settings.MinZoomForShowDamageText;
        ShowDamageTextZoom.maxValue = GameDataManager.Instance.Settings.MaxZoomForShowDamageText;

        BackButton.onClick.AddListener(() =>
        {
            HideSettings(this, System.EventArgs.Empty);
        });

        SaveButton.onClick.AddListener(() =>
        {
            ApplySettings();
        });

        _resetProgressButton.onClick.AddListener(OnResetProgressClick);

        // Every resolution change from the dropdown goes through TempApplyResolution, whose guard
        // ignores the saved or already pending choice.
        ResolutionSelector.onValueChanged.AddListener((int a) =>
        {
            TempApplyResolution();
        });

        LoadSettingsStates();
        // Runs after LoadSettingsStates, so startup quality and vsync follow the stored toggle
        // values.
        ApplyGraphicsSettings();
        ConfirmWindow.gameObject.SetActive(false);
        Instance = this;
        gameObject.SetActive(false);
    }

    public void OnEnable()
    {
        // Each opening reloads the controls from stored options, which discards edits left unsaved
        // the last time the menu was open.
        LoadSettingsStates();
        AudioSettingsController.Instance.LoadAudioSettings();
        LanguageSelector.value = GetIndexByLanguageCode();

        FmodIntegration.FmodHelper.PlayOneShot(new FMOD.GUID(_settingsOpenSoundEventId));
    }

    public void OnDisable()
    {
        // Forgets the trial resolution so the same choice prompts again next time.
        _tempResolutionSelect = null;

        AudioSettingsController.Instance?.LoadAudioSettings();

        // If the menu closes with the shared dialog open, listeners for both the reset and reload
        // dialogs are dropped, and the resolution cancel path restores the dropdown, reverts the
        // screen and hides the dialog.
        if (ConfirmWindow.activeSelf)
        {
            ConfirmWindow_ConfirmButton.onClick.RemoveListener(ResetProgress);
            ConfirmWindow_CancelButton.onClick.RemoveListener(CloseResetConfirmWindow);
            ConfirmWindow_ConfirmButton.onClick.RemoveListener(ReloadScene);
            ConfirmWindow_CancelButton.onClick.RemoveListener(CloseSceneReloadConfirmWindow);
            CancelResolutionAnswer_onClick();
        }

        // Whenever the menu closes, the screen returns to the stored resolution, so a resolution
        // confirmed but never saved does not persist.
        UpdateResolution();
    }

    public void ShowSettings()
    {
        gameObject.SetActive(true);
        // The blocker is added only in the Main scene and is keyed by this object's instance id,
        // the same id HideSettings removes.
        if (SceneStateController.CurrentScene == Enums.SceneState.Main)
        {
            GlobalBlockerObserver.Instance?.AddFullBlocker(gameObject.GetInstanceID());
        }

        InputController.Instance.OnEscapePressed += HideSettings;
    }

    private void HideSettings(object sender, System.EventArgs e)
    {
        // A pending resolution countdown is stopped and its listeners dropped before hiding; the
        // screen itself is reverted by OnDisable.
        if (_changeResolutionAnswer != null)
        {
            CloseResolutionConfirmWindow();
        }

        GlobalBlockerObserver.Instance?.RemoveBlocker(gameObject.GetInstanceID());
        InputController.Instance.OnEscapePressed -= HideSettings;
        gameObject.SetActive(false);
    }

    public void ApplySettings()
    {
        // Language, low graphics and vsync need a scene reload, so they are compared against the
        // stored options.
        bool languageChanged = GetLanguageCode() != PlayerOptionsManager.Instance.SelectedLanguageCode;
        bool graphicsChanged = EnableLowGraphics.isOn != PlayerOptionsManager.Instance.EnableLowGraphics;
        graphicsChanged = graphicsChanged || EnableVsync.isOn != PlayerOptionsManager.Instance.EnableVsync;

        var needRestart = languageChanged || graphicsChanged;

        // Hand and draw-preview views refresh only when a MainController exists; this happens
        // before SaveSettings below and also when a reload is requested next.
        if (CardScaleSlider.value != PlayerOptionsManager.Instance.AdditionalCardScale)
        {
            if (MainController.Instance != null)
            {
                MainController.Instance.HandController.UpdateView();
                MainController.Instance.DrawPreviewController.UpdateCardPrefabs();
            }
        }

        // Nothing is saved on this path; saving happens in ReloadScene, and cancelling restores
        // the controls from the stored options.
        if (needRestart)
        {
            ShowSceneReloadConfirmWindow();

            return;
        }

        PlayerOptionsManager.Instance.SaveSettings(GetCurrentSettingsData());
        HideSettings(this, System.EventArgs.Empty);
    }

    /// <summary>
    /// Snapshots the current control values into a new SettingsData.
    /// </summary>
    public SettingsData GetCurrentSettingsData()
    {
        var audioSettings = AudioSettingsController.Instance.GetAudioSettingsData();
        var languageCode = GetLanguageCode();
        // The dropdown index maps straight into the Resolutions list, which holds because
        // InitResolutionDropDown adds the options in that list's order.
        var resolution = GameDataManager.Instance.Resolutions[ResolutionSelector.value];

        return new SettingsData()
        {
            AudioSettings = audioSettings,
            LanguageCode = languageCode,
            PauseFullStop = FullStopGameOnPlayerPause.isOn,
            PauseOnHoverCard = PauseOnHoverCard.isOn,
            ShowIndicators = ShowIndicatorToggle.isOn,
            EnableCardTileBordersHint = EnableCardTileBordersHint.isOn,
            EnableLowGraphics = EnableLowGraphics.isOn,
            EnableVsync = EnableVsync.isOn,
            IndicatorFocusSpeed = IndicatorFocusSpeedSlider.value,
            AdditionalTooltipScale = TooltipScaleSlider.value,
            AdditionalCardScale = CardScaleSlider.value,
            ZoomForShowDamageText = ShowDamageTextZoom.value,
            ResolutionModel = resolution,
        };
    }

    /// <summary>
    /// Builds the same shape as GetCurrentSettingsData, but from the stored options instead of the
    /// controls.
    /// </summary>
    public SettingsData GetPlayerSettingData()
    {
        var result = new SettingsData();
        var manager = PlayerOptionsManager.Instance;
        result.AudioSettings = new AudioSettingsData(manager.CurrentMasterVolumeValue, manager.CurrentMusicVolumeValue, manager.CurrentEffectVolumeValue);
        result.LanguageCode = manager.SelectedLanguageCode;
        result.PauseFullStop = manager.FullStopGameOnPlayerPause;
        result.PauseOnHoverCard = manager.PauseOnHoverCard;
        result.ShowIndicators = manager.CanShowScreenIndicators;
        result.EnableCardTileBordersHint = manager.EnableCardTileBordersHint;
        result.EnableLowGraphics = manager.EnableLowGraphics;
        result.EnableVsync = manager.EnableVsync;
        result.IndicatorFocusSpeed = manager.CurrentIndicatorFocusSpeed;
        result.AdditionalTooltipScale = manager.AdditionalTooltipScale;
        result.AdditionalCardScale = manager.AdditionalCardScale;
        result.ZoomForShowDamageText = manager.CurrentZoomForShowDamageText;
        result.ResolutionModel = manager.SelectedResolution;
        return result;
    }

    public void Menu_onClick()
    {
        SceneStateController.Instance.ChangeScene(Enums.SceneState.Menu, true);
    }

    public void Restart_onClick()
    {
        // Stores only the selected language before going to the Menu scene; other control values
        // are not saved here.
        LocalizationDataManager.LoadLanguage(GetLanguageCode());
        PlayerOptionsManager.Instance.SelectedLanguageCode = GetLanguageCode();
        SceneStateController.Instance.ChangeScene(Enums.SceneState.Menu, true);
    }

    public void TempApplyResolution()
    {
        var selectedRezolution = GameDataManager.Instance.Resolutions[ResolutionSelector.value];

        // Nothing happens when the choice matches the pending trial or the stored resolution, so
        // resetting the dropdown to the stored value does not open a prompt.
        if (_tempResolutionSelect == selectedRezolution || PlayerOptionsManager.Instance.SelectedResolution == selectedRezolution)
        {
            return;
        }

        _tempResolutionSelect = selectedRezolution;

        // The new resolution is applied before the confirmation starts, so the player sees it
        // while deciding.
        UpdateResolution(GameDataManager.Instance.Resolutions[ResolutionSelector.value]);
        _changeResolutionAnswer = ShowResolutionConfirmWindow();
        StartCoroutine(_changeResolutionAnswer);
    }

    private void ApplyGraphicsSettings()
    {
        var lowGraphics = EnableLowGraphics.isOn;

        // Passing true to SetQualityLevel also applies the expensive changes of the new level.
        QualitySettings.SetQualityLevel(lowGraphics ? LowQualityLevelIndex : HighQualityLevelIndex, true);
        QualitySettings.vSyncCount = EnableVsync.isOn ? EveryVBlank : DisableVsyncIndex;

        // Low graphics also switches off element visual effects.
        PlayerOptionsManager.Instance.ElementVfxActive = !lowGraphics;
    }

    private void LoadSettingsStates()
    {
        ShowIndicatorToggle.isOn = PlayerOptionsManager.Instance.CanShowScreenIndicators;
        PauseOnHoverCard.isOn = PlayerOptionsManager.Instance.PauseOnHoverCard;
        FullStopGameOnPlayerPause.isOn =
            PlayerOptionsManager.Instance.FullStopGameOnPlayerPause;
        EnableCardTileBordersHint.isOn = PlayerOptionsManager.Instance.EnableCardTileBordersHint;
        EnableLowGraphics.isOn = PlayerOptionsManager.Instance.EnableLowGraphics;
        EnableVsync.isOn = PlayerOptionsManager.Instance.EnableVsync;
        IndicatorFocusSpeedSlider.value =
            PlayerOptionsManager.Instance.CurrentIndicatorFocusSpeed;
        TooltipScaleSlider.value = PlayerOptionsManager.Instance.AdditionalTooltipScale;
        CardScaleSlider.value = PlayerOptionsManager.Instance.AdditionalCardScale;
        ShowDamageTextZoom.value                                                               = PlayerOptionsManager.Instance.CurrentZoomForShowDamageText;
        ResolutionSelector.value = GetIndexByResolutionModel(PlayerOptionsManager.Instance.SelectedResolution);
        LanguageSelector.value = GetIndexByLanguageCode();
    }

    private void InitLanguageDropDown()
    {
        var options = new System.Collections.Generic.List<string>();

        // Dropdown order follows LocalizationDataManager.Languages, and GetLanguageCode maps an
        // index back through the same manager, so both orders must agree.
        foreach (var language in LocalizationDataManager.Languages.Values)
        {
            options.Add(language.OptionName);
        }

        // The option list is replaced before adding, so calling this again does not duplicate
        // entries.
        LanguageSelector.options = new System.Collections.Generic.List<TMPro.TMP_Dropdown.OptionData>();
        LanguageSelector.AddOptions(options);
    }

    private string GetLanguageCode()
    {
        return LocalizationDataManager.GetLanguageCode(LanguageSelector.value);
    }

    private int GetIndexByLanguageCode()
    {
        return LocalizationDataManager.GetIndexByLanguageCode(PlayerOptionsManager.Instance.SelectedLanguageCode);
    }

    private void InitResolutionDropDown()
    {
        var options = new System.Collections.Generic.List<string>();
        foreach (var resolitionModel in GameDataManager.Instance.Resolutions)
        {
            // Labels read as width x height, e.g. 1920x1080.
            options.Add(resolitionModel.Width + "x" + resolitionModel.Hight);
        }

        ResolutionSelector.options = new System.Collections.Generic.List<TMPro.TMP_Dropdown.OptionData>();
        ResolutionSelector.AddOptions(options);
    }

    private void UpdateResolution()
    {
        if (PlayerOptionsManager.Instance != null)
        {
            UpdateResolution(PlayerOptionsManager.Instance.SelectedResolution);
        }
    }

    private void UpdateResolution(ResolutionModel model)
    {
        // Always switches to fullscreen at the given size.
        Screen.SetResolution(model.Width, model.Hight, true);
    }

    private int GetIndexByResolutionModel(ResolutionModel model)
    {
        return GameDataManager.Instance.Resolutions.IndexOf(model);
    }

    private IEnumerator ShowResolutionConfirmWindow()
    {
        ConfirmWindow.gameObject.SetActive(true);
        ConfirmWindow_ConfirmButton.onClick.AddListener(ApplyResolutionAnswer_onClick);
        ConfirmWindow_CancelButton.onClick.AddListener(CancelResolutionAnswer_onClick);

        // Counts down four seconds, rewriting the text each frame; the translated description is a
        // format string whose {0} receives the remaining time with one decimal, e.g. "3.2".
        float timer = 4f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            ConfirmWindowTitleText.text = LocalizationDataManager.Translate("ResolutionAnswerWindowTitle");
            string description = LocalizationDataManager.Translate("ResolutionAnswerWindowDescription");
            ConfirmWindowDescriptionText.text = string.Format(description, timer.ToString("0.0"));
            yield return new WaitForSeconds(Time.deltaTime);
        }

        // On timeout the screen and dropdown return to the stored resolution and the dialog is
        // hidden.
        UpdateResolution();
        ResolutionSelector.value = GetIndexByResolutionModel(PlayerOptionsManager.Instance.SelectedResolution);
        ConfirmWindow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shared by confirm, cancel and HideSettings: stops the countdown, drops the resolution
    /// listeners and hides the dialog.
    /// </summary>
    private void CloseResolutionConfirmWindow()
    {
        if (_changeResolutionAnswer != null)
        {
            StopCoroutine(_changeResolutionAnswer);
            _changeResolutionAnswer = null;
        }

        ConfirmWindow_ConfirmButton.onClick.RemoveListener(ApplyResolutionAnswer_onClick);
        ConfirmWindow_CancelButton.onClick.RemoveListener(CancelResolutionAnswer_onClick);
        ConfirmWindow.gameObject.SetActive(false);
    }

    private void ApplyResolutionAnswer_onClick()
    {
        // Confirming only keeps the current screen resolution; it is stored when Save writes the
        // settings.
        CloseResolutionConfirmWindow();
    }

    private void CancelResolutionAnswer_onClick()
    {
        // The dropdown is reset first; TempApplyResolution then ignores that change because it
        // matches the stored resolution.
        ResolutionSelector.value = GetIndexByResolutionModel(PlayerOptionsManager.Instance.SelectedResolution);
        UpdateResolution();
        CloseResolutionConfirmWindow();
    }

    private void OnResetProgressClick()
    {
        ShowResetConfirmWindow();
    }

    private void ShowResetConfirmWindow()
    {
        ConfirmWindow.gameObject.SetActive(true);
        ConfirmWindowTitleText.text = LocalizationDataManager.Translate("SettingsResetConfirmWindowTitle");
        ConfirmWindowDescriptionText.text =
            LocalizationDataManager.Translate("SettingsResetConfirmWindowDescription");
        ConfirmWindow_ConfirmButton.onClick.AddListener(ResetProgress);
        ConfirmWindow_CancelButton.onClick.AddListener(CloseResetConfirmWindow);
    }

    private void CloseResetConfirmWindow()
    {
        ConfirmWindow.gameObject.SetActive(false);
        ConfirmWindow_ConfirmButton.onClick.RemoveListener(ResetProgress);
        ConfirmWindow_CancelButton.onClick.RemoveListener(CloseResetConfirmWindow);
    }

    private void ResetProgress()
    {
        // The dialog and its listeners are cleared before the progress reset loads the menu.
        CloseResetConfirmWindow();
        SceneStateController.Instance.ResetProgressAndLoadMenu(false);
    }

    private void ShowSceneReloadConfirmWindow()
    {
        ConfirmWindow.gameObject.SetActive(true);
        ConfirmWindowTitleText.text =
            LocalizationDataManager.Translate("SettingsReloadSceneConfirmWindowTitle");
        ConfirmWindowDescriptionText.text =
            LocalizationDataManager.Translate("SettingsReloadSceneConfirmWindowDescription");
        ConfirmWindow_ConfirmButton.onClick.AddListener(ReloadScene);
        ConfirmWindow_CancelButton.onClick.AddListener(CloseSceneReloadConfirmWindow);
    }

    private void CloseSceneReloadConfirmWindow()
    {
        ConfirmWindow.gameObject.SetActive(false);
        // Cancelling a reload restores every control from the stored options, undoing all unsaved
        // edits, not only the ones that required the reload.
        LoadSettingsStates();
        ConfirmWindow_ConfirmButton.onClick.RemoveListener(ReloadScene);
        ConfirmWindow_CancelButton.onClick.RemoveListener(CloseSceneReloadConfirmWindow);
    }

    private void ReloadScene()
    {
        // The language is loaded and settings are saved before the current scene reloads, so the
        // reloaded scene starts with them.
        LocalizationDataManager.LoadLanguage(GetLanguageCode());
        PlayerOptionsManager.Instance.SaveSettings(GetCurrentSettingsData());
        CloseSceneReloadConfirmWindow();
        SceneStateController.Instance.ChangeScene(SceneStateController.CurrentScene, true);
    }
}
