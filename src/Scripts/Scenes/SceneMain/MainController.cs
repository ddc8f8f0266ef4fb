/*
 * Coordinates a mission scene. A single component, exposed through the static Instance, holds the
 * scene's controllers, containers and caches, builds the non-component ones in Start, and routes
 * hand-card selection, placement, play and trade into the mission's transaction and deck services.
 * It owns the game speed, which also drives animation speed and pause-window visibility, and a
 * select lock that releases one frame after unlocking. It also runs the end-of-mission flow for
 * normal win, boss win, auto win and lose. Instance is set in Awake. Start needs
 * MissionEnvironment prepared with at least one mission objective, and OnDestroy disposes the
 * plain controllers Start created.
 */
using Core;
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Camps;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Extensions;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.Domain.Transactions;
using Bravator.Core.Domain.Transactions.Cards;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using SceneMain.Caches;
using SceneMain.Components;
using SceneMain.Containers;
using SceneMain.Containers.Buildings;
using SceneMain.Messengers;
using SceneMain.Prefabs;
using SceneMain.Windows;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Utils;
using Utils.Camera;

namespace SceneMain
{
    public class MainController : MissionMonoBehaviour, IOnMissionVaultOpenedConsumer, IMissionEventConsumer<WinEventArgs>, IMissionEventConsumer<LoseEventArgs>, IMissionEventConsumer<VillageOpenedEventArgs>
    {
        /// <summary>
        /// Set in Awake and cleared by End; MonsterController and MonoController read it, so it is
        /// null until this component has awoken.
        /// </summary>
        public static MainController Instance
        {
            get;
            private set;
        }

        public delegate void GameSpeedChanged();

        public delegate void MissionFinishedStageStarted();

        public event GameSpeedChanged OnGameSpeedChanged;

        private const int DefaultAnimationSpeed = 1;

        private const int InitialGameSpeed = 1;

        /// <summary>
        /// Becomes true near the end of Start, after every controller and cache has been
        /// initialised.
        /// </summary>
        public bool MainSceneIsReady;

        public GameObjectFactory GameObjectFactory;

        private GoldGeneratorController _goldGeneratorController;

        private DemoResetController _demoResetController;

        [Header("Controllers")]
        public TileController TileController;

        public HandController HandController;

        public BravatorController BravatorController;

        public WarriorController WarriorController;

        public GoldController GoldController;

        public SignController SignController;

        public BuildingController BuildingController;

        public CampsContainer CampsContainer;

        public TowerController TowerController;

        public WindowController WindowController;

        public CastleController CastleController;

        public RoadController RoadController;

        public Camera2DController Camera2DController;

        public AudioMainController AudioController;

        public RayCastController RayCastController;

        public RuneRenderer RuneRenderer;

        private MonsterController _monsterController;

        private FenceController _fenceController;

        public CounterContainer CounterContainer;

        public DrawPreviewController DrawPreviewController;

        public UiController UiController;

        public GlobalLightController GlobalLightController;

        public DeckController DeckController;

        public OutlineRenderController OutlineRenderController;

        public AtlasController AtlasController;

        public NomadSparksController NomadSparksController;

        public CirclePlatformController CirclePlatformController;

        [Header("Containers")]
        public WarriorContainer WarriorContainer;

        public BravatorContainer BravatorContainer;

        public MonsterContainer MonsterContainer;

        public BulletsContainer BulletsContainer;

        public CastlePartsContainer CastlePartsContainer;

        public RoadPartsContainer RoadPartsContainer;

        public EffectContainer EffectContainer;

        public VaultScreenIndicatorContainer VaultScreenIndicatorContainer;

        public PlayerScreenCardContainer PlayerScreenCardContainer;

        public BravatorScreenCardContainer BravatorScreenCardContainer;

        public WorldTextWithIconController WorldTextWithIconController;

        public ScreenTextWithIconController ScreenTextWithIconController;

        [Header("Manager")]
        public RuneUpgradeEffect RuneEffect;

        public GraphicRaycaster CanvasRaycaster;

        [Header("Debug")]
        public bool DebugMode;

        /// <summary>
        /// Frame number recorded when the lock enters Unlocking; OnUpdate compares it with the
        /// current frame to finish the release.
        /// </summary>
        private int _unlockingFrame;

