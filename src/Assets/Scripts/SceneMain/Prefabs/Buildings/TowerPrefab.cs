/*
 * Binds a domain Tower to its on-screen sprites, animations, highlights, signs and shots. Init
 * subscribes to the tower's health, aggression, destroy and restore events, and OnDestroy removes
 * those handlers. UpdateView draws either the live tower model or a draft preview; the draft
 * fields are filled while a replacement tower is hovered and cleared on hover out or model change.
 * Strikes spawn one missile arrow or one ray shot per ArrowCount, and the ray module exists only
 * while the tower's damage type is Ray. Drop actions for runes, tower replacement and spells are
 * passed to the tower's castle or its castle prefab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Utils.Animator;
using Global;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Buildings.TowerBuilding;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using SceneMain.Components;
using SceneMain.Messengers;
using SceneMain.Modules;
using SceneMain.Prefabs.Bullets;
using SceneMain.Prefabs.Interfaces;
using SceneMain.Prefabs.Interfaces.DropObjects;
using UnityEngine;
using Utils;
using Utils.UtilComponents;

namespace SceneMain.Prefabs
{
    public class TowerPrefab : EntityPrefab,
        IGlobalSelectable,
        IEntityPrefab,
        IHighlight,
        IRayCastProvider,
        IAddRuneDropObject,
        IReplaceTowerDropObject,
        IColorChanging,
        IReplaceAllTowersDropObject,
        IEntityWithSign,
        ICastTargetSpellDropObject,
        IPrefabWithAnimatedDamageView
    {
        /// <summary>
        /// Highlight components from all children, inactive ones included. The lookup runs on the
        /// first read of Value, not in the constructor, and the list is reused afterwards.
        /// </summary>
        private readonly Lazy<List<BuildingHighlightComponent>> _selectableImages;
        
        /// <summary>
        /// Preview state for a hovered replacement tower. UpdateView treats a non-null _draftImage
        /// as draft mode and reads these fields instead of Tower.BuildingModel.
        /// </summary>
        private string _draftImage;
        private string _draftElementalImage;
        private string _draftNeutralTowerAnimation;
        private string _draftElementalTowerAnimation;
        private ElementCode _draftElement;

        /// <summary>
        /// Non-null only while the tower deals Ray damage. It is created in Init or OnModelChanged
        /// and released in OnModelChanged, so callers use ?. on it.
        /// </summary>
        private StaticRayBulletModule _staticRayBulletModule;

        public AimComponent AimComponent { get; private set; }
        public Tower Tower { get; private set; }
        public Point Location => Tower.Location;

        public IGlobalSelectable SelectObject => this;
        public IRaycastClickable ClickObject => null;

        /// <summary>
        /// Hovering a tower hovers its castle prefab, looked up by the castle id, but only when
        /// that castle reports it can be hovered; otherwise there is no hover target.
        /// </summary>
        public IRayCastHoverable HoverObject
        {
            get
            {
                var castle = MainController.Instance.CastleController.Castles[Tower.Castle.Id];
                return castle.CanHover()
                    ? castle
                    : null;
            }
        }

        public int SelectPriority => 5;
        /// <summary>
        /// Tower selection is turned off while a movable camp is selected.
        /// </summary>
        public bool IsActive => !MainController.Instance.MovableCampSelected;

        /// <summary>
        /// Name of the animation currently loaded into _towerAnimator. PlayTowerAnimation uses it
        /// to avoid reloading the same sprites, and StopTowerAnimation resets it to null.
        /// </summary>
        private string _currentSpriteAnimation;

        [SerializeField] private GameObject _voidwalkerEffect;
        [SerializeField] private SimpleSpriteAnimatorComponent _towerAnimator;
        
        [Tooltip("Parent for spawned signs on this object")]
        [SerializeField]
        private Transform _signs;
        public Transform Signs => _signs;

        public TowerDamageView TowerDamageView;
        
        private bool _debugGizmosInScene;
        public SpriteRenderer Image;
        public SpriteRenderer ElementalImage;
        public SpriteRenderer FlagImage;
        public SpriteRenderer TowerEffect;
        public SpriteRenderer DestroyImage;
        public Animator FlagAnimator;
        
        /// <summary>
        /// Missile bullets in flight from this tower: each is added in ActivateBullet and removed
        /// when it raises OnUsed.
        /// </summary>
        private readonly List<IBulletPrefab> _arrowBullets = new();

        public TowerPrefab()
        {
            _selectableImages = new Lazy<List<BuildingHighlightComponent>>(
                () => gameObject.GetComponentsInChildren<BuildingHighlightComponent>(true).ToList());
        }

        /// <summary>
        /// Must run before any member that reads Tower or AimComponent. The four event handlers
        /// added here are removed in OnDestroy.
        /// </summary>
        public void Init(Tower tower)
        {
            Tower = tower;
            Tower.OnCurrentHealthChanged += OnCurrentHealthChanged;
            Tower.OnAggressionModeChanged += OnAggressionModeChanged;
            Tower.OnDestroyed += TowerOnDestroyed;
            Tower.OnRestored += TowerOnRestored;

            // The aim component from TowerController is the spawn source later passed to
            // ArrowController for missile arrows.
            AimComponent = MainController.Instance.TowerController.InstantiateObstacle(tower);
            UpdateView();

            if (tower.DamageType == DamageType.Ray)
            {
                _staticRayBulletModule = new StaticRayBulletModule(UiConstants.ArrowShotOffsets.Tower);
            }
            
            // The damage view gets the model's death animation name and restore sprite animation
            // name.
            TowerDamageView.Init(this, Tower, tower.BuildingModel.DeathAnimationWithEventName, tower.BuildingModel.RestoreSpriteAnimationName);
        }

        /// <summary>
        /// Hides the destroyed-tower sprite when the damage view animation finishes. It stays
        /// visible if the tower is still Destroyed or in Demo state.
        /// </summary>
        public void DamageViewAnimationEnded()
        {
            if (Tower.CurrentBuildingState != BuildingState.Destroyed && Tower.CurrentBuildingState != BuildingState.Demo)
            {
                DestroyImage.enabled = false;
            }
        }

        private void TowerOnRestored(object sender, EventArgs e)
        {
            if (TowerDamageView != null)
            {
                TowerDamageView.TryPlayRestoreAnimation(Tower.CurrentBuildingState);
            }
        }
        
        private void TowerOnDestroyed(object sender, EventArgs e)
        {
            if (TowerDamageView != null)
            {
                TowerDamageView.PlayDeathEffect();
            }
        }

        /// <summary>
        /// Removes the same four handlers Init added, so the domain Tower no longer calls into this
        /// destroyed object.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            Tower.OnCurrentHealthChanged -= OnCurrentHealthChanged;
            Tower.OnAggressionModeChanged -= OnAggressionModeChanged;
            Tower.OnDestroyed -= TowerOnDestroyed;
            Tower.OnRestored -= TowerOnRestored;

            TowerDamageView.Destroy();
        }

        /// <summary>
        /// Plays the building-destroyed sound and lets the ray module, if any, clean up its shot.
        /// </summary>
        public void Destroyed()
        {
            MainController.Instance.AudioController.PlayDestroyBuilding(BuildingType.Tower);
            _staticRayBulletModule?.Destroyed();
        }

        /// <summary>
        /// Shows the tower's info window and the tower-select highlight, then clears colored
        /// highlight items and rendered runes, and shows the damage bars if a damage view is
        /// assigned.
        /// </summary>
        public void OnGlobalSelect()
        {
            MainController.Instance.WindowController.TryShowInfoWindow(Tower);
            HighlightController.Instance.HighlightTowerSelect(this);
            HighlightController.Instance.ClearColoredItems();
            MainController.Instance.RuneRenderer.Clear();
            if (TowerDamageView != null)
            {
                TowerDamageView.ShowBars();
            }
        }

        public void OnGlobalDeselect()
        {
            MainController.Instance.WindowController.HideInfoWindow();
            HighlightController.Instance.Clear();
            TowerDamageView.HideBars();
        }
        
        public void TurnAreaEffectOn(Color color)
        {
            foreach (var image in _selectableImages.Value)
            {
                image.TurnAreaEffectOn(color);
            }
        }

        /// <summary>
        /// Also restores colors, because ChangeColor may have tinted the sprites during the effect.
        /// </summary>
        public void TurnAreaEffectOff()
        {
            foreach (var image in _selectableImages.Value)
            {
                image.TurnAreaEffectOff();
            }

            ResetColor();
        }

        /// <summary>
        /// Passes the outline channel and color to every highlight component.
        /// </summary>
        public void TurnSelectedEffectOn(
            OutlineChannels channelCode,
            Color? color,
            int[] additionalCullingMaskLayers = null)
        {
            foreach (var image in _selectableImages.Value)
            {
                image.TurnSelectedEffectOn(channelCode, color);
            }
        }

        public void TurnSelectedEffectOff()
        {
            foreach (var image in _selectableImages.Value)
            {
                image.TurnSelectedEffectOff();
            }

            ResetColor();
        }

        /// <summary>
        /// Tints the main, flag and destroyed sprites. ResetColor undoes this: the flag goes back
        /// to the element color and the other two go back to white.
        /// </summary>
        public void ChangeColor(Color color)
        {
            Image.color = color;
            FlagImage.color = color;
            DestroyImage.color = color;
        }

        public void ResetColor()
        {
            UpdateElementColor(Tower.Element.Code);
            Image.color = Color.white;
            DestroyImage.color = Color.white;
        }

        /// <summary>
        /// ArrowCount sets how many shots one strike fires. For example, ArrowCount 3 with Missile
        /// damage spawns three arrows at the same target with the same damage info, and with Ray it
        /// calls the ray module three times. The shot sound plays once per strike, and not at all
        /// when the event id is Guid.Empty. A count of 0 fires nothing.
        /// </summary>
        public void OnStrike(IAttackTarget attackTarget, IArrowDamageInfo damageInfo)
        {
            var multistrikeCounter = Tower.GetAttributeValue<int>(AttributeEnum.ArrowCount);

            if (Tower.BuildingModel.ShotSoundEventId != Guid.Empty)
            {
                MainController.Instance.AudioController.PlayTowerShot(Tower.BuildingModel.ShotSoundEventId);    
            }

            for (var strikeNumber = 0; strikeNumber < multistrikeCounter; strikeNumber++)
            {
                // The damage type is read from the attribute on each shot; types other than
                // Missile and Ray fire nothing.
                switch (Tower.GetAttributeValue<DamageType>(AttributeEnum.DamageType))
                {
                    case DamageType.Missile:
                    {
                        ActivateBullet(attackTarget, damageInfo);
                        break;
                    }
                    case DamageType.Ray:
                    {
                        _staticRayBulletModule?.OnStrike(Tower.Id, damageInfo, attackTarget);
                        break;
                    }
                }
            }
        }
        
        public void OnAttackBlocked()
        {
            // The voidwalker effect is shown only when the castle's blocker flags include
            // Voidwalker; nothing here hides it again.
            if (Tower.Castle.AttackBlockerType.HasFlag(AttackBlockerType.Voidwalker))
            {
                _voidwalkerEffect.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Tracks the spawned bullet and listens for OnUsed so it can be dropped from the list.
        /// </summary>
        private void ActivateBullet(IAttackTarget target, IArrowDamageInfo damageInfo)
        {
            var bullet = ArrowController.SpawnTowerArrow(target, damageInfo, AimComponent);
            _arrowBullets.Add(bullet);
            bullet.OnUsed += OnBulletUsed;
        }

        private void OnBulletUsed(object sender, EventArgs e)
        {
            // Senders that are not BaseBulletPrefab are ignored. Unsubscribing stops a reused
            // bullet from calling this handler again.
            if (sender is not BaseBulletPrefab bullet) return;
            bullet.OnUsed -= OnBulletUsed;
            _arrowBullets.Remove(bullet);
        }

        private void OnCurrentHealthChanged(object sender, EventArgs e)
        {
            UpdateDamageView();
        }

        private void OnAggressionModeChanged(object sender, EventArgs e)
        {
            // The aggro sign is keyed by this prefab's Id and placed under the Signs transform, so
            // the same Id removes it.
            if (Tower.InAggressionMode)
            {
                MainController.Instance.SignController.AddAggroSignToObject(Id, Signs.transform);
            }
            else
            {
                MainController.Instance.SignController.RemoveAggroSignFromObject(Id);
            }
        }
        
        private void UpdateDamageView()
        {
            if (TowerDamageView != null)
            {
                TowerDamageView.UpdateDamageView();
            }
        }

        public void OnBuildingStateChanged(BuildingState oldState)
        {
            UpdateView();
        }

        /// <summary>
        /// Picks the sprite, elemental sprite, animations and element from the draft when one is
        /// set, otherwise from the tower model. It then sets visibility from the building state:
        /// the effect, flag and elemental sprites show only while Active, and the elemental sprite
        /// also needs a non-Neutral element. The main sprite is only turned on here; SetDestroyView
        /// is what turns it off.
        /// </summary>
        private void UpdateView()
        {
            var isDraft = _draftImage != null;
            var element = isDraft
                ? GameDataManager.Instance.Elements.GetItem(_draftElement)
                : GameDataManager.Instance.Elements.GetItem(Tower.Element.Code);

            Image.sprite = AssetBundleLoader.GetSprite(isDraft 
                ? _draftImage 
                : Tower.BuildingModel.TowerImageName);
            
            var elementSpriteName = isDraft 
                ? _draftElementalImage 
                : Tower.BuildingModel.TowerElementalImageName;
            // An empty elemental sprite name clears the sprite instead of asking the loader for
            // it.
            bool spriteNameIsEmpty = string.IsNullOrEmpty(elementSpriteName);
            ElementalImage.sprite = spriteNameIsEmpty 
                ? null 
                : AssetBundleLoader.GetSprite(elementSpriteName);
            var neutralAnimationName = isDraft 
                ? _draftNeutralTowerAnimation 
                : Tower.BuildingModel.NeutralAnimation;
            var elementalAnimationName = isDraft 
                ? _draftElementalTowerAnimation 
                : Tower.BuildingModel.ElementalAnimation;
            UpdateTowerAnimation(neutralAnimationName, elementalAnimationName, element);
            UpdateElementColor(element.Code);

            var isActive = Tower.CurrentBuildingState == BuildingState.Active;
            TowerEffect.enabled = isActive;
            ElementalImage.enabled = element.Code != ElementCode.Neutral && isActive;
            FlagImage.enabled = isActive;
            if (isActive)
            {
                //enable image after object was restored
                Image.enabled = true;
            }
        }

        /// <summary>
        /// Swaps to the destroyed sprite and hides the main tower sprite; DamageViewAnimationEnded
        /// or UpdateView in Active state reverse it.
        /// </summary>
        public void SetDestroyView()
        {
            DestroyImage.sprite = ImageHelper.GetDestroyedTowerImage();
            DestroyImage.enabled = true;
            Image.enabled = false;
        }

        /// <summary>
        /// With no neutral animation name, the animator stops. With a Neutral element, the neutral
        /// animation plays with a white effect. Otherwise a Fire-like element with an elemental
        /// animation plays that animation with the effect tinted in the element color, and without
        /// one it falls back to the neutral animation in white.
        /// </summary>
        private void UpdateTowerAnimation(string neutralAnimationName, string elementalAnimationName, ElementModel element)
        {
            if (string.IsNullOrEmpty(neutralAnimationName))
            {
                StopTowerAnimation();
                return;
            }

            if (element.Code == ElementCode.Neutral)
            {
                PlayTowerAnimation(neutralAnimationName);
                TowerEffect.color = Color.white;
                return;
            }
            
            var isNameNotEmpty = !string.IsNullOrEmpty(elementalAnimationName);
            TowerEffect.color = isNameNotEmpty
                ? element.Color
                : Color.white;
            PlayTowerAnimation(isNameNotEmpty ? elementalAnimationName : neutralAnimationName);
        }

        /// <summary>
        /// Returns early when the same name is already loaded, so repeated UpdateView calls do not
        /// restart the animation. Sprites come from the shared tower animation cache.
        /// </summary>
        private void PlayTowerAnimation(string animationName)
        {
            if (_currentSpriteAnimation == animationName)
            {
                return;
            }

            Sprite[] sprites = MainController.Instance.TowerSpriteAnimationCache.GetAnimation(animationName)
                .Sprites;
            _towerAnimator.Init(sprites);
            _currentSpriteAnimation = animationName;
        }

        private void StopTowerAnimation()
        {
            _towerAnimator.Deactivate();
            _currentSpriteAnimation = null;
        }
        
        public void UpdateFlagAnimation(int connectionCount)
        {
            // Drives the flag Animator through its integer parameter "ConnectionsCount".
            FlagAnimator.SetInteger("ConnectionsCount", connectionCount);
        }

        public bool CanAddRune(string runeCode)
        {
            // Rune checks and additions act on the whole castle, not just this tower.
            return Tower.Castle.CanAddRune(runeCode);
        }

        public void AddRune(string runeCode)
        {
            Tower.Castle.AddRune(runeCode);
            HighlightController.Instance.AnimatedHighlightByRuneSelectedCastle(runeCode);
        }

        public void AddRuneHoverIn()
        {
            HighlightController.Instance.HighlightCastleForRuneDrop(Tower.Castle);
        }

        public void AddRuneHoverOut()
        {
            // Calls the static overlay clear for this castle, undoing the highlight from
            // AddRuneHoverIn.
            HighlightController.ClearOverlayCastle(Tower.Castle);
        }

        // Tower Replace
        public bool CanReplaceTower(string towerCode)
        {
            return Tower.CanBeReplaced(towerCode);
        }

        /// <summary>
        /// Changes the domain tower's model. This method itself does not redraw or clear the draft.
        /// </summary>
        public void ReplaceTower(string towerCode)
        {
            var newTower = GameDataManager.Instance.Towers.GetItem(towerCode);
            Tower.ChangeModel(newTower);
        }

        /// <summary>
        /// Previews the hovered tower without changing the model. The element comes from the
        /// model's Element attribute. If that attribute is missing, its value does not parse as
        /// ElementCode, or it is Neutral, the preview is neutral and only the neutral animation is
        /// set.
        /// </summary>
        public void ReplaceTowerHoverIn(string towerCode)
        {
            var newTower = GameDataManager.Instance.Towers.GetItem(towerCode);
            _draftImage = newTower.TowerImageName;

            var elementalAttribute = newTower.Attributes.FirstOrDefault(x => x.AttributeCode == AttributeEnum.Element);
            if (elementalAttribute != null 
                && Enum.TryParse(elementalAttribute.BasicEnumValue, out ElementCode newElement)
                && newElement != ElementCode.Neutral)
            {
                _draftElementalImage = newTower.TowerElementalImageName;
                _draftElementalTowerAnimation = newTower.ElementalAnimation;
                _draftNeutralTowerAnimation = newTower.NeutralAnimation;
                _draftElement = newElement;
            }
            else
            {
                _draftElement = ElementCode.Neutral;
                _draftNeutralTowerAnimation = newTower.NeutralAnimation;
            }

            UpdateView();
        }

        public void ReplaceTowerHoverOut()
        {
            ClearDraft();
            UpdateView();
        }
        
        /// <summary>
        /// Nulling _draftImage takes UpdateView out of draft mode.
        /// </summary>
        private void ClearDraft()
        {
            _draftImage = null;
            _draftElementalImage = null;
            _draftNeutralTowerAnimation = null;
            _draftElementalTowerAnimation = null;
            _draftElement = ElementCode.Neutral;
        }

        // Tower Replace All Towers

        public bool CanReplaceAllTowers(string towerCode)
        {
            // Only the castle's state is checked; the tower code is passed on only by the other
            // replace-all actions.
            return Tower.Castle.CanReplaceAllTowers();
        }

        /// <summary>
        /// Replace-all actions are delegated to this tower's castle prefab.
        /// </summary>
        public void ReplaceAllTowers(string towerCode)
        {
            GetCastlePrefab().ReplaceAllTowers(towerCode);
        }

        public void ReplaceAllTowersHoverIn(string towerCode)
        {
            GetCastlePrefab().ReplaceAllTowersHoverIn(towerCode);
        }

        public void ReplaceAllTowersHoverOut()
        {
            GetCastlePrefab().ReplaceAllTowersHoverOut();
        }

        /// <summary>
        /// Drops any preview, redraws from the new model, then makes the ray module match the new
        /// damage type. Switching from Missile to Ray creates the module; switching from Ray to
        /// Missile calls Destroyed on it and sets it to null.
        /// </summary>
        public void OnModelChanged()
        {
            ClearDraft();
            UpdateView();
            if (Tower.DamageType == DamageType.Ray && _staticRayBulletModule == null)
            {
                _staticRayBulletModule = new StaticRayBulletModule(UiConstants.ArrowShotOffsets.Tower);
            }
            else if (Tower.DamageType != DamageType.Ray && _staticRayBulletModule != null)
            {
                _staticRayBulletModule.Destroyed();
                _staticRayBulletModule = null;
            }
        }

        private CastlePrefab GetCastlePrefab()
        {
            return MainController.Instance.CastleController.Castles[Tower.Castle.Id];
        }

        /// <summary>
        /// A spell dropped on a tower targets its castle, but only when the card's play strategy
        /// accepts that castle; otherwise there is no target.
        /// </summary>
        public IEntity GetSpellTarget(ICardData cardData, MissionCard missionCard)
        {
            var castle = Tower.Castle;
            if (castle != null && missionCard.SpellPlayStrategy.CanPlayOnTarget(cardData, castle))
            {
                return castle;
            }

            return null;
        }

        /// <summary>
        /// Redraws the animation and colors for a new element using the tower model's animation
        /// names. It does not change which sprites are enabled.
        /// </summary>
        public void ElementChanged(ElementCode elementCode)
        {
            UpdateTowerAnimation(Tower.BuildingModel.NeutralAnimation, Tower.BuildingModel.ElementalAnimation, GameDataManager.Instance.Elements.GetItem(elementCode));
            UpdateElementColor(elementCode);
        }

        private void UpdateElementColor(ElementCode elementCode)
        {
            // Both the elemental sprite and the flag take the element's color.
            var model = GameDataManager.Instance.Elements.GetItem(elementCode);
            var color = model.Color;
            ElementalImage.color = color;
            FlagImage.color = color;
        }
    }
}
