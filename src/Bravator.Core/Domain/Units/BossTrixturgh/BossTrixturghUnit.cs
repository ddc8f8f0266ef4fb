using System;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Units.BaseBoss;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Units.BossTrixturgh
{
    public class BossTrixturghUnit : RegularBossUnit
    {
        public BossTrixturghUnit(BaseUnitModel data, BravatorBossModel bossModel, Vector2 position) : base(data, bossModel, position)
        {
        }

        public event EventHandler<CardStolenEventArgs> OnCardStolen;
    }
}