        /// <summary>
        /// Defaults to 0, so the first assignment of 1 in Start counts as a change and raises both
        /// speed events.
        /// </summary>
        private float _gameSpeed;

        private float _animationSpeed;

        /// <summary>
        /// Set by FinishMission; from then on ChangeGameSpeed ignores every request, so the speed
        /// stays at 0.
        /// </summary>
        private bool _missionIsFinished;

        private bool _debugImmuneEnabled;

        private BuffModel _debugImmuneBuffModel;

        private float _timeToQuitSec = 25f;

        public float GameSpeed
        {
            get
            {
                return _gameSpeed;
            }
            private set
            {
                // Using > and < instead of equality means only a real change updates the value and
                // raises OnGameSpeedChanged; assigning the current speed again does nothing, and a
                // NaN value never passes either test.
                if (_gameSpeed > value || _gameSpeed < value)
                {
                    _gameSpeed = value;
                    // Each speed change also resets animation speed to the same value, overwriting
                    // any separate animation speed set before.
                    AnimationSpeed = _gameSpeed;
                    this.OnGameSpeedChanged?.Invoke();
                }
            }
        }

        /// <summary>
        /// Scaled mission time: OnUpdate adds deltaTime times GameSpeed, so it stops at speed 0 and
        /// advances 0.032 s for a 0.016 s frame at speed 2.
        /// </summary>
        public float TimeSinceStart { get; private set; }

        public float AnimationSpeed
        {
            get
            {
                return _animationSpeed;
            }
            private set
            {
                if (_animationSpeed > value || _animationSpeed < value)
                {
                    _animationSpeed = value;
                    // Each real change notifies the UI messenger, which must exist whenever
                    // animation speed changes.
                    UiMessenger.Instance.AnimationSpeedChangedEventHandler.Invoke(AnimationSpeedChangedEventArgs.Empty);
                }
            }
        }

        private SelectState _selectLock;

        /// <summary>
        /// During the Unlocking frame, both this and IsSelectUnlocked are false.
        /// </summary>
        public bool IsSelectLocked => _selectLock == SelectState.Locked;

        public bool IsSelectUnlocked => _selectLock == SelectState.Unlocked;

        public bool MovableCampSelected { get; private set; }

        [Header("Caches")]
        public UiSpriteCache UiSpriteCache;

        public HealthViewController HealthViewController { get; private set; }

        public TowerSpriteAnimationCache TowerSpriteAnimationCache { get; private set; }

        public SpriteAnimationCache SpriteAnimationCache { get; private set; }

        /// <summary>
        /// Mission card id of the card picked in hand, or null when none is selected; the play and
        /// trade methods throw when it is null.
        /// </summary>
        public Guid? CurrentlySelectedHandCardGuid { get; private set; }

        public SpriteAnimationPresetCache SpriteAnimationPresetCache { get; private set; }

        public event MissionFinishedStageStarted OnMissionFinished;

