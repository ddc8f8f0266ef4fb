/*
 * Binds a 2D unit sprite object to its domain unit. Init caches the unit and subscribes to its
 * health, shield, invisibility, aggression and element events. It also spawns the shield and daze
 * visuals and registers the object with the tooltip window and the mouse-location UI channel.
 * After that, the domain side pushes changes in through public hooks such as OnBuffAdded, MoveTo,
 * RotateUnit, Die and OnDeathAnimationEnds, which update the sprite, shadow, element effect and
 * signs. Disposal is requested by posting a PrefabDisposedEventArgs on the UI messenger; OnDestroy
 * detaches handlers and calls the mediator given to SetEventsMediator, so that must be set first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Utils;
using Enums;
using GameData;
using Global;
using JetBrains.Annotations;
using Bravator.Core;
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Common.Vectors;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Buffs;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Interfaces.Mediators;
using Bravator.Core.Domain.Interfaces.Spells;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Negotiations.ContractConditions.Delayed;
using Bravator.Core.Domain.Squads;
using Bravator.Core.Domain.Units;
using Bravator.Core.Foundation.Exceptions;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.GameData.Models;
using Bravator.Core.GameData.UiSettings;
using Bravator.Helpers;
using Bravator.VisualEffects;
using SceneMain.Helpers;
using SceneMain.Messengers;
using SceneMain.Modules;
using SceneMain.Prefabs.Interfaces;
using SceneMain.Prefabs.Interfaces.DropObjects;
using SceneMain.TooltipInfos;
using UnityEngine;
using Utils;
using Utils.Extensions;
using SpellRepository = SceneMain.SpellRepositories.SpellRepository;

namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public abstract class BaseUnitPrefab2D : EntityPrefab, IBaseUnitPrefab2D, IRayCastProvider, IGlobalSelectable, IRayCastHoverable, ITooltipVictim, IPrefabWithContract, ICastTargetSpellDropObject, IConsumer<MouseLocationChangedEventArgs, UiEvent>
    {
        /// <summary>
        /// Buff effect instances keyed by their prefab path, so a path already shown is never
        /// spawned a second time and HideEffect can find the instance to destroy.
        /// </summary>
        private readonly Dictionary<string, GameObject> _currentBuffEffects = new Dictionary<string, GameObject>();

        /// <summary>
        /// Set only when the unit supports aggression mode; UpdateAggressionSign reads it, and only
        /// that path calls it.
        /// </summary>
        [CanBeNull] private IEntityWithTarget _entityWithTarget;
        [CanBeNull] private IUnit _entity;
        private IUnitEventsMediator _eventsMediator;
        private BaseUnit _unit;
        /// <summary>
        /// Facing used for sprite flipping; it holds the enum default until RotateUnit first
        /// changes it, and Init flips the image from that starting value.
        /// </summary>
        private Direction _unit2dDirection;

        [Tooltip("Parent for spawned signs on this object")]
        [SerializeField] private Transform _signs;

        [SerializeField] private SpriteRenderer _shadowImage;

        [SerializeField] private ElementVfxComponent _elementVfx;

        public SpriteRenderer Image;

        protected bool _animationMode;
        public HealthView DamageViewObject;
        public UnitHighlightComponent HighlightComponent;
        protected ElementModel UnitElementModel;
        /// <summary>
        /// Makes tooltip registration idempotent, so Start/StopUnitInteractionWithUi register and
        /// unregister at most once each even though Init, Restored, Die and OnDestroy call them.
        /// </summary>
        private bool _unitCanInteractWithUi;
        /// <summary>
        /// Shield visual spawned in Init only when the unit starts with a shield; RemoveShield
        /// hides it but keeps the instance.
        /// </summary>
        private GameObject _shield;
        public event EventHandler<EventArgs> OnMouseEnterEvent;
        public event EventHandler<EventArgs> OnMouseExitEvent;

        public IUnit Unit => _unit;

        public Transform Signs => _signs;

        public TooltipInfo[] Tooltips => TooltipInfoFactory.GetObjectTooltip(_unit).Tooltips;

        public IGlobalSelectable SelectObject => this;

        public IRaycastClickable ClickObject => null;

        public IRayCastHoverable HoverObject => this;

        public ISquad Squad => _unit.Squad;

        public virtual int SelectPriority => 1;

        /// <summary>
        /// Selection and hover are switched off while the movable camp is selected.
        /// </summary>
        public bool IsActive => !MainController.Instance.MovableCampSelected;

        public Vector3 ToolTipVictimPositionOnScreen { get; }

        public Point Location => _unit.Location;

        public Direction Unit2dDirection => _unit2dDirection;

        public bool TextUpdateNeeded => true;

        public Vector3 ToolTipPositionOnScreen { get; }

        public virtual void Init(IUnit entity)
        {
            _entity = entity;
            // The unit must be a BaseUnit; any other IUnit makes this cast throw.
            _unit = (BaseUnit)entity;

            switch (_entity)
            {
                case IEntityWithTarget entityWithTarget:
                    _entityWithTarget = entityWithTarget;
                    _entityWithTarget.OnAggressionModeChanged += OnAggressionModeChanged;
                    UpdateAggressionSign(true);
                    break;
            }

            entity.OnCurrentHealthChanged += UnitOnCurrentHealthChanged;
            entity.OnShieldRemoved += UnitOnShieldRemoved;

            switch (entity)
            {
                case IInvisibleEntity invisibleEntity:
                    // Applies the current invisibility once before subscribing, so the starting
                    // alpha is already right.
                    UpdateImageTransparency();
                    invisibleEntity.OnInvisibleChanged += UpdateImageTransparency;
                    break;
            }

            if (entity.HasShield)
            {
                var shieldPrefab = PrefabBundleLoader.GetPrefab<GameObject>("unitEffects/unitEffect_shield");
                _shield = Instantiate(shieldPrefab, transform);
            }

            StartUnitInteractionWithUi();
            // The element model is looked up by code and cached so OnElementChanged can compare
            // codes and skip redundant effect rebuilds.
            UnitElementModel = GlobalScope.GameDataManager.Elements.GetItem(_unit.Element.Code);
            UpdateUnitEffects();
            _unit.OnElementChanged += OnElementChanged;

            DamageViewObject.Init(_entity);

            if (_shadowImage != null)
            {
                // The shadow sprite comes from the atlas that matches the shadow renderer's
                // sorting layer.
                _shadowImage.sprite = MainController.Instance.AtlasController
                    .GetAtlas(_shadowImage.sortingLayerName).GetSprite("UnitShadow");
            }

            switch (entity)
            {
                // A daze already active at initialisation is drawn here; TryDrawEffect's key check
                // stops a later call with the same path from duplicating it.
                case IDazedEntity dazedEntity when dazedEntity.DazeIsActive:
                    TryDrawEffect("buffEffects/daze_effect");
                    break;
            }

            // Each mouse move calls Consume, which refits the highlight collider to the unit's
            // location.
            UiMessenger.Instance.Register(UiEvent.MouseLocationChanged,
                this as IConsumer<MouseLocationChangedEventArgs, UiEvent>);
            Image.flipX = AnimationHelper.IsFlip(_unit2dDirection);
            HighlightComponent.Init(entity);

            if (_elementVfx != null)
            {
                var vfxPosition = _elementVfx.transform.localPosition;
                // Only the height of the element effect changes; x and z keep the prefab's values.
                _elementVfx.transform.localPosition = new Vector3(vfxPosition.x,
                    _unit.GetAttributeValue<float>(AttributeEnum.ElementVfxY), vfxPosition.z);
            }
        }

        public void Consume(MouseLocationChangedEventArgs eventArgs)
        {
            // Unity's overloaded bool check catches both an empty and a destroyed reference; the
            // child search includes inactive objects, and its result is stored for later calls.
            if (!HighlightComponent)
            {
                Debug.LogWarning($"Find null unit highlight component! Fix {_unit.Data.Code} prefab");
                HighlightComponent = GetComponentInChildren<UnitHighlightComponent>(true);
            }

            HighlightComponent.UpdateCollider2D(_unit.Location);
        }

        /// <summary>
        /// The contract sign is keyed by Id and parented under Signs; the removal calls use the
        /// same Id.
        /// </summary>
        public void AddContractFlag() =>
            MainController.Instance.SignController.AddContractSignToObject(Id, Signs, _unit.GetContract());

        public void RemoveContractFlag() => MainController.Instance.SignController.RemoveContractSignFromObject(Id);

        public virtual void Destroyed()
        {
            ElementVfxSetActive(false);
            // MainController.Instance may be null here, in which case the sign removal is skipped.
            MainController.Instance?.SignController.RemoveContractSignFromObject(Id);
        }

        public void ForceDestroyed()
        {
            // PlayerHeroUnitUlu units are never disposed through this path; every other unit posts
            // a disposal request.
            if (_unit.Data.UnitType == UnitType.PlayerHeroUnitUlu)
            {
                return;
            }

            InvokePrefabDispose();
        }

        public void Disposed()
        {
        }

        /// <summary>
        /// Undoes Die and Destroyed for a kept object by reactivating it, its element effect and
        /// its tooltip registration.
        /// </summary>
        public virtual void Restored()
        {
            gameObject.SetActive(true);
            ElementVfxSetActive(true);
            StartUnitInteractionWithUi();
        }

        public void Resurrected()
        {
            AddReusableSign(SignType.Resurrection);
        }

        public void TryDrawEffect(string effectName)
        {
            // Does nothing without an element effect transform to parent under, for an empty path,
            // or when that path is already shown, so buffs sharing a prefab path share one
            // instance.
            if (_elementVfx != null && !string.IsNullOrEmpty(effectName) &&
                !_currentBuffEffects.ContainsKey(effectName))
            {
                var effectPrefab = PrefabBundleLoader.GetPrefab<ParticleSystem>(effectName);
                var effect = Instantiate(effectPrefab, _elementVfx.transform);
                _currentBuffEffects.Add(effectName, effect.gameObject);
            }
        }

        public void HideEffect(string effectName)
        {
            // Destroys the instance for this path and forgets it; if two buffs share a path,
            // removing either one hides the effect for both.
            if (_elementVfx != null && !string.IsNullOrEmpty(effectName) &&
                _currentBuffEffects.TryGetValue(effectName, out var effectToHide))
            {
                Destroy(effectToHide);
                _currentBuffEffects.Remove(effectName);
            }
        }

        private void OnAggressionModeChanged(object sender, EventArgs e)
        {
            UpdateAggressionSign();
        }

        /// <summary>
        /// Adds the aggro sign when aggression is on and removes it otherwise; onInit skips the
        /// removal because no sign has been added yet.
        /// </summary>
        private void UpdateAggressionSign(bool onInit = false)
        {
            if (_entityWithTarget.InAggressionMode)
            {
                MainController.Instance.SignController.AddAggroSignToObject(Id, Signs.transform);
            }
            else if (!onInit)
            {
                MainController.Instance.SignController.RemoveAggroSignFromObject(Id);
            }
        }

        private void UnitOnShieldRemoved()
        {
            RemoveShield();
        }

        public void MoveTo(Vector2 newPosition)
        {
            // Moves that arrive once disposal has begun are ignored.
            if (IsDisposing)
            {
                return;
            }

            transform.position = newPosition;
        }

        public void OnBuffAdded(IBuff buff)
        {
            TryDrawEffect(buff.EffectPrefabName);
        }

        public void OnBuffRemoved(IBuff buff)
        {
            HideEffect(buff.EffectPrefabName);
        }

        public void UpdateDamageView()
        {
            DamageViewObject.UpdateDamageView();
        }

        /// <summary>
        /// Acts only when the unit is actually dead. Player-side units are just deactivated so
        /// Restored can show them again. Other units are disposed only while a mission environment
        /// is active and otherwise stay as they are.
        /// </summary>
        public virtual void OnDeathAnimationEnds()
        {
            if (_entity.AliveState != AliveState.Dead)
            {
                return;
            }

            if (_unit.IsOnPlayerSide)
            {
                gameObject.SetActive(false);
                return;
            }

            if (Core.MissionEnvironment.IsActive)
            {
                InvokePrefabDispose();
            }
        }

        public void ShadowSetActive(bool value)
        {
            _shadowImage.gameObject.SetActive(value);
        }

        /// <summary>
        /// Keeps the element effect on the same sorting layer as the unit sprite so the two draw
        /// together.
        /// </summary>
        protected void SetCustomSortingLayer(string layerName)
        {
            Image.sortingLayerName = layerName;
            if (_elementVfx != null)
            {
                _elementVfx.Renderer.sortingLayerName = layerName;
            }
        }

        protected void HideShadowWithDelay()
        {
            if (_shadowImage != null)
            {
                // The fade runs in HideShadow with an animation time of 0.5.
                StartCoroutine(HideShadow(.5f));
            }
        }

        protected void RemoveShield()
        {
            _shield?.SetActive(false);
        }

        public void OnGlobalSelect()
        {
            // Opens the unit's info window and highlights its squad, passing this unit as the
            // focused member.
            MainController.Instance.WindowController.TryShowInfoWindow(_unit);
            HighlightController.Instance.HighlightSquad(_unit.Squad, _unit);
        }

        public void OnGlobalDeselect()
        {
            MainController.Instance.WindowController.HideInfoWindow();
            HighlightController.Instance.Clear();
        }

        public void RayCastHoverIn()
        {
            // Hover uses the hover outline channel and the selectable-item colour from UI
            // settings, then shows the health bars.
            HighlightController.Instance.TurnSelectedEffectOn(this, UiConstants.OutlineLayers.HoverOutlineChannelCode,
                true, GameDataManager.Instance.UiSettings.OutlineSelectableItemColor,
                UiConstants.OutlineLayers.SquadSelectCullingLayersMask);
            DamageViewObject.ShowBars();
            OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
        }

        public void RayCastHoverOut()
        {
            DamageViewObject.HideBars(true);

            OnMouseExitEvent?.Invoke(this, EventArgs.Empty);

            // If the current global selection is this unit's squad, hovering out re-applies a gray
            // outline on the reserved channel so the unit stays marked as part of the selection.
            if (GlobalSelectObserver.SelectedItem is IGlobalSelectableSquadItem selectedSquadItem &&
                _unit.Squad.Id == selectedSquadItem.Squad.Id)
            {
                TurnSelectedEffectOn(OutlineChannels.Reserved, Color.gray);
            }
        }

        public virtual void TurnAreaEffectOn(Color color)
        {
            HighlightComponent.TurnAreaEffectOn(color);
        }

        public virtual void TurnAreaEffectOff()
        {
            HighlightComponent.TurnAreaEffectOff();
        }

        public virtual void TurnSelectedEffectOn(OutlineChannels channelCode, Color? color,
            int[] additionalCullingMaskLayers = null)
        {
            HighlightComponent.TurnSelectedEffectOn(channelCode, color, additionalCullingMaskLayers);
        }

        public virtual void TurnSelectedEffectOff()
        {
            HighlightComponent.TurnSelectedEffectOff();
        }

        public void RotateUnitToTarget(ITarget target)
        {
            // The direction is computed from the unit's domain position toward the target's aim
            // position.
            RotateUnit(_unit.Position.GetDirection(target.AimPosition));
        }

        public virtual void RotateUnit(Direction direction)
        {
            if (IsDisposing)
            {
                return;
            }

            // Requests for the current facing stop here, but overrides in derived classes still
            // run their own steps after calling this.
            if (_unit2dDirection == direction)
            {
                return;
            }

            _unit2dDirection = direction;
            Image.flipX = AnimationHelper.IsFlip(direction);
        }

        private void InvokePrefabDispose()
        {
            // Disposal is a message carrying the unit id and a prefab type derived from the unit
            // type; the actual teardown is left to whatever handles PrefabDisposedEventArgs.
            var prefabType = PrefabHelper.GetPrefabType(_unit.Data.UnitType);
            var prefabEvent = new PrefabDisposedEventArgs(_unit.Id, prefabType);
            UiMessenger.Instance.Invoke(prefabEvent);
        }

        private void OnElementChanged()
        {
            // The same element code means the cached model and effects are still valid.
            if (_unit.Element.Code == UnitElementModel.Code)
            {
                return;
            }

            var newElement = GlobalScope.GameDataManager.Elements.GetItem(_unit.Element.Code);
            UnitElementModel = newElement;
            UpdateUnitEffects();
        }

        private void UpdateImageTransparency()
        {
            switch (_entity)
            {
                case IInvisibleEntity invisibleEntity:
                    // Invisible units are drawn at 60% opacity and visible ones fully opaque.
                    Image.ChangeSpriteRendererAlpha(invisibleEntity.IsInvisible ? .6f : 1);
                    break;
            }
        }

        public void OnRevealed()
        {
            AddReusableSign(SignType.Reveal);
        }

        protected virtual void UpdateUnitEffects()
        {
            if (_elementVfx != null)
            {
                _elementVfx.Init(_unit);
            }
        }

        private void ElementVfxSetActive(bool value)
        {
            if (_elementVfx != null)
            {
                _elementVfx.SetActive(value);
            }
        }

        public void OnHealed()
        {
            AddReusableSign(SignType.Heal);
        }

        public void OnLevelUp()
        {
            AddReusableSign(SignType.LevelUp);
        }

        public virtual void OnDoctor(IHealInfo healInfo, ITarget healTarget)
        {
        }

        private void UnitOnCurrentHealthChanged(object sender, EventArgs e)
        {
            UpdateDamageView();
        }

        /// <summary>
        /// Fades the shadow alpha linearly from 1 toward 0. Each step subtracts deltaTime times
        /// AnimationSpeed from the remaining time and waits that long, so a higher AnimationSpeed
        /// shortens the fade. For example, with animationTime 0.5 and steps of 0.1, alpha goes 1,
        /// 0.8, 0.6, 0.4, 0.2, 0. The loop ends once the computed alpha, already applied, is 0 or
        /// below.
        /// </summary>
        private IEnumerator HideShadow(float animationTime)
        {
            var time = animationTime;
            var t = 1f;

            while (t > 0)
            {
                t = time / animationTime;
                _shadowImage.ChangeSpriteRendererAlpha(t);
                var tick = Time.deltaTime * MainController.Instance.AnimationSpeed;
                yield return new WaitForSeconds(tick);
                time -= tick;
            }
        }

        public IEntity GetSpellTarget(ICardData cardData, MissionCard missionCard)
        {
            // Returns the unit itself only when the card's play strategy accepts it as a target,
            // and null otherwise.
            return missionCard.SpellPlayStrategy.CanPlayOnTarget(cardData, _entity) ? _entity : null;
        }

        private void StartUnitInteractionWithUi()
        {
            if (_unitCanInteractWithUi)
            {
                return;
            }

            _unitCanInteractWithUi = true;
            TooltipsWindowController.Instance.RegisterVictim(this);
        }

        private void StopUnitInteractionWithUi()
        {
            if (!_unitCanInteractWithUi)
            {
                return;
            }

            _unitCanInteractWithUi = false;
            TooltipsWindowController.Instance.DeleteVictim(this);
        }

        protected void AddReusableSign(SignType signType, int count = 0)
        {
            // count goes straight to the sign controller; BorealWarriorPrefab2D's Soul sign uses
            // it, while the other callers here leave it at 0.
            MainController.Instance.SignController.AddReusableSignToObject(Id, Signs, signType, count);
        }

        public override void OnDestroy()
        {
            // Detaches the aggression, health, shield and invisibility handlers and drops those
            // references. It then removes the UI registrations, destroys the health view, clears
            // every sign under this Id and detaches from the events mediator.
            base.OnDestroy();

            if (_entityWithTarget != null)
            {
                _entityWithTarget.OnAggressionModeChanged -= OnAggressionModeChanged;
                _entityWithTarget = null;
            }

            if (_entity != null)
            {
                _entity.OnCurrentHealthChanged -= UnitOnCurrentHealthChanged;
                _entity.OnShieldRemoved -= UnitOnShieldRemoved;
                if (_entity is IInvisibleEntity invisibleEntity)
                {
                    invisibleEntity.OnInvisibleChanged -= UpdateImageTransparency;
                }

                _entity = null;
            }

            // UiMessenger.Instance may already be null during teardown, hence the null-conditional
            // call.
            UiMessenger.Instance?.Remove(UiEvent.MouseLocationChanged, this);

            DamageViewObject.Destroy();
            StopUnitInteractionWithUi();
            MainController.Instance?.SignController.RemoveAllSignsFromObject(Id);
            _eventsMediator.RemovePrefab2D();
            _eventsMediator = null;
        }

        public virtual void Die()
        {
            // Stops tooltips, hides the shield and starts the shadow fade; the object stays active
            // until OnDeathAnimationEnds decides what happens to it.
            StopUnitInteractionWithUi();
            RemoveShield();
            HideShadowWithDelay();
        }

        public void SetEventsMediator(IBaseEntityEventsMediator eventsMediator)
        {
            // The mediator must be an IUnitEventsMediator; the cast throws for any other type.
            _eventsMediator = (IUnitEventsMediator)eventsMediator;
        }

        /// <summary>
        /// The explicit IGameObject members forward to Unity's own gameObject and transform.
        /// </summary>
        GameObject IGameObject.gameObject => gameObject;

        Transform IGameObject.transform => transform;

        /// <summary>
        /// Each subclass decides how the cast pose is shown.
        /// </summary>
        public abstract void Cast(bool value);
    }
}
