/*
 * Base for buildings on a tile. It builds an obstacle and the decoration-free cells from game
 * data, and derives attributes from the model plus perk upgrades. It tracks health, shield and a
 * Normal or Destroyed state. Damage, Destroy and Restore report each change to an optional
 * mediator set through SetEventsMediator, then to C# events. A mediator set later misses earlier
 * callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Squads;
using Bravator.Core.Domain.Interfaces.Mediators;
using Bravator.Core.Domain.Obstacles;
using Bravator.Core.Extensions;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;
using UnityEngine;

namespace Bravator.Core.Domain
{
    public abstract class BaseBuilding : BaseEntity, ITileBuilding, IEntityWithPerks, IAttackTarget
    {
        private ISquad _squad;
        /// <summary>
        /// Per-attribute values that GetAttributeCurrentValue prefers over computed ones.
        /// ChangeBuildingModel empties them.
        /// </summary>
        private readonly Dictionary<AttributeEnum, float> _currentValues = new Dictionary<AttributeEnum, float>();
        private IBaseEntityEventsMediator _mediator;
        private BuildingState _currentBuildingState = BuildingState.Normal;

        protected BaseBuilding(IBuildingModel buildingModel, Point location, TileBuilding tileBuilding)
        {
            BuildingModel = buildingModel;
            Location = location;
            // A null tile building is replaced by one for this model at Rotation0.
            TileBuilding = tileBuilding ?? new TileBuilding(buildingModel, Rotation.Rotation0);
            // Health reads BuildingModel, so the model must be assigned before this line. Health
            // and Shield are basic values, without upgrades.
            CurrentHealth = Health;
            CurrentShield = Shield;
            var data = GameDataManager.Instance;
            // Without loaded game data or a model, Obstacle and AntiDecorationCells stay null.
            if (data != null && buildingModel != null)
            {
                var prefabModel = buildingModel.GetBuildingPrefabModel(TileBuilding.BuildingPrefabCode);
                if (!string.IsNullOrEmpty(prefabModel?.ObstacleCode) && data.Obstacles.TryGetItem(prefabModel.ObstacleCode, out var obstacleModel))
                {
                    // The obstacle's rotation is the tile rotation turned further by the prefab's
                    // own rotation index.
                    Obstacle = new Obstacle(obstacleModel, location, TileBuilding.Rotation.Rotate(prefabModel.ObstacleRotationIndex));
                }
                // A named anti-decoration field takes precedence. Otherwise the obstacle's cells
                // are used, or null when there is no obstacle.
                if (!string.IsNullOrEmpty(buildingModel.AntiDecorationFieldCode)
                    && data.AntiDecorationFields.TryGetItem(buildingModel.AntiDecorationFieldCode, out var field))
                {
                    AntiDecorationCells = ObstacleCellCalculator.GetStructurePartCells(location,
                        TileBuilding.Rotation.Rotate(buildingModel.AntiDecorationFieldRotationIndex), field.CellCount, field.Cells);
                }
                else
                {
                    AntiDecorationCells = Obstacle?.Cells;
                }
            }
        }

        public event EventHandler OnCurrentHealthChanged;
        public event EventHandler OnDestroyed;
        public event EventHandler OnRestored;

        public IBuildingModel BuildingModel { get; private set; }
        public TileBuilding TileBuilding { get; }
        public virtual EntityType EntityType => EntityType.Building;
        public Vector2 Position => new Vector2(Location.X, Location.Y);
        public Vector2 AimPosition => Position;
        public Cell[] AntiDecorationCells { get; protected set; }
        public IObstacle Obstacle { get; }
        public List<Perk> Perks { get; } = new List<Perk>();
        public string[] Tags { get; protected set; } = new string[0];
        public ISquad Squad => _squad ?? (_squad = new Squad(this));
        public virtual bool IsOnPlayerSide => true;
        public bool CanBeAttacked => AliveState == AliveState.Alive;
        public AliveState AliveState => IsDestroyed ? AliveState.Dead : AliveState.Alive;
        public bool IsDestroyed => _currentBuildingState == BuildingState.Destroyed;
        /// <summary>
        /// The cast truncates, so a basic value of 12.9 gives 12.
        /// </summary>
        public int Health => (int)GetAttributeBasicValue<float>(AttributeEnum.Health);
        public int CurrentHealth { get; private set; }
        public int Shield => (int)GetAttributeBasicValue<float>(AttributeEnum.Shield);
        public int CurrentShield { get; private set; }

        /// <summary>
        /// Subclasses may override what this reports, but IsDestroyed and SetBuildingState read the
        /// private field.
        /// </summary>
        public virtual BuildingState CurrentBuildingState => _currentBuildingState;

        /// <summary>
        /// Returns early on an unchanged state, so the mediator hears only real transitions, along
        /// with the state from before the change.
        /// </summary>
        private void SetBuildingState(BuildingState state)
        {
            if (_currentBuildingState == state)
            {
                return;
            }
            var oldState = CurrentBuildingState;
            _currentBuildingState = state;
            (_mediator as IBaseBuildingMediator)?.OnBuildingStateChanged(oldState);
        }

        protected IBaseEntityEventsMediator Mediator => _mediator;

        public virtual void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            _mediator = mediator;
        }

        /// <summary>
        /// Current health is clamped to the new maximum: 80 with a new Health of 50 becomes 50,
        /// while 30 stays 30.
        /// </summary>
        public void ChangeBuildingModel(IBuildingModel buildingModel)
        {
            BuildingModel = buildingModel;
            _currentValues.Clear();
            CurrentHealth = Math.Min(CurrentHealth, Health);
            (_mediator as IBaseBuildingMediator)?.OnModelChanged();
        }

        /// <summary>
        /// Upgrades for this attribute are applied in perk order as value * (1 + AddPercent / 100)
        /// + AddFlat, with missing parts counted as 0. Base 100 with +10% and +5 gives 115, and a
        /// second +10% gives 126.5, so order matters. Convert.ChangeType rounds to the nearest
        /// value when T is an integer type.
        /// </summary>
        public T GetAttributeValue<T>(AttributeEnum code)
        {
            var upgrades = UpgradePerks.Where(x => x.Model.Upgrades != null).SelectMany(x => x.Model.Upgrades).Where(x => x.AttributeCode == code).ToList();
            if (upgrades.Count == 0)
            {
                return GetAttributeBasicValue<T>(code);
            }
            var value = upgrades.Aggregate(GetAttributeBasicValue<float>(code), (current, upgrade) => current * (1f + (upgrade.AddPercent ?? 0f) / 100f) + (upgrade.AddFlat ?? 0f));
            return (T)Convert.ChangeType(value, typeof(T));
        }

        // The perks whose upgrades change this building's attribute values: its own, and the mission's on the player's side.
        protected virtual IEnumerable<Perk> UpgradePerks => IsOnPlayerSide ? Perks.Concat(MissionScope.MissionPerks) : Perks;

        public T GetAttributeBasicValue<T>(AttributeEnum code)
        {
            return AttributeHelper.GetValue<T>(BuildingModel?.Attributes, code);
        }

        /// <summary>
        /// Health reads the live CurrentHealth. Other attributes, Shield included, come from the
        /// stored values or else from the upgraded value, never from CurrentShield.
        /// </summary>
        public T GetAttributeCurrentValue<T>(AttributeEnum code)
        {
            if (code == AttributeEnum.Health)
            {
                return (T)Convert.ChangeType(CurrentHealth, typeof(T));
            }
            return _currentValues.TryGetValue(code, out var value)
                ? (T)Convert.ChangeType(value, typeof(T))
                : GetAttributeValue<T>(code);
        }

        public bool IsValueDefault(AttributeEnum code)
        {
            return AttributeHelper.IsDefault(BuildingModel?.Attributes, code);
        }

        public void Damage(IDamageInfo damageInfo)
        {
            // TrueDamageInfo skips defence. Otherwise the upgraded current defence is subtracted
            // and the result rounded up, so 10.2 damage against 3 defence deals 8. A result of 0
            // or less is ignored.
            var defence = damageInfo is TrueDamageInfo ? 0f : GetAttributeCurrentValue<float>(AttributeEnum.Defence);
            Damage((int)Math.Ceiling(damageInfo.Damage - defence));
        }

        public void Damage(int damage)
        {
            if (!CanBeAttacked || damage <= 0)
            {
                return;
            }
            // Shield absorbs damage first: shield 5, health 20 and damage 8 leave shield 0 and
            // health 17. Health never drops below 0, and reaching 0 destroys the building after
            // the health event.
            var shieldDamage = Math.Min(CurrentShield, damage);
            CurrentShield -= shieldDamage;
            CurrentHealth = Math.Max(0, CurrentHealth - (damage - shieldDamage));
            OnCurrentHealthChanged?.Invoke(this, EventArgs.Empty);
            if (CurrentHealth == 0)
            {
                Destroy();
            }
        }

        public void AddShield(int shield)
        {
            // No cap applies, so the shield can grow past the model's Shield value.
            if (shield <= 0 || !CanBeAttacked)
            {
                return;
            }
            CurrentShield += shield;
            OnCurrentHealthChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            // Repeated calls do nothing. A direct call zeroes health without raising
            // OnCurrentHealthChanged. Callbacks run in order: the state change to the mediator,
            // then the mediator's OnDestroyed, then the event.
            if (IsDestroyed)
            {
                return;
            }
            CurrentHealth = 0;
            SetBuildingState(BuildingState.Destroyed);
            _mediator?.OnDestroyed();
            OnDestroyed?.Invoke(this, EventArgs.Empty);
        }

        public void Restore()
        {
            if (!IsDestroyed)
            {
                return;
            }
            // Health and shield are refilled to the model's basic values before the state change,
            // the mediator, OnRestored and finally the health event.
            CurrentHealth = Health;
            CurrentShield = Shield;
            SetBuildingState(BuildingState.Normal);
            _mediator?.OnRestored();
            OnRestored?.Invoke(this, EventArgs.Empty);
            OnCurrentHealthChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void Disposed()
        {
            _mediator?.OnDisposed();
        }
    }
}
