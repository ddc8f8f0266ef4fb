/*
 * Plays thunder sounds at random intervals once TurnOn is called, counting down on UI ticks
 * registered in Awake and removed in OnDestroy.
 */
using Global;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData;
using SceneMain;
using SceneMain.Messengers;
using UnityEngine;

public class Thunder : EntityPrefab, IConsumer<UiTickEventArgs, UiEvent>
{
    private bool _enabled;
    private float _currentTime;
    public AnimationCurve BloomIntensive;
    public AnimationCurve BloomThreshold;

    private void Awake()
    {
        UiMessenger.Register(UiEvent.UiTick, this);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        UiMessenger.Remove(UiEvent.UiTick, this);
    }

    public void Consume(UiTickEventArgs eventArgs)
    {
        if (!_enabled) return;
        
        // The timer starts at 0, so after TurnOn the first tick drops it below zero and the next
        // one plays thunder; each play draws a new wait between the min and max settings.
        if (_currentTime < 0)
        {
            PlayThunder();
            _currentTime = UnityEngine.Random.Range(GameDataManager.Instance.Settings.ThunderRandomTimerMinSec, GameDataManager.Instance.Settings.ThunderRandomTimerMaxSec);
        }
        else
        {
            _currentTime -= Time.deltaTime * MainController.Instance.AnimationSpeed;
        }
    }

    public void PlayThunder()
    {
        MainController.Instance.AudioController.PlayThunder();
    }

    public void TurnOn()
    {
        _enabled = true;
    }
}
