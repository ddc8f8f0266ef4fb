/*
 * A player camp on the mission map that holds units, one rune slot, and optional weapon, commander
 * and dictate codes, reading attributes from the model's unit data. Moving goes through
 * GetMoveLocations, which offers each adjacent non-neutral tile at MovePrice. TryMove then checks
 * the target against that list, pays gold through GoldService and reports the move to the
 * messenger. Setting weapon or commander or adding a rune raises OnModelChanged, while the dictate
 * has its own event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.GameData.Enums;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Services;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.Camps
{
    public class Camp : BaseEntity, IWarriorCamp, IMovableCamp, ISquad, IEntityWithPerks
    {
        /// <summary>
        /// MaxUnitsCount and GetMoveLocations read these constants; there is no per-instance
        /// override.
        /// </summary>
        public const int DefaultMaxUnitsCount = 3;
        public const int DefaultMoveRange = 1;

        private readonly IMissionDataManager _missionDataManager;
        private readonly GoldService _goldService;
        private readonly MissionMessenger _messenger;
        private readonly List<IUnit> _units = new List<IUnit>();
        private string _dictateCode;

        public Camp(CampModel model, Point location, IMissionDataManager missionDataManager, GoldService goldService, MissionMessenger messenger)
        {
            Model = model;
            Location = location;
            _missionDataManager = missionDataManager;
            _goldService = goldService;
            _messenger = messenger;
        }

        public event Action OnDictateChanged;
        public event EventHandler OnModelChanged;

        public CampModel Model { get; private set; }
        /// <summary>
        /// Falls back to the model code when the model has no unit data or the unit data has no
        /// translation.
        /// </summary>
        public string TitleTranslation => Model.UnitData?.TitleTranslation ?? Model.Code;
        public string Prefab => Model.Code;
        public ISquad Squad => this;
        public IReadOnlyList<IUnit> Units => _units;
        public IEnumerable<IAttackTarget> Aims => Enumerable.Empty<IAttackTarget>();
        public List<Perk> RunePerks { get; } = new List<Perk>();
        public List<Perk> Perks { get; } = new List<Perk>();
        public int RuneSlotCount => 1;
        public int MaxUnitsCount => DefaultMaxUnitsCount;
        /// <summary>
        /// Counts only units whose AliveState is Alive, whereas Units returns every added unit.
        /// </summary>
        public int WarriorsCount => _units.Count(x => x.AliveState == Enums.AliveState.Alive);
        public int MovePrice { get; set; } = 1;
        /// <summary>
        /// Recomputes the move locations on every read, so it follows the current tile map and
        /// location.
        /// </summary>
        public bool CanMove => GetMoveLocations().Length > 0;
        public string WeaponCode { get; private set; }
        public string DictateCode => _dictateCode;
        public string CommanderCode { get; private set; }
        public bool CanChangeWeapon => true;
        public bool CanChangeDictate => true;
        public bool CanChangeCommander => true;
        /// <summary>
        /// Builds the flagpole prefab name from the dictate code, or gives null when no dictate is
        /// set.
        /// </summary>
        public string DictateFlagpolePrefab => string.IsNullOrEmpty(_dictateCode) ? null : "flagpole_" + _dictateCode;

        public void AddUnit(IUnit unit)
        {
            _units.Add(unit);
        }

        public void SetDictate(string dictateCode)
        {
            _dictateCode = dictateCode;
            OnDictateChanged?.Invoke();
        }

        public void SetWeapon(string weaponCode)
        {
            WeaponCode = weaponCode;
            OnModelChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetCommander(string commanderCode)
        {
            CommanderCode = commanderCode;
            OnModelChanged?.Invoke(this, EventArgs.Empty);
        }

        public T GetAttributeValue<T>(AttributeEnum code)
        {
            return AttributeHelper.GetValue<T>(Model.UnitData?.Attributes, code);
        }

        public T GetAttributeBasicValue<T>(AttributeEnum code)
        {
            return AttributeHelper.GetValue<T>(Model.UnitData?.Attributes, code);
        }

        public T GetAttributeCurrentValue<T>(AttributeEnum code)
        {
            return AttributeHelper.GetValue<T>(Model.UnitData?.Attributes, code);
        }

        public bool IsValueDefault(AttributeEnum code)
        {
            return AttributeHelper.IsDefault(Model.UnitData?.Attributes, code);
        }

        /// <summary>
        /// A rune can be added only while the single slot is free and the code exists in the global
        /// rune data.
        /// </summary>
        public bool CanAddRune(string runeCode)
        {
            return RunePerks.Count < RuneSlotCount && GameDataManager.Instance.Runes.HasItem(runeCode);
        }

        public void AddRune(string runeCode)
        {
            if (!CanAddRune(runeCode))
            {
                return;
            }
            var rune = GameDataManager.Instance.Runes.GetItem(runeCode);
            // The rune's perk model is wrapped in a new Perk and appended to RunePerks.
            RunePerks.Add(new Perk(GameDataManager.Instance.Perks.GetItem(rune.PerkCode)));
            OnModelChanged?.Invoke(this, EventArgs.Empty);
        }

        public CampMoveLocation[] GetMoveLocations()
        {
            // Takes the points within range 1 of the camp, keeps those that are known tiles and
            // not neutral, and prices each at the current MovePrice.
            return Location.GetSquareRangeHashSet(DefaultMoveRange, false)
                .Where(x => _missionDataManager.Tiles.TryGetValue(x, out var tile) && !tile.IsNeutral)
                .Select(x => new CampMoveLocation(this, x, MovePrice))
                .ToArray();
        }

        public bool TryMove(Point location)
        {
            // The target must be one of the current move locations; otherwise, or if GoldService
            // cannot pay, false is returned. Location changes only after payment succeeds.
            var moveLocation = GetMoveLocations().FirstOrDefault(x => x.Location == location);
            if (moveLocation == null || !_goldService.Pay(moveLocation.Price))
            {
                return false;
            }
            Location = location;
            _messenger.CampMoved(this);
            return true;
        }
    }
}
