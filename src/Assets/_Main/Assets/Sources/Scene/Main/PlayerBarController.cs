/*
 * Switches the player bar between act, crown-shop, map-over-shop, map-over-mission and mission
 * layouts. The public On… handlers translate screen events into a mode. SetMode is the one place
 * that shows or hides controls, opens or closes the crown shop window, picks the canvas camera and
 * refreshes the card buttons and status. Showing the map remembers whether it came from the shop
 * or from the mission, so hiding it returns to the right mode.
 */
using SceneMain;
using SceneMain.Windows;
using SelectMenu;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class PlayerBarController : MonoBehaviour
{
    /// <summary>
    /// Starts as Undefined, the enum's first member, so the first SetMode call to any real mode
    /// always applies.
    /// </summary>
    private Mode _currentMode;

    [SerializeField] private Button _settingsButton;
    [SerializeField] private Button _changeGameSpeedButton;
    [SerializeField] private Button _pauseButton;
    [SerializeField] private Button _showCampaignMapButton;
    [SerializeField] private Image _leftPanelBackgroundImage;
    [SerializeField] private PlayerBar.ShowBravatorCardsButton _showBravatorCardsButton;
    [SerializeField] private PlayerBar.ShowPlayerCardsButton _showPlayerCardsButton;
    [SerializeField] private PlayerBar.CrownsCounter _crownsCounter;
    [SerializeField] private OverallElementsBarController _overallElementsBarController;
    [SerializeField] private StatusController StatusController;
    [SerializeField] private Transform _mapContainer;
    [SerializeField] private Canvas _canvas;
    [SerializeField] private Camera _canvasCamera;
    [SerializeField] private Camera _mainSceneCamera;
    [SerializeField] private CrownShopWindow _crownShopWindow;


    public void Start()
    {
        _settingsButton.onClick.AddListener(SceneStateController.Instance.Settings.ShowSettings);
    }

    public void OnActOpen()
    {
        SetMode(Mode.Act);
    }

    public void OnCrownShopOpen()
    {
        SetMode(Mode.CrownShop);
    }

    public void OnCrownShopFinished()
    {
        SetMode(Mode.Act);
    }

    public void OnMissionStarted()
    {
        SetMode(Mode.Mission);
    }

    /// <summary>
    /// Opening the map from Act or Undefined leaves the mode unchanged.
    /// </summary>
    public void OnShowMap()
    {
        switch (_currentMode)
        {
            case Mode.CrownShop:
                SetMode(Mode.ActFromCrownShop);
                break;
            case Mode.Mission:
                SetMode(Mode.ActFromMission);
                break;
        }
    }
    
    public void OnHideMap()
    {
        switch (_currentMode)
        {
            case Mode.ActFromMission:
                SetMode(Mode.Mission);
                break;
            
            case Mode.ActFromCrownShop:
                SetMode(Mode.CrownShop);
                break;
        }
    }

    public void OnCrownsCounterClick()
    {
        // The crowns counter button is enabled only in this mode, which matches this check;
        // clicking it closes the map and goes back to the shop.
        if (_currentMode == Mode.ActFromCrownShop)
        {
            MapViewer.Instance.Hide();
            SetMode(Mode.CrownShop);
        }
    }

    private void SetMode(Mode newMode)
    {
        if(_currentMode == newMode)
            return;

        // Leaving the shop always hides its window, and going straight to Act also refreshes the
        // level selector. For example, going from CrownShop to ActFromCrownShop hides the window
        // here and refreshes the selector further down.
        if (_currentMode == Mode.CrownShop)
        {
            if (newMode == Mode.Act)
            {
                LevelSelector.Instance.UpdateView();
            }
            
            _crownShopWindow.Hide();
        }

        _currentMode = newMode;

        _mapContainer.gameObject.SetActive(_currentMode == Mode.Mission);
        _changeGameSpeedButton.gameObject.SetActive(_currentMode == Mode.Mission);        
        _pauseButton.gameObject.SetActive(_currentMode == Mode.Mission);
        _overallElementsBarController.gameObject.SetActive(_currentMode == Mode.Mission);
        
        // The map button shows in every mode except Act and Undefined.
        var showShowMap = _currentMode == Mode.Mission || _currentMode == Mode.CrownShop || _currentMode == Mode.ActFromCrownShop || _currentMode == Mode.ActFromMission;
        _showCampaignMapButton.gameObject.SetActive(showShowMap);
        _showCampaignMapButton.enabled = showShowMap;

        _crownsCounter.gameObject.SetActive(_currentMode == Mode.Act || _currentMode == Mode.CrownShop || _currentMode == Mode.ActFromCrownShop);
        // Clicks on the crowns counter work only while the map is open over the shop, the single
        // case that OnCrownsCounterClick handles.
        _crownsCounter.Button.enabled = _currentMode == Mode.ActFromCrownShop;
        
        // Mission renders the canvas through the main scene camera and turns the canvas camera
        // off; every other mode uses the canvas camera.
        if (_currentMode == Mode.Mission)
        {
            _canvas.worldCamera = _mainSceneCamera;
            _canvasCamera.gameObject.SetActive(false);
        }
        else
        {
            _canvas.worldCamera = _canvasCamera;
            _canvasCamera.gameObject.SetActive(true);
        }
        
        _showBravatorCardsButton.UpdateView();
        // Must follow the cards button's UpdateView, because the background mirrors that button's
        // active state.
        _leftPanelBackgroundImage.gameObject.SetActive(_showBravatorCardsButton.gameObject.activeSelf);
        _showPlayerCardsButton.UpdateView();

        if (_currentMode == Mode.ActFromCrownShop)
        {
            LevelSelector.Instance.UpdateView();
        }
        else if(_currentMode == Mode.CrownShop)
        {
            _crownShopWindow.Show();
        }

        StatusController.Reinit();
    }

    private enum Mode
    {
        Undefined,
        Act,
        ActFromMission,
        ActFromCrownShop,
        CrownShop,
        Mission
    }
}
