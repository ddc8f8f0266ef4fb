/*
 * Runs mission audio through FMOD. OnMissionInit sets the faction global parameter, builds the
 * biome's day music and the battle music, starts day music, creates the wave-countdown instance
 * and subscribes to mission events; the rest of the class uses that state. Background music moves
 * between None, Day, Suspense and Battle only through UpdateBackgroundSound, driven by day start,
 * wave spawns, hits at night and mission end. OnUpdate starts or stops the countdown each frame
 * from the time left to the next wave, the public Play methods fire one-shot events, and OnDisable
 * silences and releases the instances.
 */
using System;
using System.Collections;
using Core;
using Core.Camera;
using FmodIntegration;
using FmodIntegration.FmodParameters;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using SceneMain.Components;
using Utils;

public class AudioMainController : MissionMonoBehaviour, IOnMissionInitConsumer
{
    // Music
    private enum BackgroundSoundMode
    {
        /// <summary>
        /// None means no background music; Day and Suspense are both played by the day instance,
        /// while Battle uses the separate battle instance.
        /// </summary>
        None,
        Day,
        Suspense,
        Battle
    }

    // Sounds
    private static readonly Guid _windSoundEventId = new Guid("b7beddb6-d00b-4bde-ade9-497dfbf3ab56");
    private static readonly Guid _thunderSoundEventId = new Guid("84f5b409-1ebb-4900-a0cb-454b0a723558");

    // Hit
    private static readonly Guid _unitArrowStrikeSoundEventId = new Guid("858afa70-51f4-4ad8-bbdf-c324ebdf3ce3");
    private static readonly Guid _bravatorMeleeStrikeSoundEventId = new Guid("f527243f-e498-42ed-9cdd-74dc86cd546a");
    private static readonly Guid _warriorMeleeStrikeSoundEventId = new Guid("a7507377-26e2-41d3-a147-6a0922b33866");
    private static readonly Guid _arrowHitSoundEventId = new Guid("d1e73afd-d890-4d06-a8fe-6fa8b272c9b1");
    private static readonly Guid _bombHitSoundEventId = new Guid("cf60dce9-1fc5-49c7-8a88-b5fd5f928468");
    private static readonly Guid _bigBuildingDestroySoundEventId = new Guid("8073f14b-b76a-47fa-9077-d29af5a49228");
    private static readonly Guid _mediumBuildingDestroySoundEventId = new Guid("095244a3-5a86-48bd-89c3-9f90be587687");
    private static readonly Guid _smallBuildingDestroySoundEventId = new Guid("d1b43caf-147c-4a0d-a622-656901ca2266");
    private static readonly Guid _vaultOpenSoundEventId = new Guid("ed5d42b1-03b5-4d7a-b0b0-c67a1ecab7eb");

    // Wave
    private static readonly Guid _wavePreparingSoundEventId = new Guid("f599c541-d686-4355-bfcf-8a097ec0a6ea");
    private static readonly Guid _waveStartSoundEventId = new Guid("976682fa-85a5-48ff-9ae7-972dc6589b03");
    private static readonly Guid _bossAwakeSoundEventId = new Guid("cee4424e-3d1c-4baf-b119-433193dc5293");

    // Cards
    private static readonly Guid _redrawSoundEventId = new Guid("ee03eda0-bf3b-423e-a7a9-1c2f85d7ba6b");
    private static readonly Guid _cardPlaceCastleSoundEventId = new Guid("7bc635fd-c1a0-4653-9887-74dd3dc23ec7");
    private static readonly Guid _cardPlaceRoadSoundEventId = new Guid("d1c1460a-5790-4e35-ae1c-b11592427865");

    // Interface
    private static readonly Guid _goldAddedSoundEventId = new Guid("bbffefde-aa69-4123-8ecf-68cef80dbf17");
    private static readonly Guid _indicatorHoverSoundEventId = new Guid("dd20fc54-21a6-4bfd-9910-e05cbe8f01c3");
    private static readonly Guid _indicatorClickSoundEventId = new Guid("302813c4-aeaa-4472-9c53-c63b17a2ceec");
    private static readonly Guid _indicatorMoveSoundEventId = new Guid("d5a703f5-1723-41a2-a939-7880f2075edf");
    private static readonly Guid _cardSelectSoundEventId = new Guid("2cfe99d4-b930-40ba-86d4-f657282345b3");
    private static readonly Guid _cardExhaustSoundEventId = new Guid("ce9afeb3-1c3e-47ad-bd61-f4c17e7997d9");
    private static readonly Guid _cursedCardHoverSoundEventId = new Guid("a6f829db-072c-4bbd-bb43-83a362cb9a6d");

