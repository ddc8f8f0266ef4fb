/*
 * Models a combat unit whose stats come from attribute values in its data model, adjusted by
 * active buffs. The constructor copies the base attributes into a dictionary and fixes Health,
 * Shield, BasicSpeed and Element once. Later reads such as AttackDamage or Defence go through
 * GetAttribute, which applies every buff upgrade on top. Each Tick refreshes fog, picks the
 * nearest enemy in range, and then either strikes it on a cooldown or moves, switching activity
 * and state. Damage and Heal adjust shield and health, and zero health runs Die, which clears the
 * target and buffs and notifies listeners and the events mediator.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Bravator.Core.Common;
using Bravator.Core.Domain.Buffs;
using Bravator.Core.Domain.Contracts;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Interfaces.Mediators;
using Bravator.Core.Domain.Units;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using UnityEngine;

namespace Bravator.Core.Domain
{
    public abstract class BaseUnit : BaseEntity, IUnit, IMovingEntity, IEntityWithStates, IEntityWithTarget, IDamageSource, IDamager, IFoggedEntity
    {
        private const float DefaultAttackRange = 1f;
        private const float DefaultAttackSpeed = 1f;

        /// <summary>
        /// Base values by attribute code, filled once from Data.Attributes; a repeated code keeps
        /// the last entry's value. Buffs never write here; GetAttribute applies them on read.
        /// </summary>
        private readonly Dictionary<AttributeEnum, float> _attributes = new Dictionary<AttributeEnum, float>();
        private readonly List<Buff> _buffs = new List<Buff>();
        private IUnitEventsMediator _eventsMediator;
        private IAttackTarget _target;
        private UnitActivity _activity = UnitActivity.Idle;
        /// <summary>
        /// Seconds until the next strike. Tick lowers it every frame, also while the unit is not
        /// fighting, so a unit that finds a target after idling strikes at once.
        /// </summary>
        private float _attackCooldown;
        private Vector3 _moveDirection;
        private IContract _contract;

        protected BaseUnit(BaseUnitModel data, Vector2 position, bool isOnPlayerSide)
        {
            Data = data;
            Position = position;
            IsOnPlayerSide = isOnPlayerSide;
            if (data.Attributes != null)
            {
                foreach (var attribute in data.Attributes)
                {
                    _attributes[attribute.AttributeCode] = attribute.BasicValue;
                }
            }

            // Health reads the Health attribute, falling back to MaxHealth and then 1. The int
            // cast truncates (9.7 gives 9), and the floor keeps it at least 1. Health, Shield,
            // BasicSpeed and Element are fixed here, so buffs added later do not change them.
            Health = Math.Max(1, (int)GetAttribute(AttributeEnum.Health, GetAttribute(AttributeEnum.MaxHealth, 1f)));
            CurrentHealth = Health;
            Shield = (int)GetAttribute(AttributeEnum.Shield, 0f);
            CurrentShield = Shield;
            BasicSpeed = GetAttribute(AttributeEnum.Speed, GetAttribute(AttributeEnum.MoveSpeed, 0f));
            Element = new Element(GetAttributeValue<ElementCode>(AttributeEnum.Element), 1);
            // CreateState is abstract, so the subclass override runs before the subclass
            // constructor body; it must not rely on fields that body sets.
            CurrentState = CreateState(UnitActivity.Idle);
        }

        public event EventHandler OnCurrentHealthChanged;
        public event EventHandler OnDestroyed;
        public event EventHandler OnRestored;
        public event EventHandler OnSpeedChanged;
        public event EventHandler OnAggressionModeChanged;
        public event EventHandler<StateChangedEventArgs> OnStateChanged;
        public event Action<IBuff> OnBuffAdded;
        public event Action<IBuff> OnBuffRemoved;
        public event ShieldRemovedEventHandler OnShieldRemoved;
        public event EventHandler<StrikeEventArgs> OnStrike;
        public event Action OnElementChanged;
        public event Action<bool> OnIsFoggedChanged;

        public BaseUnitModel Data { get; }
        public Vector2 Position { get; private set; }
        public override Point Location => new Point(Mathf.RoundToInt(Position.x), Mathf.RoundToInt(Position.y));
        public Vector2 AimPosition => Position;
        public bool IsOnPlayerSide { get; }
        public string Title => LocalizationDataManager.Translate(Data.TitleTranslation);
        public Element Element { get; }
        public AliveState AliveState { get; private set; } = AliveState.Alive;
        public int Health { get; }
        public int CurrentHealth { get; private set; }
        public int Shield { get; }
        public int CurrentShield { get; private set; }
        public bool HasShield => CurrentShield > 0;
        public float Defence => GetAttribute(AttributeEnum.Defence, 0f);
        public float AoeDefence => GetAttribute(AttributeEnum.AoeDefence, 0f);
        /// <summary>
        /// Tries Damage, then Attack, then BasicDamage, then 0. Each fallback is itself
        /// buff-adjusted, and Damage upgrades then apply on top of whichever value was found.
        /// </summary>
        public float AttackDamage => GetAttribute(AttributeEnum.Damage, GetAttribute(AttributeEnum.Attack, GetAttribute(AttributeEnum.BasicDamage, 0f)));
        public float DamageValue => AttackDamage;
        public float AttackRange => GetAttribute(AttributeEnum.AttackRange, GetAttribute(AttributeEnum.Range, DefaultAttackRange));
        public float AttackSpeed => GetAttribute(AttributeEnum.AttackSpeed, DefaultAttackSpeed);
        public float AttackRpm => AttackSpeed * 60f;
        public float Speed => BasicSpeed;
        public float BasicSpeed { get; }
        public bool ObstacleColliderIsActive => AliveState == AliveState.Alive;
        /// <summary>
        /// False from the moment Die starts (MarkedToDie) and once disposal begins, so Damage and
        /// Heal ignore dying, dead and disposed units.
        /// </summary>
        public bool CanBeAttacked => AliveState == AliveState.Alive && !IsDisposing;
        public bool CanBeHealed => CanBeAttacked && CurrentHealth < Health;
        public List<Perk> Perks { get; } = new List<Perk>();
        public ISquad Squad { get; protected set; }
        public string[] Tags => new[] { Data.UnitType.ToString() };
        public bool IsFogged { get; private set; }
        public IState CurrentState { get; private set; }
        public abstract StateSet StateSet { get; }
        public IAttackTarget Target => _target;
        public bool InAggressionMode => _target != null;
        public UnitActivity Activity => _activity;
        public IAttackTarget LastDamageSender { get; private set; }

        protected abstract IState CreateState(UnitActivity activity);

        /// <summary>
        /// Enum types are parsed case-insensitively from the data model's BasicEnumValue. This
        /// ignores buffs and yields default when the entry or its text is missing or unparsable.
        /// Other types take the buff-adjusted float from GetAttribute (0 when absent) and convert
        /// it with the invariant culture; converting to int rounds rather than truncates.
        /// </summary>
        public T GetAttributeValue<T>(AttributeEnum attribute)
        {
            var type = typeof(T);
            if (type.IsEnum)
            {
                var text = Data.Attributes?.Find(x => x.AttributeCode == attribute)?.BasicEnumValue;
                return !string.IsNullOrEmpty(text) && Enum.TryParse(type, text, true, out var value) ? (T)value : default;
            }

            return (T)Convert.ChangeType(GetAttribute(attribute, 0f), type, CultureInfo.InvariantCulture);
        }

        public IContract GetContract() => _contract;

        /// <summary>
        /// Stores the contract and tells the mediator to show or remove the flag; with no mediator
        /// set, only the field changes.
        /// </summary>
        public void SetContract(IContract contract)
        {
            _contract = contract;
            if (contract != null)
            {
                _eventsMediator?.BecomeContractFlagCarrier();
            }
            else
            {
                _eventsMediator?.RemoveContractFlag();
            }
        }

        /// <summary>
        /// Reads the unbuffed base value straight from the data model, or default when the
        /// attribute is absent.
        /// </summary>
        public T GetAttributeBasicValue<T>(AttributeEnum attribute)
        {
            var basic = Data.Attributes?.Find(x => x.AttributeCode == attribute);
            return basic == null ? default : (T)Convert.ChangeType(basic.BasicValue, typeof(T), CultureInfo.InvariantCulture);
        }

        public T GetAttributeCurrentValue<T>(AttributeEnum attribute) => GetAttributeValue<T>(attribute);

        /// <summary>
        /// True when the data has no such attribute, or when the buffed value is within float
        /// tolerance of the base, meaning buffs leave it unchanged.
        /// </summary>
        public bool IsValueDefault(AttributeEnum attribute)
        {
            var basic = Data.Attributes?.Find(x => x.AttributeCode == attribute);
            return basic == null || Mathf.Approximately(basic.BasicValue, GetAttribute(attribute, 0f));
        }

        public void SetEventsMediator(IUnitEventsMediator eventsMediator)
        {
            _eventsMediator = eventsMediator;
        }

        /// <summary>
        /// Maps world coordinates to map coordinates: world z becomes Position.x and world x
        /// becomes Position.y. Tick's movement step uses the same swap.
        /// </summary>
        public void UpdatePosition(Vector3 worldPosition)
        {
            Position = new Vector2(worldPosition.z, worldPosition.x);
        }

        public bool TryGetMoveMapDirection(out Vector3 direction)
        {
            direction = _moveDirection;
            // Reports the stored direction only while the unit is alive, moving and has a non-zero
            // direction, so callers never get a direction left over from fighting or death.
            return AliveState == AliveState.Alive && _activity == UnitActivity.Moving && direction != Vector3.zero;
        }

        public void Damage(IDamageInfo damageInfo)
        {
            if (!CanBeAttacked)
            {
                return;
            }

            // Recorded before any reduction, even when the shield later absorbs the whole hit.
            LastDamageSender = damageInfo.DamageSource;
            // 100 means neutral. The element table returns a percentage for the attacker's element
            // and level against this unit's element.
            var multiplier = 100f;
            var powers = GameDataManager.Instance?.ElementPowers;
            if (powers != null && damageInfo.Element != null)
            {
                multiplier = powers.GetDamageMultiplier(damageInfo.Element.Code, damageInfo.Element.Level, Element.Code);
            }

            // TrueDamageInfo skips defence; area damage uses AoeDefence, and other types use
            // Defence.
            var defence = damageInfo is TrueDamageInfo ? 0f : damageInfo.DamageType == DamageType.Area ? AoeDefence : Defence;
            // Example: 20 damage at 150 percent against defence 5 gives 30 - 5 = 25. Any result
            // below 1 is raised to 1, so every accepted hit deals at least 1.
            var damage = Mathf.Max(1, Mathf.RoundToInt(damageInfo.Damage * multiplier / 100f - defence));
            // The shield absorbs first. With shield 10 and damage 25, the shield drops to 0,
            // OnShieldRemoved fires, and 15 reaches health.
            if (CurrentShield > 0)
            {
                var absorbed = Math.Min(CurrentShield, damage);
                CurrentShield -= absorbed;
                damage -= absorbed;
                if (CurrentShield == 0)
                {
                    OnShieldRemoved?.Invoke();
                }
            }

            // A hit the shield absorbs fully stops here, without a health event.
            if (damage <= 0)
            {
                return;
            }

            CurrentHealth = Math.Max(0, CurrentHealth - damage);
            OnCurrentHealthChanged?.Invoke(this, EventArgs.Empty);
            if (CurrentHealth == 0)
            {
                Die();
            }
        }

        public void Heal(IHealInfo healInfo)
        {
            if (!CanBeHealed)
            {
                return;
            }

            // The heal amount is rounded and raised to at least 1, then health is capped at the
            // maximum: 0.4 heals 1, and 50 at 95 of 100 heals 5.
            CurrentHealth = Math.Min(Health, CurrentHealth + Mathf.Max(1, Mathf.RoundToInt(healInfo.Heal)));
            OnCurrentHealthChanged?.Invoke(this, EventArgs.Empty);
            _eventsMediator?.OnHealed();
        }

        public void AddBuff(Buff buff)
        {
            // Rejects buffs on dying or dead units. The same buff can be added more than once and
            // then counts twice in GetAttribute.
            if (buff == null || AliveState != AliveState.Alive)
            {
                return;
            }

            _buffs.Add(buff);
            OnBuffAdded?.Invoke(buff);
        }

        public void UpdateFog(bool isFogged)
        {
            // Raises OnIsFoggedChanged only on a real change, so the per-frame calls from Tick
            // stay silent.
            if (IsFogged == isFogged)
            {
                return;
            }

            IsFogged = isFogged;
            OnIsFoggedChanged?.Invoke(isFogged);
        }

        public void Kill()
        {
            if (AliveState != AliveState.Alive)
            {
                return;
            }

            CurrentHealth = 0;
            OnCurrentHealthChanged?.Invoke(this, EventArgs.Empty);
            Die();
        }

        public virtual void Tick(float deltaTime, UnitWorld world)
        {
            if (AliveState != AliveState.Alive || IsDisposing)
            {
                return;
            }

            // Fog is optional; without a fog service, IsFogged keeps its last value.
            if (world.FogService != null)
            {
                UpdateFog(world.FogService.PointIsFog(Location));
            }

            _attackCooldown -= deltaTime;
            // A null result clears the target and ends aggression mode through SetTarget.
            var target = world.DamageService.FindNearestEnemy(this, AttackRange);
            SetTarget(target);
            // Units with zero attack damage ignore targets and keep moving or idling.
            if (target != null && AttackDamage > 0)
            {
                SetActivity(UnitActivity.Fighting);
                _moveDirection = Vector3.zero;
                if (_attackCooldown <= 0f)
                {
                    // The cooldown is one over attack speed: speed 2 gives 0.5 seconds. The 0.01
                    // floor turns a zero speed into 100 seconds instead of a division by zero.
                    _attackCooldown = 1f / Mathf.Max(0.01f, AttackSpeed);
                    var damageInfo = new DamageInfo(this, AttackDamage, DamageType.Missile, Element, 0f, target.AimPosition);
                    // OnStrike fires before the damage service applies the hit, so listeners see
                    // the target before the hit lands.
                    OnStrike?.Invoke(this, new StrikeEventArgs(damageInfo, target));
                    world.DamageService.Strike(target, damageInfo);
                }

                return;
            }

            if (Speed > 0 && TryFindMoveDirection(world, out var direction))
            {
                _moveDirection = direction;
                SetActivity(UnitActivity.Moving);
                // The step is Speed times deltaTime along the direction, with its z and x mapped
                // to Position x and y as in UpdatePosition.
                Position += new Vector2(direction.z, direction.x) * (Speed * deltaTime);
                _eventsMediator?.OnLocationChanged(Location);
            }
            else
            {
                _moveDirection = Vector3.zero;
                SetActivity(UnitActivity.Idle);
            }
        }

        protected virtual bool TryFindMoveDirection(UnitWorld world, out Vector3 direction)
        {
            // By default a unit never moves; subclasses override this to supply a world direction.
            direction = Vector3.zero;
            return false;
        }

        protected void SetActivity(UnitActivity activity)
        {
            // A new state object is created only when the activity actually changes, so repeated
            // calls each frame do not restart the state.
            if (_activity == activity)
            {
                return;
            }

            _activity = activity;
            ChangeState(CreateState(activity));
        }

        protected void ChangeState(IState newState)
        {
            var oldState = CurrentState;
            CurrentState = newState;
            OnStateChanged?.Invoke(this, new StateChangedEventArgs(newState, oldState));
        }

        /// <summary>
        /// Starts from the base value or defaultValue and applies each matching upgrade of each
        /// buff in order, percent first and then flat. Example: 10 with +20% and +5 gives 17, and a
        /// further +10% gives 18.7. Upgrades compound, so their order changes the result.
        /// </summary>
        protected float GetAttribute(AttributeEnum attribute, float defaultValue)
        {
            var value = _attributes.TryGetValue(attribute, out var basic) ? basic : defaultValue;
            foreach (var buff in _buffs)
            {
                foreach (var upgrade in buff.Upgrades)
                {
                    if (upgrade.AttributeCode == attribute)
                    {
                        value = value * (1f + (upgrade.AddPercent ?? 0f) / 100f) + (upgrade.AddFlat ?? 0f);
                    }
                }
            }

            return value;
        }

        private void SetTarget(IAttackTarget target)
        {
            // Aggression events fire only when the target goes between null and non-null, not when
            // one enemy replaces another.
            if (_target == target)
            {
                return;
            }

            var wasAggressive = InAggressionMode;
            _target = target;
            if (wasAggressive != InAggressionMode)
            {
                OnAggressionModeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void Die()
        {
            SetTarget(null);
            _moveDirection = Vector3.zero;
            // AliveState stays MarkedToDie while buffs are removed and death events fire, so
            // handlers already see CanBeAttacked as false. It becomes Dead only after all
            // listeners have run. The loop walks a copy, so buffs can be removed from the list
            // inside it.
            AliveState = AliveState.MarkedToDie;
            foreach (var buff in _buffs.ToArray())
            {
                _buffs.Remove(buff);
                OnBuffRemoved?.Invoke(buff);
            }

            OnDestroyed?.Invoke(this, EventArgs.Empty);
            _eventsMediator?.OnDestroyed();
            AliveState = AliveState.Dead;
        }

        protected override void Disposed()
        {
            base.Disposed();
            // Runs once per unit, since Dispose calls this hook only the first time.
            _eventsMediator?.OnDisposed();
        }
    }
}
