/*
 * A tower building whose attack settings come from its TowerModel's base attributes. It tracks
 * aggression mode with a change event, adds its castle's rune perks to its upgrade perks, forwards
 * strikes to its view mediator, and can swap to another tower model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Interfaces.Mediators;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.Buildings.TowerBuilding
{
    public class Tower : BaseBuilding
    {
        private bool _inAggressionMode;

        public Tower(TowerModel towerModel, Point location, TileBuilding tileBuilding) : base(towerModel, location, tileBuilding)
        {
        }

        public event EventHandler OnAggressionModeChanged;

        public override EntityType EntityType => EntityType.Building;
        public Castle Castle { get; set; }
        public override Enums.BuildingState CurrentBuildingState => IsDestroyed ? Enums.BuildingState.Destroyed : Enums.BuildingState.Active;
        public Corner Corner { get; set; }
        /// <summary>
        /// The cast throws if the base model is not a TowerModel.
        /// </summary>
        public new TowerModel BuildingModel => (TowerModel)base.BuildingModel;
        public TowerModel TowerModel => BuildingModel;
        /// <summary>
        /// Both read unbuffed base attributes anew on each access; the element level is always 1.
        /// </summary>
        public DamageType DamageType => GetAttributeBasicValue<DamageType>(AttributeEnum.DamageType);
        public Element Element => new Element(GetAttributeBasicValue<ElementCode>(AttributeEnum.Element), 1);

        public bool InAggressionMode
        {
            get => _inAggressionMode;
            set
            {
                // The event fires only on an actual change, so setting the same value each frame
                // stays silent.
                if (_inAggressionMode == value)
                {
                    return;
                }
                _inAggressionMode = value;
                OnAggressionModeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        // The runes put on its castle upgrade the tower.
        protected override IEnumerable<Perk> UpgradePerks => Castle == null ? base.UpgradePerks : base.UpgradePerks.Concat(Castle.RunePerks);

        public bool CanBeReplaced(string towerCode)
        {
            // A tower can be replaced only by a different model, and only while it is alive.
            return TowerModel.Code != towerCode && AliveState == Enums.AliveState.Alive;
        }

        // Its view shows the shot: the arrow or the ray to the target, and the shot's sound.
        public void ShowStrike(IAttackTarget target, IArrowDamageInfo damageInfo)
        {
            (Mediator as ITowerEventMediator)?.OnStrike(target, damageInfo);
        }

        public void ChangeModel(TowerModel towerModel)
        {
            ChangeBuildingModel(towerModel);
        }
    }
}
