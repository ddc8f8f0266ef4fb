/*
 * Spawns and retires mission map overlays (cooldown counters, stashed-card icons, currency storage
 * panels, deactivated building and tower markers, and spell-cast effects) in response to mission
 * messenger events and direct calls. Awake builds one container per overlay kind and subscribes
 * the handlers. OnDisable removes subscriptions only while the mission environment reports active.
 * Overlays other than spell effects are keyed by an entity Guid, so a later event for the same id
 * reaches the same icon. Icons that finish on their own raise OnUsed, and the matching handler
 * returns them to their container and drops the subscription.
 */
using SceneMain.Containers;
using SceneMain.Prefabs.Ui;
using System;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using SceneMain.Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class UiController : Global.EntityPrefab, IConsumer<BuildingCooldownCounterCreatedEventArgs, MissionEvent>,
    IConsumer<BuildingCooldownCounterRemovedEventArgs, MissionEvent>,
    IConsumer<AddTowerDeactivatedIconEventArgs, MissionEvent>,
    IConsumer<RemoveTowerDeactivatedIconEventArgs, MissionEvent>, 
    IConsumer<RestoreByTimeCooldownCounterCreatedEventArgs, MissionEvent>,
    IConsumer<RestoreByTimeCooldownCounterRemovedEventArgs, MissionEvent>
{
    /// <summary>
    /// Vertical offsets added to the y of the converted map point, so each icon kind sits at its
    /// own height above its entity.
    /// </summary>
    private const float CaravanUnloadIconOffsetY = -0.2f;
    private const float CollectingTreasureIconOffsetY = 0.4f;
    private const float BuildingCooldownIconOffsetY = 0.135f;
    private const float CurrencyStorageOffsetY = 0.4f;

    /// <summary>
    /// Deactivated markers shift right by this amount for both buildings and towers; only the Y
    /// offset differs between the two.
    /// </summary>
    private const float DeactivatedIconOffsetX = 0.2f;
    private const float BuildingDeactivatedIconOffsetY = 0.2f;
    private const float TowerDeactivatedIconOffsetY = 0.6f;

    public CanvasGroup CurseInkBackGround;

    public Image DiscardDeckArea;

    [Header("Decks")]
    public RectTransform CardDeck;
    public RectTransform DiscardDeck;
    public RectTransform PlayerBarBravatorDeck;
    
    [Header("Cooldown Counter Icons")]
    [SerializeField]
    private CooldownCounterIconPrefab _cooldownCounterIconPrefab;

    [Header("Other Icon Prefabs")]
    [SerializeField]
    private StashedCardsIconPrefab _stashedCardsIconPrefab;
    [SerializeField]
    private CurrencyStoragePrefab _currencyStoragePrefab;
    
    [SerializeField]
    private GameObject _buildingDeactivatedIconPrefab;

    [Header("Spell Cast Effect")]
    [SerializeField]
    private SpellCastEffectPrefab _spellCastEffectPrefab;
    [SerializeField]
    private Transform _spellCastEffectContainerTransform;

    /// <summary>
    /// Each container is given a factory lambda that instantiates the matching serialized prefab;
    /// keyed containers use the entity Guid as key.
    /// </summary>
    private EntityPrefabContainerWithId<CooldownCounterIconPrefab, Guid> _cooldownCounterIconContainer;
    private EntityPrefabContainerWithId<StashedCardsIconPrefab, Guid> _stashedCardsIconContainer;
    private EntityPrefabContainerWithId<CurrencyStoragePrefab, Guid> _currencyStorageContainer;
    private GameObjectContainerWithId<Guid> _buildingDeactivatedIconContainer;

    private ObjectContainer<SpellCastEffectPrefab> _spellCastEffectContainer;

    /// <summary>
    /// Subscriptions are removed only while Core.MissionEnvironment reports active; otherwise the
    /// handlers are left as they are.
    /// </summary>
    private void OnDisable()
    {
        if (Core.MissionEnvironment.IsActive)
        {
            Core.MissionEnvironment.MissionMessenger.OnCurrencyStorageAdded -= OnCurrencyStorageAdded;
            Core.MissionEnvironment.MissionMessenger.OnBuildingActivated -= OnBuildingActivated;
            Core.MissionEnvironment.MissionMessenger.OnBuildingDeactivated -= OnBuildingDeactivated;

            Core.MissionEnvironment.MissionMessenger.OnCardPlayed -= OnCardPlayed;
            Core.MissionEnvironment.MissionMessenger.Remove(MissionEvent.BuildingCooldownCounterCreated, this);
            Core.MissionEnvironment.MissionMessenger.Remove(MissionEvent.BuildingCooldownCounterRemoved, this);
            Core.MissionEnvironment.MissionMessenger.Remove(MissionEvent.AddTowerDeactivatedIcon, this);
            Core.MissionEnvironment.MissionMessenger.Remove(MissionEvent.RemoveTowerDeactivatedIcon, this);
        }
    }

    /// <summary>
    /// Containers are created before any handler is subscribed, so an event raised right after
    /// subscription already has a container to draw from.
    /// </summary>
    private void Awake()
    {
        _cooldownCounterIconContainer = new EntityPrefabContainerWithId<CooldownCounterIconPrefab, Guid>(() => Instantiate(_cooldownCounterIconPrefab));
        _stashedCardsIconContainer = new EntityPrefabContainerWithId<StashedCardsIconPrefab, Guid>(() => Instantiate(_stashedCardsIconPrefab));
        _currencyStorageContainer = new EntityPrefabContainerWithId<CurrencyStoragePrefab, Guid>(() => Instantiate(_currencyStoragePrefab));
        _buildingDeactivatedIconContainer = new GameObjectContainerWithId<Guid>(GameObjectActivationMode.MoveTransform);
        _spellCastEffectContainer = new ObjectContainer<SpellCastEffectPrefab>(() => Instantiate(_spellCastEffectPrefab), _spellCastEffectContainerTransform);

        Core.MissionEnvironment.MissionMessenger.OnCurrencyStorageAdded += OnCurrencyStorageAdded;
        Core.MissionEnvironment.MissionMessenger.OnBuildingActivated += OnBuildingActivated;
        Core.MissionEnvironment.MissionMessenger.OnBuildingDeactivated += OnBuildingDeactivated;

        Core.MissionEnvironment.MissionMessenger.OnCardPlayed += OnCardPlayed;
        Core.MissionEnvironment.MissionMessenger.Register<BuildingCooldownCounterCreatedEventArgs>(MissionEvent.BuildingCooldownCounterCreated, this);
        Core.MissionEnvironment.MissionMessenger.Register<BuildingCooldownCounterRemovedEventArgs>(MissionEvent.BuildingCooldownCounterRemoved, this);
        Core.MissionEnvironment.MissionMessenger.Register<AddTowerDeactivatedIconEventArgs>(MissionEvent.AddTowerDeactivatedIcon, this);
        Core.MissionEnvironment.MissionMessenger.Register<AddTowerDeactivatedIconEventArgs>(MissionEvent.RemoveTowerDeactivatedIcon, this);
        
        Core.MissionEnvironment.MissionMessenger.Register<RestoreByTimeCooldownCounterCreatedEventArgs>(MissionEvent.RestoreByTimeCooldownCounterCreated, this);
        Core.MissionEnvironment.MissionMessenger.Register<RestoreByTimeCooldownCounterRemovedEventArgs>(MissionEvent.RestoreByTimeCooldownCounterRemoved, this);
    }

    #region CaravanUnloadIcon

    /// <summary>
    /// Caravan unload uses the shared cooldown path with a fixed sprite path, and unloadTime
    /// becomes the counter's duration.
    /// </summary>
    public void CreateCaravanUnloadIcon(Guid caravanId, Vector2 location, float unloadTime)
    {
        CreateCooldownIcon(caravanId, location, CaravanUnloadIconOffsetY, "cooldown_counter_icons/caravan_unpack", unloadTime);
    }

    #endregion

    #region CollectingTreasureIcon

    public void CreateCollectingTreasureIcon(Guid entityId, Vector3 location, float unloadTime)
    {
        CreateCooldownIcon(entityId, location, CollectingTreasureIconOffsetY, "cooldown_counter_icons/wonders/treasure", unloadTime);
    }

    #endregion

    #region BravatorBuildingCooldownCounter

    /// <summary>
    /// The building location is converted to a map point before the shared offset is applied; a
    /// null or empty e.Icon gives a counter with no sprite.
    /// </summary>
    public void Consume(BuildingCooldownCounterCreatedEventArgs e)
    {
        CreateCooldownIcon(e.Id, e.Location.ConvertToMapPoint(), BuildingCooldownIconOffsetY, e.Icon, e.CooldownSeconds);
    }

    /// <summary>
    /// Removal uses the same Id as creation, and the result is discarded, so nothing here depends
    /// on whether an icon for that id was active.
    /// </summary>
    public void Consume(BuildingCooldownCounterRemovedEventArgs eventArgs)
    {
        _cooldownCounterIconContainer.TryDeactivateItem(eventArgs.Id, out var _);
    }

    #endregion

    #region BravatorRestoreByTimeCooldownCounter

    /// <summary>
    /// The icon is keyed by the restore provider's id, not the restorable entity's, so the removal
    /// event must carry the same provider to find it. The sprite path comes from the restorable
    /// entity and the duration from its TimeToRestore.
    /// </summary>
    public void Consume(RestoreByTimeCooldownCounterCreatedEventArgs eventArgs)
    {
        var icon = GetRestoreByTimeCounterIcon(eventArgs.RestorableEntity);
        var location = eventArgs.RestoreProvider.Location.ConvertToMapPoint();
        CreateCooldownIcon(eventArgs.RestoreProvider.Id, location, BuildingCooldownIconOffsetY, icon, eventArgs.RestorableEntity.TimeToRestore);
    }

    public void Consume(RestoreByTimeCooldownCounterRemovedEventArgs eventArgs)
    {
        _cooldownCounterIconContainer.TryDeactivateItem(eventArgs.RestoreProvider.Id, out var _);
    }

    #endregion

    #region BravatorStashedCards

    /// <summary>
    /// OnUsed is attached after Init; OnStashedCardsIconUsed pairs with this by returning the icon
    /// and detaching the handler.
    /// </summary>
    public void InitStashedCardsIcon(Guid id, IEntityCanStashCards entityCanStashCards, Point location)
    {
        var icon = _stashedCardsIconContainer.ActivateItem(id);
        icon.Init(id, entityCanStashCards, location);

        icon.OnUsed += OnStashedCardsIconUsed;
    }

    /// <summary>
    /// sender is cast back to the concrete prefab, and the icon's own Id serves as the container
    /// key.
    /// </summary>
    private void OnStashedCardsIconUsed(object sender, EventArgs e)
    {
        var icon = (StashedCardsIconPrefab)sender;
        _stashedCardsIconContainer.TryDeactivateItem(icon.Id, out var _);

        icon.OnUsed -= OnStashedCardsIconUsed;
    }

    #endregion

    #region BravatorCurrencyStorage
    
    /// <summary>
    /// Panels are keyed by BuildingId and placed CurrencyStorageOffsetY above the building's map
    /// point, so a building at map (3, 5) gets its panel at (3, 5.4).
    /// </summary>
    private void OnCurrencyStorageAdded(object sender, CurrencyStorageAddedEventArgs e)
    {
        var icon = _currencyStorageContainer.ActivateItem(e.BuildingId);
        var location = e.Location.ConvertToMapPoint();
        icon.Init(e.CurrencyStorage, new Vector2(location.x, location.y + CurrencyStorageOffsetY));
    }

    #endregion

    #region AbstractBravatorCooldown

    /// <summary>
    /// If an icon for this id is already active, it is re-initialised in place rather than
    /// duplicated. OnUsed is attached only on a fresh activation, so a repeated create for the same
    /// id does not add a second handler; it only re-inits the existing icon with the new sprite,
    /// position and duration.
    /// </summary>
    private void CreateCooldownIcon(Guid id, Vector2 location, float spawnOffsetY, string iconPath, float cooldownSeconds)
    {
        CooldownCounterIconPrefab icon;

        if (_cooldownCounterIconContainer.TryGetActiveItem(id, out var gameObject))
        {
            icon = gameObject;
        }
        else
        {
            icon = _cooldownCounterIconContainer.ActivateItem(id);
            icon.OnUsed += OnCooldownIconUsed;
        }

        // A null or empty path skips sprite loading and passes a null sprite to Init.
        var iconSprite = string.IsNullOrEmpty(iconPath)
            ? null
            : AssetBundleLoader.GetSprite(iconPath, false);

        icon.Init(id, new Vector2(location.x, location.y + spawnOffsetY), iconSprite, cooldownSeconds);
    }

    /// <summary>
    /// The handler is detached after deactivation, so the fresh-activation subscription in
    /// CreateCooldownIcon stays single when the container hands the icon out again.
    /// </summary>
    private void OnCooldownIconUsed(object sender, EventArgs e)
    {
        var icon = (CooldownCounterIconPrefab)sender;
        _cooldownCounterIconContainer.TryDeactivateItem(icon.Id, out var _);

        icon.OnUsed -= OnCooldownIconUsed;
    }

    #endregion

    #region BravatorKeepRunning

    /// <summary>
    /// Building and tower markers share one container keyed by entity id; deactivation adds a
    /// marker and activation removes it.
    /// </summary>
    private void OnBuildingActivated(object sender, BuildingActivatedEventArgs e)
    {
        TryRemoveDeactivatedIcon(e.Building.Id);
    }

    private void OnBuildingDeactivated(object sender, BuildingActivatedEventArgs e)
    {
        TryAddDeactivatedIcon(e.Building.Id, e.Building.Position, BuildingDeactivatedIconOffsetY);
    }

    #endregion

    #region AddTowerDeactivatedIcon

    public void Consume(AddTowerDeactivatedIconEventArgs eventArgs)
    {
        TryAddDeactivatedIcon(eventArgs.Tower.Id, eventArgs.Tower.Position, TowerDeactivatedIconOffsetY);
    }

    public void Consume(RemoveTowerDeactivatedIconEventArgs eventArgs)
    {
        TryRemoveDeactivatedIcon(eventArgs.Tower.Id);
    }

    #endregion

    #region DeactivatedIcon

    /// <summary>
    /// The marker goes at the map point plus (DeactivatedIconOffsetX, offsetY) with z = 0, so a
    /// tower at map (2, 1) gets its marker at (2.2, 1.6).
    /// </summary>
    private void TryAddDeactivatedIcon(Guid id, Vector2 spawnPosition, float offsetY = 0f)
    {
        var location = spawnPosition.ConvertToMapPoint();
        var spawnPoint = new Vector3(location.x + DeactivatedIconOffsetX, location.y + offsetY, 0f);

        _buildingDeactivatedIconContainer.TryActivateItem(id, () => Instantiate(_buildingDeactivatedIconPrefab), spawnPoint);
    }

    private void TryRemoveDeactivatedIcon(Guid id)
    {
        _buildingDeactivatedIconContainer.TryDeactivateItem(id);
    }

    #endregion

    #region SpellCastEffect

    /// <summary>
    /// Only cards whose CardType is Spell trigger the effect; other card types show no overlay.
    /// </summary>
    private void OnCardPlayed(object sender, CardPlayedEventArgs e)
    {
        if (e.MissionCard.CardData.CardType == CardType.Spell)
        {
            ActivateSpellEffect();
        }
    }

    /// <summary>
    /// Effects are not keyed by id; each cast calls ActivateItem once and attaches its own OnUsed
    /// handler.
    /// </summary>
    private void ActivateSpellEffect()
    {
        var spellCastEffect = _spellCastEffectContainer.ActivateItem();
        spellCastEffect.Init();
        spellCastEffect.OnUsed += OnSpellEffectUsed;
    }

    private void OnSpellEffectUsed(object sender, EventArgs e)
    {
        var spellCastEffect = (SpellCastEffectPrefab)sender;
        _spellCastEffectContainer.DeactivateItem(spellCastEffect);

        spellCastEffect.OnUsed -= OnSpellEffectUsed;
    }

    #endregion

    #region Utils

    /// <summary>
    /// Only IUnit restorables are handled; any other IRestorable makes the created-event handler
    /// throw NotSupportedException before an icon is made.
    /// </summary>
    private static string GetRestoreByTimeCounterIcon(IRestorable restorableEntity)
    {
        switch (restorableEntity)
        {
            case IUnit unit:
                return unit.Data.Icon;

            default:
                throw new NotSupportedException();
        }
    }

    #endregion
}