    //GameOver
    private static readonly Guid _victorySoundEventId = new Guid("3f5a2508-4545-41f8-abec-c77184d938a6");
    private static readonly Guid _defeatSoundEventId = new Guid("4ba994f0-d5e1-4b5f-8288-d6a115ca26ef");

    private bool _changeVolumeBlock;

    /// <summary>
    /// Starts as None, the enum default, so the first UpdateBackgroundSound(Day) in OnMissionInit
    /// stops nothing and only starts day music.
    /// </summary>
    private BackgroundSoundMode _audioBackgroundSoundMode;
    private IEnumerator _coroutineChangeVolume;

    /// <summary>
    /// One instance serves both Day and Suspense, and switching between those two never stops it.
    /// </summary>
    private DayFmodEventInstance _daySound;
    private BattleFmodEventInstance _battleSound;
    /// <summary>
    /// Created once in OnMissionInit and then started and stopped by OnUpdate, not recreated for
    /// each wave.
    /// </summary>
    private FMOD.Studio.EventInstance _wavePreparingSound;

    private FMOD.Studio.EventInstance _weatherSound;

    private FMOD.Studio.EventInstance _windSound;

    /// <summary>
    /// Reads faction, biome and boss from the current campaign and mission, so both must already be
    /// loaded when this runs.
    /// </summary>
    public void OnMissionInit()
    {
        //Fraction settings
        var fractionCode = CampaignEnvironment.CampaignService.Campaign.FractionCode;
        FmodGlobalParameterManager.InitMission(GameDataManager.Instance.Fractions[fractionCode].FactionFmodId);

        var biome = MissionEnvironment.MissionDataManager.Mission.SubBiome.Biome;
        var missionBiomeModel = GameDataManager.Instance.Biomes[biome];

        _daySound = new DayFmodEventInstance(new FMOD.GUID(missionBiomeModel.DaySoundEventId));
        var bossModel = MissionEnvironment.MissionDataManager.Mission.BossModel;
        // Only a boss of type NormalBoss passes true to the battle instance; no boss, or any other
        // boss type, passes false.
        var isBoss = bossModel != null && bossModel.Type == BossType.NormalBoss;
        _battleSound = new BattleFmodEventInstance(isBoss);

        UpdateBackgroundSound(BackgroundSoundMode.Day);
        InitWeatherSounds();

        _wavePreparingSound = FmodHelper.CreateInstance(new FMOD.GUID(_wavePreparingSoundEventId));

        MissionEnvironment.MissionMessenger.OnGoldChanged += OnGoldChanged;
        MissionEnvironment.MissionMessenger.OnEntityDealingHit += OnEntityDealingHit;
        MissionEnvironment.MissionMessenger.OnWaveSpawned += OnMissionWaveSpawned;
        MissionEnvironment.MissionMessenger.OnDayStarted += OnDayStarted;

        // The boss-awakened handler is attached only when the mission has a boss.
        if (MissionEnvironment.BossService.HasBoss)
        {
            MissionEnvironment.MissionMessenger.OnBossAwakened += Instance_OnBossAwakened;
        }
    }

    private void InitWeatherSounds()
    {
        var weatherSoundId = MissionEnvironment.MissionDataManager.Mission.Weather.SoundEventId;
        var hasWeatherSound = weatherSoundId != Guid.Empty;
    }

    #region EventHandlers

    /// <summary>
    /// Day start sets the global day parameter and returns the music to Day from whichever mode is
    /// current.
    /// </summary>
    private void OnDayStarted(object sender, EventArgs e)
    {
        FmodGlobalParameterManager.SetDay();
        UpdateBackgroundSound(BackgroundSoundMode.Day);
    }

    /// <summary>
    /// Any hit at night switches to battle music. Later hits change nothing, because
    /// UpdateBackgroundSound returns early when the mode is unchanged. Hits in the daytime, or with
    /// no day-night service, leave the music alone.
    /// </summary>
    private void OnEntityDealingHit()
    {
        if (MissionEnvironment.DayNightService != null && MissionEnvironment.DayNightService.IsNight)
        {
            UpdateBackgroundSound(BackgroundSoundMode.Battle);
        }
    }

