/*
 * Hides an idle boreal unit inside its house by day and shows it outside otherwise, keeping the
 * unit sprite, its shadow and the house animation in step. The constructor subscribes to skin
 * changes and to the mission's day and night events. The house is looked up only on the first UI
 * tick, in Initialize, which also subscribes to the house's destroyed and restored events. Every
 * such trigger ends in MoveInsideHouse or MoveOutsideHouse, the only places that set
 * _isInsideHouse, and Disposed removes the subscriptions.
 */
using System;
using Bravator.Core;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Units;
using Bravator.Core.GameData.Enums;
using SceneMain.Prefabs.Buildings;
using SceneMain.Prefabs.Units.Unit2dPrefabs;
using UnityEngine;

namespace SceneMain.Components.Animations
{
    /// <summary>
    /// This class helps with content that is common for both of the BorealUnit warrior type, Fighter and Collector. 
    /// </summary>
	public abstract class BaseBorealUnitAnimatorManager : BaseAnimatorManager<IBorealUnit>, IConsumer<DayStartedEventArgs, MissionEvent>,
        IConsumer<NightStartedEventArgs, MissionEvent>
    {
        private readonly BaseUnitPrefab2D _entityPrefab;
        private readonly Utils.Animator.SpriteAnimator.SpriteAnimationPreset _initialAnimationPreset;
        private readonly int _insideHouseAnimationIndex;

        private BorealHousePrefab _housePrefab;
        private bool _isInitialized;
        /// <summary>
        /// True while the unit is drawn inside the house; moves outside happen only when it is set.
        /// </summary>
        private bool _isInsideHouse;

        protected abstract void GetStateInfo(IState state, out bool isIdle, out bool isCollectingTreasure);
        protected abstract bool StateIsIdle(IState state);

		protected BaseBorealUnitAnimatorManager(IBorealUnit entity, SpriteRenderer spriteRenderer, BaseUnitPrefab2D entityPrefab,
            Utils.Animator.SpriteAnimator.SpriteAnimationPreset animationPreset, int startAnimationCode, bool isFrozen, bool haveDeadState, int insideHouseAnimationIndex)
            : base(entity, spriteRenderer, entityPrefab, animationPreset, startAnimationCode, isFrozen, haveDeadState)
        {
            _entityPrefab = entityPrefab;
            _initialAnimationPreset = animationPreset;
            _insideHouseAnimationIndex = insideHouseAnimationIndex;

            Entity.OnSkinChanged += SkinChanged;

			Core.MissionEnvironment.MissionMessenger.Register<DayStartedEventArgs>(
				MissionEvent.DayStarted, this );
			Core.MissionEnvironment.MissionMessenger.Register<NightStartedEventArgs>(
				MissionEvent.NightStarted, this );
		}

		/// <summary>
		/// Idle by day sends the unit inside, any non-idle state brings it out if it is inside, and
		/// idle at night leaves it where it is. For example, a unit that goes idle at noon stays
		/// hidden until it next changes to a non-idle state.
		/// </summary>
		public override void StateChanged(IState newState)
		{
			base.StateChanged(newState);
            GetStateInfo(newState, out var isIdle, out var isCollectingTreasure);

            if (isIdle)
            {
                if (!Core.MissionEnvironment.DayNightService.IsNight)
                {
                    MoveInsideHouse();
                }
            }
            else
            {
                if (_isInsideHouse)
                {
                    MoveOutsideHouse();
				}
			}

			if (isCollectingTreasure)
			{
                MainController.Instance.UiController.CreateCollectingTreasureIcon(Entity.Id, _entityPrefab.transform.position, Entity.SecondsToCollectTreasure);
			}
		}

		public void Consume(DayStartedEventArgs eventArgs)
		{
			if (StateIsIdle(Entity.CurrentState))
			{
                MoveInsideHouse();
			}
		}

		/// <summary>
		/// Nightfall brings a unit that is inside back out, whatever its state.
		/// </summary>
		public void Consume(NightStartedEventArgs eventArgs)
		{
			if (_isInsideHouse)
			{
                MoveOutsideHouse();
			}
		}

		protected override void OnUiTick() // Do not delete
        {
            base.OnUiTick();

            // The house lookup runs once, on the first tick; later ticks only get the base
            // behaviour.
            if (!_isInitialized)
            {
                Initialize();
            }
        }

        /// <summary>
        /// The frozen flag is recomputed for the current state so the new skin preset keeps it, and
        /// the animation code returned is discarded. The house sprites then come from the same
        /// index in the skin's cached animation data.
        /// </summary>
        private void SkinChanged(object sender, SkinChangedEventArgs e)
        {
            GetAnimationForState(out var isFrozen);
            ChangePreset(e.SkinName, isFrozen);

            var housePrefabSprites = MainController.Instance.SpriteAnimationPresetCache.GetAnimationData(e.SkinName).Animations[_insideHouseAnimationIndex].Sprites;
            _housePrefab.InitAnimator(housePrefabSprites);
        }

        private void Initialize()
        {
			// Buildings match by equal location, and the controller's prefab for that id is cast
			// to BorealHousePrefab, so a prefab of another type at that spot throws
			// InvalidCastException.
			foreach (var building in Core.MissionEnvironment.MissionDataManager.Buildings.Values)
			{
				if (building.Location == Entity.Location)
                {
                    _housePrefab = (BorealHousePrefab)MainController.Instance.BuildingController.Buildings[building.Id];

                    _housePrefab.InitAnimator( _initialAnimationPreset.Animations[_insideHouseAnimationIndex].Sprites);
                    _housePrefab.BorealTileBuilding.OnDestroyed += OnBorealHouseDestroyed;
                    _housePrefab.BorealTileBuilding.OnRestored += OnBorealHouseRestored;
				}
			}

            // Applies the same idle-by-day rule as StateChanged to a unit that is already idle
            // when the house is found.
            if (StateIsIdle(Entity.CurrentState) && !Core.MissionEnvironment.DayNightService.IsNight)
            {
                MoveInsideHouse();
            }

            _isInitialized = true;
        }

        private void OnBorealHouseDestroyed(object sender, EventArgs e)
		{
			if (_isInsideHouse)
			{
                MoveOutsideHouse();
			}
		}

        private void OnBorealHouseRestored(object sender, EventArgs e)
		{
			// Going back inside needs all three conditions: not inside yet, idle, and daytime.
			if (!_isInsideHouse && StateIsIdle(Entity.CurrentState) 
			                    && !Core.MissionEnvironment.DayNightService.IsNight)
			{
				MoveInsideHouse();
			}
		}

        private void MoveInsideHouse()
        {
            // The unit's own animation is hidden while the house plays its animation;
            // MoveOutsideHouse reverses each step.
            Deactivate();

            _entityPrefab.ShadowSetActive(false);
            _housePrefab.ActivateHouseAnimation();
            _isInsideHouse = true;
        }

        private void MoveOutsideHouse()
        {
            Activate();

            _entityPrefab.ShadowSetActive(true);
            _housePrefab.DeactivateHouseAnimation();
            _isInsideHouse = false;
        }

		protected override void Disposed()
		{
			base.Disposed();

            // House events were subscribed only if Initialize found a house.
            if (_housePrefab != null)
            {
                _housePrefab.BorealTileBuilding.OnDestroyed -= OnBorealHouseDestroyed;
                _housePrefab.BorealTileBuilding.OnRestored -= OnBorealHouseRestored;
            }

            Entity.OnSkinChanged -= SkinChanged;

			if (Core.MissionEnvironment.MissionMessenger != null)
			{
				Core.MissionEnvironment.MissionMessenger.Remove((MissionEvent.DayStarted), this);
				Core.MissionEnvironment.MissionMessenger.Remove((MissionEvent.NightStarted), this);
			}
		}
	}
}
