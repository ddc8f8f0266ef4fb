/*
 * End-of-mission window with a win and a lose sequence. Awake wires the three buttons to the main
 * window controller, picks the win, neutral and lose sprites for the current campaign's fraction
 * and hides the corruption bar when settings turn it off. TryShowWin and TryShowLose do nothing
 * while the window is active; otherwise they add a full blocker keyed by this instance's ID, reset
 * and activate the window, play a sound and start the animation coroutine. Close removes that
 * blocker and hides the window.
 */
using System.Collections;
using Hints.Interfaces;
using Bravator.Core.Domain;
using static Bravator.Core.Domain.Environments.CampaignScope;
using Bravator.Core.GameData;
using Bravator.Core.LocalizationData;
using SceneMain.Aspects.Analytic;
using SceneMain.Messengers;
using SceneMain.Prefabs.Ui;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Utils.FileSystem;
using Button = UnityEngine.UI.Button;
using GlobalGameDataManager = Bravator.Core.Domain.Environments.GlobalScope;

public class WinLoseWindow : MonoBehaviour
{
    [SerializeField] private Image _backGround;
    [SerializeField] private Image _draftImage;
    [SerializeField] private Image _loseImage;
    [SerializeField] private Image _winImage;
    [SerializeField] private CanvasGroup _titleCanvasGroup;
    
    [SerializeField] private Button _restartButton;
    [SerializeField] private Button _abandonRunButton;
    [SerializeField] private Button _continieButton;

    [SerializeField] private ParticleSystem _winConfetti;
    
    [SerializeField] private TextMeshProUGUI _titleText; 
    
    [SerializeField] private FractionAddExpPrefab _fractionAddExp;
    [SerializeField] private FractionExperienceProgressBarPrefab _fractionProgress;
    [SerializeField] private CorruptionProgressBarPrefab _corruptionProgress;
    
    /// <summary>
    /// Length of the title fade after the image stage; the win stage subtracts it from the
    /// configured total, the lose stage does not.
    /// </summary>
    private const float EndStageAnimationTime = 0.25f;
    
    public void Awake()
    {
        var windowController = SceneMain.MainController.Instance.WindowController;
        _restartButton.onClick.AddListener(()
            =>
        {
            windowController.OnCLick_Retry();
        });
        _abandonRunButton.onClick.AddListener(()
            =>
        {
            windowController.OnCLick_AbandonRun();
        });
        _continieButton.onClick.AddListener(()
            =>
        {
            windowController.WinLose_OnClick_Continue();
        });
        
        // Sprites are chosen once, from the fraction of the campaign current at Awake.
        UpdateImages();
        
        if (!GameDataManager.Instance.Settings.ShowCorruptionProgressBars)
        {
            _corruptionProgress.gameObject.SetActive(false);
        }
    }

    public void TryShowWin()
    {
        if (!TryPrepareShowWindow())
        {
            return;
        }
        
        SceneMain.MainController.Instance.AudioController.PlayWinMission();
        StartCoroutine(PlayWinAnimation());
    }

    public void TryShowLose()
    {
        if (!TryPrepareShowWindow())
        {
            return;
        }
        
        SceneMain.MainController.Instance.AudioController.PlayLoseMission();
        StartCoroutine(PlayLoseAnimation());
    }

    public void Close()
    {
        GlobalBlockerObserver.Instance?.RemoveBlocker(GetInstanceID());
        gameObject.SetActive(false);
    }

    private bool TryPrepareShowWindow()
    {
        // A second show request while the window is visible is ignored, so a running animation is
        // not restarted.
        var alreadyShow = gameObject.activeSelf;
        
        if (alreadyShow)
        {
            return false; 
        }
        
        GlobalBlockerObserver.Instance?.AddFullBlocker(GetInstanceID());
        // ResetWindow ends by deactivating the object, so activation has to follow it; the
        // coroutine started afterwards also needs an active object.
        ResetWindow();
        gameObject.SetActive(true);
        return true;
    }

    private void UpdateImages()
    {
        var fractionCode = CampaignService.Campaign.FractionCode;
        _winImage.sprite = AssetBundleLoader.GetSprite(GlobalGameDataManager.GameDataManager.Fractions[fractionCode].MissionWindowWinImage);
        _draftImage.sprite = AssetBundleLoader.GetSprite(GlobalGameDataManager.GameDataManager.Fractions[fractionCode].MissionWindowNeutralImage);
        _loseImage.sprite = AssetBundleLoader.GetSprite(GlobalGameDataManager.GameDataManager.Fractions[fractionCode].MissionWindowLoseImage);
    }