    private void Instance_OnBossAwakened()
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(_bossAwakeSoundEventId));
    }

    /// <summary>
    /// The wave timer is nullable: with no wave service the comparison is false, so the countdown
    /// can only be stopped. Example: with a 5 s threshold, 3.2 s left and the instance stopped, it
    /// starts; later, with 6 s left while it plays, it stops immediately. An instance that is
    /// starting or stopping is left alone.
    /// </summary>
    protected override void OnUpdate()
    {
        var timeToSpawnNearWave = MissionEnvironment.WaveService?.GetTimeToSpawnNearWave();
        var soundIsNeeded = timeToSpawnNearWave < GameDataManager.Instance.SoundSettings.TimeLeftToPlayTickTokSec;
        _wavePreparingSound.getPlaybackState(out FMOD.Studio.PLAYBACK_STATE state);

        if (soundIsNeeded && state == FMOD.Studio.PLAYBACK_STATE.STOPPED)
        {
            _wavePreparingSound.start();
        }
        else if (!soundIsNeeded && state == FMOD.Studio.PLAYBACK_STATE.PLAYING)
        {
            _wavePreparingSound.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        }
    }

    #endregion


    #region PlayArts

    public void PlayUnitArrowStrike()
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(_unitArrowStrikeSoundEventId));
    }

    /// <summary>
    /// Plays whichever event GUID the caller passes, so each caller supplies its own shot sound.
    /// </summary>
    public void PlayTowerShot(Guid shotSoundEventId)
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(shotSoundEventId));
    }

    /// <summary>
    /// An area hit plays the bomb sound; any other hit plays the arrow sound.
    /// </summary>
    public void PlayArrowHit(bool isAoe)
    {
        if (isAoe)
        {
            FmodHelper.PlayOneShot(new FMOD.GUID(_bombHitSoundEventId));
        }
        else
        {
            FmodHelper.PlayOneShot(new FMOD.GUID(_arrowHitSoundEventId));
        }
    }

    public void PlayCardExhaust()
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(_cardExhaustSoundEventId));
    }

    public void PlayBravatorMelee()
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(_bravatorMeleeStrikeSoundEventId));
    }

    public void PlayVaultOpen()
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(_vaultOpenSoundEventId));
    }

    public void PlayWarriorMelee()
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(_warriorMeleeStrikeSoundEventId));
    }

    public void PlayNewHand()
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(_redrawSoundEventId));
    }

    public void PlayCastlePlace()
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(_cardPlaceCastleSoundEventId));
    }

    public void PlayRoadPlace()
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(_cardPlaceRoadSoundEventId));
    }

    public void PlaySelectCard()
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(_cardSelectSoundEventId));
    }

    /// <summary>
    /// Background music is switched to None before the victory one-shot, so the one-shot plays with
    /// no music under it.
    /// </summary>
    public void PlayWinMission()
    {
        UpdateBackgroundSound(BackgroundSoundMode.None);
        FmodHelper.PlayOneShot(new FMOD.GUID(_victorySoundEventId));
    }

    /// <summary>
    /// Same sequence as PlayWinMission, but with the defeat one-shot.
    /// </summary>
    public void PlayLoseMission()
    {
        UpdateBackgroundSound(BackgroundSoundMode.None);
        FmodHelper.PlayOneShot(new FMOD.GUID(_defeatSoundEventId));
    }

    public void PlayHoverCardCurse()
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(_cursedCardHoverSoundEventId));
    }

    #endregion


    #region Objects

    /// <summary>
    /// Headquarters gets the big destruction sound, main tower and road get the medium one, and
    /// every other building type gets the small one.
    /// </summary>
    public void PlayDestroyBuilding(BuildingType type)
    {
        switch (type)
        {
            case BuildingType.HeadQuarters:
                FmodHelper.PlayOneShot(new FMOD.GUID(_bigBuildingDestroySoundEventId));
                break;
            case BuildingType.MainTower:
            case BuildingType.Road:
                FmodHelper.PlayOneShot(new FMOD.GUID(_mediumBuildingDestroySoundEventId));
                break;
            default:
                FmodHelper.PlayOneShot(new FMOD.GUID(_smallBuildingDestroySoundEventId));
                break;
        }
    }

    public void PlayIndicatorHover()
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(_indicatorHoverSoundEventId));
    }

    public void PlayIndicatorClick()
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(_indicatorClickSoundEventId));
    }

    public void PlayIndicatorSwoosh()
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(_indicatorMoveSoundEventId));
    }

    public void PlayThunder()
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(_thunderSoundEventId));
    }


    #endregion


    #region BackgroundSound

    /// <summary>
    /// Every spawned wave plays the wave-start one-shot. The music moves to Suspense only when no
    /// battle is in progress, so an ongoing battle keeps its music.
    /// </summary>
    private void OnMissionWaveSpawned(object sender, WaveSpawnedEventArgs eventArgs)
    {
        FmodHelper.PlayOneShot(new FMOD.GUID(_waveStartSoundEventId));
        if (_audioBackgroundSoundMode != BackgroundSoundMode.Battle)
        {
            FmodGlobalParameterManager.SetSuspense();
            UpdateBackgroundSound(BackgroundSoundMode.Suspense);
        }
    }

    /// <summary>
    /// Stops the current mode's music, starts the new one, then records the new mode. Day to
    /// Suspense stops nothing and calls StartSuspense on the same day instance. Suspense to Battle
    /// stops day music and starts battle music. Battle to Day stops battle music and calls
    /// StartDay. A value outside the four members throws before the field is updated.
    /// </summary>
    private void UpdateBackgroundSound(BackgroundSoundMode newBackgroundSoundMode)
    {
        if (_audioBackgroundSoundMode == newBackgroundSoundMode) return;

        switch (_audioBackgroundSoundMode)
        {
            case BackgroundSoundMode.Day:
            case BackgroundSoundMode.Suspense:
                if (!(newBackgroundSoundMode == BackgroundSoundMode.Day ||
                      newBackgroundSoundMode == BackgroundSoundMode.Suspense))
                {
                    _daySound.Stop();
                }
                break;

            case BackgroundSoundMode.Battle:
                _battleSound.Stop();
                break;

            case BackgroundSoundMode.None:
                break;

            default:
                throw new ArgumentOutOfRangeException(nameof(_audioBackgroundSoundMode),
                    _audioBackgroundSoundMode,
                    $"{GetType().Name} - UpdateSound: Stopping current sound {_audioBackgroundSoundMode} is not supported!");
        }

        switch (newBackgroundSoundMode)
        {
            case BackgroundSoundMode.Day:
                _daySound.StartDay();
                break;
            case BackgroundSoundMode.Suspense:
                _daySound.StartSuspense();
                break;
            case BackgroundSoundMode.Battle:
                _battleSound.Start();
                break;
            case BackgroundSoundMode.None:
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(newBackgroundSoundMode),
                    newBackgroundSoundMode,
                    $"{GetType().Name} - UpdateSound: Starting sound {newBackgroundSoundMode} is not supported!");
        }

        _audioBackgroundSoundMode = newBackgroundSoundMode;
    }

    /// <summary>
    /// Only positive additions play the gold sound, with the amount passed as an FMOD parameter;
    /// zero or negative changes are silent.
    /// </summary>
    private void OnGoldChanged(object sender, GoldChangedEventArgs eventArgs)
    {
        if (eventArgs.AmountAdded > 0)
        {
            FmodHelper.PlayOneShot(new FMOD.GUID(_goldAddedSoundEventId),
                new GoldAddedAmountFmodParameter(eventArgs.AmountAdded));
        }
    }

    /// <summary>
    /// Handlers are detached only while the mission environment is still active. The music is then
    /// switched to None, the day instance is disposed, and the countdown is stopped and released.
    /// Weather and wind instances are faded out and released only when their handles are valid.
    /// </summary>
    public void OnDisable()
    {
        if (MissionEnvironment.IsActive)
        {
            MissionEnvironment.MissionMessenger.OnBossAwakened -= Instance_OnBossAwakened;
            MissionEnvironment.MissionMessenger.OnEntityDealingHit -= OnEntityDealingHit;
            MissionEnvironment.MissionMessenger.OnGoldChanged -= OnGoldChanged;
        }

        UpdateBackgroundSound(BackgroundSoundMode.None);
        _daySound.Dispose();

        _wavePreparingSound.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        _wavePreparingSound.release();

        if (_weatherSound.isValid())
        {
            _weatherSound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            _weatherSound.release();
        }

        if (_windSound.isValid())
        {
            _windSound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            _windSound.release();
        }
    }

    #endregion
}