        public static void End()
        {
            Instance = null;
        }

        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        public void Start()
        {
            // The selection and aim observers are reset through static calls before anything else,
            // so no selection state from an earlier scene carries over.
            GlobalSelectObserver.Reset();
            AimObserver.Reset();
            Mission mission = MissionEnvironment.MissionDataManager.Mission;
            SpriteAnimationPresetCache = new SpriteAnimationPresetCache(mission);
            UiSpriteCache.PrepareCache();
            AtlasController = new AtlasController();
            HealthViewController = new HealthViewController();
            // MonsterController's constructor reads Instance.MonsterContainer, which Awake has
            // made available by this point.
            _monsterController = new MonsterController();
            _fenceController = new FenceController(GameObjectFactory);
            TowerSpriteAnimationCache = new TowerSpriteAnimationCache();
            SpriteAnimationCache = new SpriteAnimationCache();
            CirclePlatformController = new CirclePlatformController();
            HighlightController.Instance = new HighlightController();
            UiMessenger.Instance.ResetCache();
            // Game speed moves from 0 to 1 here, raising OnGameSpeedChanged and the UI
            // animation-speed event; the AnimationSpeed assignment that follows is then no change.
            GameSpeed = 1f;
            AnimationSpeed = 1f;
            TimeSinceStart = 0f;
            TimeController.Reset();
            HandController.Init();
            GoldController.Init();
            NomadSparksController.Init();
            TileController.Init();
            // A mission needs at least one objective target; a null or empty list aborts setup
            // with an exception before vaults, messages or the tutorial are started.
            if (MissionEnvironment.TargetObserver.MissionObjectives == null || ((ICollection<IAttackTarget>)MissionEnvironment.TargetObserver.MissionObjectives).Count == 0)
            {
                throw new ApplicationException("Main building is missing!");
            }
            BuildingController.AddVaults();
            SceneStateController.Instance.Tutorial.StartMissionTutorial(false);
            MissionEnvironment.MissionMessenger.ResetCache();
            MissionEnvironment.MissionMessenger.SendInitialMessages();
            MissionEnvironment.MissionMessenger.MissionInitialised();
            CampaignEnvironment.CampaignMessenger.MissionStarted();
            DecorationController.Instance.Init();
            VaultScreenIndicatorContainer.CreateIndicators();
            MainSceneIsReady = true;
            // Win, lose and village events are registered only after the scene is marked ready;
            // such events sent earlier are not consumed here.
            MissionEnvironment.MissionMessenger.Register<WinEventArgs>(MissionEvent.Win, this);
            MissionEnvironment.MissionMessenger.Register<LoseEventArgs>(MissionEvent.Lose, this);
            MissionEnvironment.MissionMessenger.Register<VillageOpenedEventArgs>(MissionEvent.VillageOpened, this);
            // The demo reset controller exists only when the setting is on; OnUpdate calls it with
            // a null-conditional, so it is skipped otherwise.
            if (GameDataManager.Instance.Settings.DemoResetEnabled)
            {
                _demoResetController = new DemoResetController();
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Unlocking lasts until the first update of a later frame: a lock released during
            // frame 100 stays Unlocking for the rest of that frame and becomes Unlocked in frame
            // 101's update.
            if (_selectLock == SelectState.Unlocking && _unlockingFrame != Time.frameCount)
            {
                SetLockState(SelectState.Unlocked);
            }
            TimeSinceStart += Time.deltaTime * GameSpeed;
            _demoResetController?.Update();
        }

        public void LockSelect()
        {
            SetLockState(SelectState.Locked);
        }

        public void UnlockSelect()
        {
            // Only a held lock starts unlocking; calling this while Unlocking or Unlocked does
            // nothing.
            if (_selectLock == SelectState.Locked)
            {
                SetLockState(SelectState.Unlocking);
            }
        }

        private void SetLockState(SelectState newState)
        {
            // Re-entering the current state is ignored, so the recorded unlocking frame is set
            // only when the state actually changes to Unlocking.
            if (newState != _selectLock)
            {
                if (newState == SelectState.Unlocking)
                {
                    _unlockingFrame = Time.frameCount;
                }
                _selectLock = newState;
            }
        }

        public void ChangeGameSpeed(float speed)
        {
            // Once the mission has finished, both the speed and the pause window are left
            // unchanged.
            if (!_missionIsFinished)
            {
                GameSpeed = speed;
                // A speed at or below any of the stop, pause or UI-pause thresholds shows the
                // pause window, and a speed above all three hides it; the window is updated even
                // when the speed did not change.
                if (GameSpeed <= GameDataManager.Instance.Settings.GameSpeedStop || GameSpeed <= GameDataManager.Instance.Settings.GameSpeedPause || GameSpeed <= GameDataManager.Instance.Settings.GameSpeedUiPause)
                {
                    PauseWindow.Instance.Show();
                }
                else
                {
                    PauseWindow.Instance.Hide();
                }
            }
        }

        public void DiscardCurrentSelectedCard()
        {
            // Does nothing without a selected card and leaves the selection itself in place.
            if (CurrentlySelectedHandCardGuid.HasValue)
            {
                MissionEnvironment.PlayerDeckService.DiscardCard(MissionEnvironment.MissionDataManager.MissionCards[CurrentlySelectedHandCardGuid.Value]);
            }
        }

        public void OnHandCardSelected(Guid missionCardId)
        {
            CurrentlySelectedHandCardGuid = missionCardId;
            // Subscribing keeps highlight and error text in step with the card's playability; the
            // handler is then called once to apply the current state immediately.
            MissionEnvironment.MissionDataManager.MissionCards[missionCardId].OnCanPlayChanged += SelectedMissionCardOnCanPlayChanged;
            SelectedMissionCardOnCanPlayChanged();
        }

        public void OnHandCardDeselected()
        {
            if (CurrentlySelectedHandCardGuid.HasValue)
            {
                // Unsubscribes before clearing the id, because the id is needed to look up the
                // card.
                MissionEnvironment.MissionDataManager.MissionCards[CurrentlySelectedHandCardGuid.Value].OnCanPlayChanged -= SelectedMissionCardOnCanPlayChanged;
                ClearSelectedCard();
            }
        }

        private void SelectedMissionCardOnCanPlayChanged()
        {
            HighlightController.Instance.ClearHighlightOnCardDeselected();
            // Highlight is always cleared first and redrawn only while the selected card is still
            // in hand, so a card that has left the hand stays unhighlighted with its error text
            // unchanged.
            if (CurrentlySelectedHandCardGuid.HasValue && MissionEnvironment.MissionDataManager.HandCards.Contains(CurrentlySelectedHandCardGuid.Value))
            {
                MissionCard missionCard = MissionEnvironment.MissionDataManager.MissionCards[CurrentlySelectedHandCardGuid.Value];
                HighlightController.Instance.HighlightOnCardSelected(missionCard);
                if (!missionCard.CanPlay)
                {
                    HandController.ShowCardPlayError(missionCard.CanPlayErrorMessage);
                }
                else
                {
                    HandController.HideCardPlayError();
                }
            }
        }

        private void PlayCardAudio()
        {
            // Reads the selected id without checking it, so it must be called while a card is
            // selected.
            ICardData cardData = MissionEnvironment.MissionDataManager.MissionCards[CurrentlySelectedHandCardGuid.Value].CardData;
            // Curse cards play no placement sound whatever their type.
            if (cardData.IsCurse)
            {
                return;
            }
            CardType cardType = cardData.CardType;
            // Only tile cards have a placement sound; building and spell cards are silent, and any
            // other type logs an error.
            switch (cardType)
            {
                case CardType.Tile:
                {
                    PlayTileAudio(GameDataManager.Instance.Tiles.GetItem(cardData.Code));
                    break;
                }

                default:
                    Debug.LogError("Incorrect card type");
                    break;
                case CardType.Building:
                    break;
                case CardType.Spell:
                    break;
            }
        }

        private void PlayTileAudio(TileModel model)
        {
            // The classification is computed twice, but it returns a single type, so at most one
            // of the two sounds plays.
            if (BuildingsTypeSorting(model) == BuildingType.Castle)
            {
                AudioController.PlayCastlePlace();
            }
            if (BuildingsTypeSorting(model) == BuildingType.Road)
            {
                AudioController.PlayRoadPlace();
            }
        }

        private BuildingType BuildingsTypeSorting(TileModel tile)
        {
            // Castle is checked first, so a tile holding both a castle and a road counts as
            // Castle; a tile with neither gives None and no sound.
            if (tile.Buildings.Any((TileBuildingModel x) => x.GetBuildingModel(GameDataManager.Instance).Type == BuildingType.Castle))
            {
                return BuildingType.Castle;
            }
            if (tile.Buildings.Any((TileBuildingModel x) => x.GetBuildingModel(GameDataManager.Instance).Type == BuildingType.Road))
            {
                return BuildingType.Road;
            }
            return BuildingType.None;
        }

        public void OnCardLocationConfirmed(TilePrefab tile, HashSet<Guid> preselectedCardCodes)
        {
            // The sound is played from the selected card, so a selection must already exist when
            // this is called.
            PlayCardAudio();
            if (!CurrentlySelectedHandCardGuid.HasValue)
            {
                throw new NotSupportedException("OnCardLocationConfirmed _currentlySelectedHandCardGuid is null!");
            }
            MissionCard missionCard = MissionEnvironment.MissionDataManager.MissionCards[CurrentlySelectedHandCardGuid.Value];
            TransactionContext context = new TransactionContext(missionCard);
            // The tile transaction carries the draft rotation and location of the previewed tile
            // prefab together with a context built from the same card.
            MissionEnvironment.TransactionService.Process(new PlayTileCardTransaction(missionCard, tile.DraftRotation, tile.Location, preselectedCardCodes), context);
            // The effect position is read from tile.Tile.Location after the transaction has been
            // processed.
            SpawnTileSetEffect(tile.Tile.Location);
            GlobalSelectObserver.ClearSelection();
            ClearSelectedCard();
        }

        public void PlayCard(Point? location, IEntity spellTarget = null, HashSet<Guid> preselectedCards = null)
        {
            if (!CurrentlySelectedHandCardGuid.HasValue)
            {
                throw new NotSupportedException("PlayCard _currentlySelectedHandCardGuid is null!");
            }
            MissionCard missionCard = MissionEnvironment.MissionDataManager.MissionCards[CurrentlySelectedHandCardGuid.Value];
            // A null location, spell target or preselected set is passed as given to
            // PlayCardTransaction; no explicit context is supplied here.
            MissionEnvironment.TransactionService.Process(new PlayCardTransaction(missionCard, location, spellTarget, preselectedCards));
            OnCardPlayed();
        }

        public void OnCardPlayed()
        {
            // Clears the world selection, the card highlight and the selected id in one place.
            GlobalSelectObserver.ClearSelection();
            ClearSelectedCard();
        }

        public void TradeCard(IEntityCanTradeCard tradingEntity)
        {
            if (!CurrentlySelectedHandCardGuid.HasValue)
            {
                throw new NotSupportedException("PlayCard _currentlySelectedHandCardGuid is null!");
            }
            MissionCard missionCard = MissionEnvironment.MissionDataManager.MissionCards[CurrentlySelectedHandCardGuid.Value];
            MissionEnvironment.PlayerDeckService.TradeCard(missionCard, tradingEntity);
            // The stashed-cards icon is created only when the trade leaves exactly one stashed
            // card in an entity that is also a building; at a count of 2 or more no new icon is
            // made.
            if (tradingEntity is IEntityCanStashCards { StashedCards: { Count: 1 } } stashed && tradingEntity is IBuilding building)
            {
                UiController.InitStashedCardsIcon(building.Id, stashed, building.Location);
            }
            GlobalSelectObserver.ClearSelection();
            ClearSelectedCard();
        }

        public void Consume(WinEventArgs eventArgs)
        {
            // With a boss, the win window opens at the end of the camera coroutine; without one,
            // it opens at once with zero delay. WinInner runs immediately in both cases, so the
            // coroutine starts with the game speed already at 0.
            if (MissionEnvironment.BossService.HasBoss)
            {
                BossDefeated();
            }
            else
            {
                WindowController.ShowWinWindow(0f);
            }
            WinInner();
        }

        public void OnMissionVaultOpened(Vault vault)
        {
            WindowController.VaultWindow.Show(GameDataManager.Instance.Settings.OpenVaultAnimationSec, vault.BuildingModel);
        }

        public void Consume(VillageOpenedEventArgs eventArgs)
        {
            WindowController.VillageCapturedWindow.Show(GameDataManager.Instance.Settings.CaptureVillageAnimationSec, eventArgs.Village);
        }

        public void AutoWin()
        {
            // Forces the win through the mission service, then finishes locally before showing the
            // window.
            MissionEnvironment.MissionService.Win();
            WinInner();
            WindowController.ShowWinWindow(0f);
        }

        public void RestartMission()
        {
            SceneStateController.Instance.ChangeScene(Enums.SceneState.Main, true);
        }

        private void BossDefeated()
        {
            StartCoroutine(WinMissionOnBossDefeated());
        }

        private void SpawnTileSetEffect(Point location)
        {
            // The placement effect plays only once the wave-spawn time exceeds 2 seconds;
            // otherwise the tile is placed without it.
            if (MissionEnvironment.WaveService.WaveSpawnTimeFromStartSec > 2f)
            {
                EffectContainer.TileSetEffect.gameObject.transform.position = Map2DHelper.ConvertToMapPoint(location);
                EffectContainer.TileSetEffect.Play();
            }
        }

        private void FinishMission()
        {
            // The flag is set first so that ChangeGameSpeed rejects later calls. Speed then drops
            // to 0, with animation speed following, the mission environment is ended, the cursor
            // is reset, a full blocker is added under this object's instance id, and the selection
            // is cleared.
            _missionIsFinished = true;
            GameSpeed = 0f;
            MissionEnvironment.End();
            CursorController.Instance.TryChangeState(CursorState.Default);
            GlobalBlockerObserver.Instance?.AddFullBlocker(GetInstanceID());
            GlobalSelectObserver.ClearSelection();
        }

        private void WinInner()
        {
            FinishMission();
            // OnMissionFinished fires after the mission has ended, on every win path and, in the
            // lose handler, after the lose window is requested.
            this.OnMissionFinished?.Invoke();
        }

        private void ClearSelectedCard()
        {
            HighlightController.Instance.ClearHighlightOnCardDeselected();
            CurrentlySelectedHandCardGuid = null;
        }

        public void Consume(LoseEventArgs eventArgs)
        {
            FinishMission();
            WindowController.ShowLoseWindow(eventArgs.MissionBossModel);
            this.OnMissionFinished?.Invoke();
        }

        public void ChangeDebugImmune()
        {
            // Turning off only clears the flag; the immune perk added when turning on stays on the
            // mission, and turning on again adds it again.
            if (_debugImmuneEnabled)
            {
                _debugImmuneEnabled = false;
                return;
            }
            _debugImmuneEnabled = true;
            Perk perk = MissionEnvironment.PerkService.GetPerk("perk_damage_immune");
            MissionEnvironment.PerkService.AddMissionPerk(perk);
            Debug.LogError("Debug: Immune Enabled");
        }

        private IEnumerator WinMissionOnBossDefeated()
        {
            // Game speed is already 0 here, so animation speed is set to 1 separately; a later
            // game-speed change overwrites it.
            AnimationSpeed = 1f;
            var vector2 = Map2DHelper.ConvertToMap(BravatorController.BossPrefab.transform.position);
            Camera playerCamera = Camera.main;
            // The camera centres on the boss prefab with zero move time, zooms to the minimum
            // orthographic size over the configured time, then waits the configured delay.
            yield return playerCamera.MoveByTime(vector2, 0f);
            yield return playerCamera.Zoom(GameDataManager.Instance.Settings.MinOrthographicSize, GameDataManager.Instance.UiSettings.CameraZoomAnimationTime);
            yield return new WaitForSeconds(GameDataManager.Instance.Settings.BossBugProtectionDelayTime);
            // An inactive win window after the delay is logged as an error before TryShowWin tries
            // to show it.
            if (!WindowController.WinLoseWindow.gameObject.activeSelf)
            {
                Debug.LogError("Freeze protect activate!");
            }
            WindowController.WinLoseWindow.TryShowWin();
        }

        public void OnMovableCampSelected(IMovableCamp camp)
        {
            // Shows where the camp can move and its influence zone, then switches the cursor;
            // OnMovableCampDeselected undoes each of these.
            TileController.HighlightSuitableLocations(camp.GetMoveLocations());
            TileController.ShowInfluenceZone(camp.Location);
            CursorController.Instance.TryChangeState(CursorState.Camp);
            MovableCampSelected = true;
        }

        public void OnMovableCampDeselected()
        {
            TileController.ClearSuitableLocations();
            TileController.ClearZoneAreaEffect();
            CursorController.Instance.TryChangeState(CursorState.Default);
            MovableCampSelected = false;
        }

        private void DisposeInner()
        {
            // Only the plain controllers created in Start are disposed; the null-conditionals
            // cover a destroy that happens before Start has run.
            _monsterController?.Dispose();
            _fenceController?.Dispose();
            CirclePlatformController?.Dispose();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            DisposeInner();
        }

        /// <summary>
        /// Unlocking is a buffer state between Locked and Unlocked that lasts until a later frame's
        /// update.
        /// </summary>
        private enum SelectState
        {
            Unlocked = 0,
            Unlocking = 1,
            Locked = 2
        }
    }
}