    private void ResetWindow()
    {
        // Images start as fully transparent white; the coroutines raise only alpha, so sprites
        // then show in their own colours.
        var imageColor = Color.white;
        imageColor.a = 0;
        _backGround.color = imageColor;
        _draftImage.color = imageColor;
        _loseImage.color = imageColor;
        _winImage.color = imageColor;
        _winConfetti.Stop();
        _winConfetti.gameObject.SetActive(false);

        _restartButton.gameObject.SetActive(false);
        _abandonRunButton.gameObject.SetActive(false);
        _continieButton.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    private IEnumerator PlayLoseAnimation()
    {
        // Two halves of EndMissionAnimationTimeSec: with 2 s, background and neutral image fade in
        // over 0–1 s, then the lose image fades in as the neutral one fades out over 1–2 s; a
        // total of 0 or less skips this stage.
        var timer = GameDataManager.Instance.UiSettings.EndMissionAnimationTimeSec;
        var time = 0f;
        var halfTimer = timer / 2;
        
        while (time < timer)
        {
            if (time < halfTimer)
            {
                var alpha = Mathf.SmoothStep(0, 1, time / (halfTimer));
                var imageColor = Color.white;
                imageColor.a = alpha;
                
                _backGround.color = imageColor;
                _draftImage.color = imageColor;
            }
            else
            {
                var alpha = Mathf.SmoothStep(0, 1, (time - halfTimer) / (halfTimer));
                
                var imageColor = Color.white;
                
                imageColor.a = alpha;
                _loseImage.color = imageColor;
                
                imageColor.a = 1 - alpha;
                _draftImage.color = imageColor;
            }
            
            var deltaTime = Time.deltaTime;
            time += deltaTime;
            // Waits about one frame; time advances by the deltaTime read before the wait.
            yield return new WaitForSeconds(deltaTime);
        }
        
        time = 0;
        // The title is looked up by translation key and then faded in over EndStageAnimationTime.
        _titleText.text = LocalizationDataManager.Translate("Lose");
        while (time < EndStageAnimationTime)
        {
            var alpha = Mathf.SmoothStep(0, 1, time / (EndStageAnimationTime));
            
            _titleCanvasGroup.alpha = alpha;
            
            var deltaTime = Time.deltaTime;
            time += deltaTime;
            yield return new WaitForSeconds(deltaTime);
        }
        
        // After a loss the player gets restart and abandon-run; after a win only continue is
        // shown.
        _restartButton.gameObject.SetActive(true);
        _abandonRunButton.gameObject.SetActive(true);
    }

    private IEnumerator PlayWinAnimation()
    {
        // Shortened by the title fade so the win sequence matches the configured total, e.g. 1.75
        // s plus 0.25 s for a 2 s setting.
        var timer = GameDataManager.Instance.UiSettings.EndMissionAnimationTimeSec - EndStageAnimationTime;
        var time = 0f;
        var halfTimer = timer / 2;
        
        var nodeResult = Core.CampaignEnvironment.CampaignService.LastNodeResult;
        
        // The == true test also covers a null result; the experience gain is shown over the first
        // half, alongside the fade.
        if (nodeResult?.IsCampaignFinished == true)
        {
            var exp = nodeResult.CampaignResult.EndExp - nodeResult.CampaignResult.StartExp;
            _fractionAddExp.Show(halfTimer, exp);   
        }

        while (time < timer)
        {
            if (time < halfTimer)
            {
                var alpha = Mathf.SmoothStep(0, 1, time / (halfTimer));
                var imageColor = Color.white;
                imageColor.a = alpha;
                
                _backGround.color = imageColor;
                _draftImage.color = imageColor;
            }
            else
            {
                var alpha = Mathf.SmoothStep(0, 1, (time - halfTimer) / (halfTimer));
                
                var imageColor = Color.white;
                
                imageColor.a = alpha;
                _winImage.color = imageColor;
                
                imageColor.a = 1 - alpha;
                _draftImage.color = imageColor;
            }
            
            var deltaTime = Time.deltaTime;
            time += deltaTime;
            yield return new WaitForSeconds(deltaTime);
        }
        
        time = 0;
        _titleText.text = LocalizationDataManager.Translate("Victory");
        while (time < EndStageAnimationTime)
        {
            var alpha = Mathf.SmoothStep(0, 1, time / (EndStageAnimationTime));
            
            _titleCanvasGroup.alpha = alpha;
            
            var deltaTime = Time.deltaTime;
            time += deltaTime;
            yield return new WaitForSeconds(deltaTime);
        }

        _continieButton.gameObject.SetActive(true);
        
        if (nodeResult != null)
        {
            // A finished campaign shows the fraction experience bar from start to end; otherwise
            // the corruption bar runs when a campaign exists and the setting allows it.
            if (nodeResult.IsCampaignFinished)
            {
                _fractionProgress.ShowProgress(nodeResult.CampaignResult.StartExp,
                    nodeResult.CampaignResult.EndExp,
                    nodeResult.CampaignResult.FractionCode);   
            }
            else if (Core.CampaignEnvironment.CampaignService.Campaign != null &&
                     GameDataManager.Instance.Settings.ShowCorruptionProgressBars)
            {
                var maxCorruption = Core.CampaignEnvironment.CampaignService.Campaign.MaxCorruptionValue;
                var startCorruption = nodeResult.CorruptionBeforeAddingIncrement;
                var increment = nodeResult.CorruptionIncrement;
                // The end value is capped at the campaign maximum: start 8, increment 5 and
                // maximum 10 give 10, while start 3 and increment 4 give 7.
                var endCorruption =
                    startCorruption + increment >= maxCorruption
                        ? maxCorruption
                        : startCorruption + increment;
                _corruptionProgress.ShowProgress(startCorruption, endCorruption);
            }
        }
        
        // Stopping before activating and playing restarts the confetti from its beginning.
        _winConfetti.Stop();
        _winConfetti.gameObject.SetActive(true);
        _winConfetti.Play();
    }
}
