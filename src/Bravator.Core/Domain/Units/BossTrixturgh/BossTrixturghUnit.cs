using System;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Services;
using Bravator.Core.Domain.Units.BaseBoss;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Units.BossTrixturgh
{
    public class BossTrixturghUnit : RegularBossUnit
    {
        public BossTrixturghUnit(BaseUnitModel data, BravatorBossModel bossModel, Vector2 position, PlayerDeckService playerDeckService)
            : base(data, bossModel, position)
        {
            // Each time it lands, the thief steals a card from the player's hand for the rest of the mission.
            OnStateChanged += (sender, args) =>
            {
                if (args.State is UnitState<RegularBossStateCode> { Code: RegularBossStateCode.Attack } && playerDeckService.StealCard() is Guid card)
                {
                    OnCardStolen?.Invoke(this, new CardStolenEventArgs(card));
                }
            };
        }

        public event EventHandler<CardStolenEventArgs> OnCardStolen;

        // Its view knows the preparing and landing phases as StartPreparing and Attack.
        protected override IState CreateState(UnitActivity activity)
        {
            var code = ((UnitState<RegularBossStateCode>)base.CreateState(activity)).Code;
            return new UnitState<RegularBossStateCode>(code == RegularBossStateCode.Preparing ? RegularBossStateCode.StartPreparing
                : code == RegularBossStateCode.Attacking ? RegularBossStateCode.Attack : code);
        }
    }
}
