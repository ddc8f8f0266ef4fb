using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Interfaces.Mediators;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;
using UnityEngine;

namespace Bravator.Core.Domain
{
    public abstract class BaseBuilding : BaseEntity, ITileBuilding, IEntityWithAttributes, IAttackTarget
    {
        private readonly Dictionary<AttributeEnum, float> _currentValues = new Dictionary<AttributeEnum, float>();
        private IBaseEntityEventsMediator _mediator;
        private BuildingState _currentBuildingState = BuildingState.Normal;

        protected BaseBuilding(IBuildingModel buildingModel, Point location, TileBuilding tileBuilding)
        {
            BuildingModel = buildingModel;
            Location = location;
            TileBuilding = tileBuilding ?? new TileBuilding(buildingModel, Rotation.Rotation0);
            CurrentHealth = Health;
            CurrentShield = Shield;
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
        public string[] Tags { get; protected set; } = new string[0];
        public virtual bool IsOnPlayerSide => true;
        public bool CanBeAttacked => AliveState == AliveState.Alive;
        public AliveState AliveState => CurrentBuildingState == BuildingState.Destroyed ? AliveState.Dead : AliveState.Alive;
        public int Health => (int)GetAttributeBasicValue<float>(AttributeEnum.Health);
        public int CurrentHealth { get; private set; }
        public int Shield => (int)GetAttributeBasicValue<float>(AttributeEnum.Shield);
        public int CurrentShield { get; private set; }

        public BuildingState CurrentBuildingState
        {
            get => _currentBuildingState;
            protected set
            {
                if (_currentBuildingState == value)
                {
                    return;
                }
                var oldState = _currentBuildingState;
                _currentBuildingState = value;
                (_mediator as IBaseBuildingMediator)?.OnBuildingStateChanged(oldState);
            }
        }

        protected IBaseEntityEventsMediator Mediator => _mediator;

        public void SetEventsMediator(IBaseEntityEventsMediator mediator)
        {
            _mediator = mediator;
        }

        public void ChangeBuildingModel(IBuildingModel buildingModel)
        {
            BuildingModel = buildingModel;
            _currentValues.Clear();
            CurrentHealth = Math.Min(CurrentHealth, Health);
            (_mediator as IBaseBuildingMediator)?.OnModelChanged();
        }

        public T GetAttributeValue<T>(AttributeEnum code)
        {
            return GetAttributeBasicValue<T>(code);
        }

        public T GetAttributeBasicValue<T>(AttributeEnum code)
        {
            var attribute = BuildingModel?.Attributes?.FirstOrDefault(x => x.AttributeCode == code);
            if (typeof(T).IsEnum)
            {
                return attribute?.BasicEnumValue != null ? (T)Enum.Parse(typeof(T), attribute.BasicEnumValue) : default;
            }
            return (T)Convert.ChangeType(attribute?.BasicValue ?? 0f, typeof(T));
        }

        public T GetAttributeCurrentValue<T>(AttributeEnum code)
        {
            if (code == AttributeEnum.Health)
            {
                return (T)Convert.ChangeType(CurrentHealth, typeof(T));
            }
            return _currentValues.TryGetValue(code, out var value)
                ? (T)Convert.ChangeType(value, typeof(T))
                : GetAttributeBasicValue<T>(code);
        }

        public bool IsValueDefault(AttributeEnum code)
        {
            return BuildingModel?.Attributes?.All(x => x.AttributeCode != code) ?? true;
        }

        public void Damage(IDamageInfo damageInfo)
        {
            Damage((int)Math.Ceiling(damageInfo.Damage));
        }

        public void Damage(int damage)
        {
            if (!CanBeAttacked || damage <= 0)
            {
                return;
            }
            var shieldDamage = Math.Min(CurrentShield, damage);
            CurrentShield -= shieldDamage;
            CurrentHealth = Math.Max(0, CurrentHealth - (damage - shieldDamage));
            OnCurrentHealthChanged?.Invoke(this, EventArgs.Empty);
            if (CurrentHealth == 0)
            {
                Destroy();
            }
        }

        public void Destroy()
        {
            if (CurrentBuildingState == BuildingState.Destroyed)
            {
                return;
            }
            CurrentHealth = 0;
            CurrentBuildingState = BuildingState.Destroyed;
            _mediator?.OnDestroyed();
            OnDestroyed?.Invoke(this, EventArgs.Empty);
        }

        public void Restore()
        {
            if (CurrentBuildingState != BuildingState.Destroyed)
            {
                return;
            }
            CurrentHealth = Health;
            CurrentShield = Shield;
            CurrentBuildingState = BuildingState.Normal;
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
