/*
 * A building that carries an attack wonder and may hold a contract. It also tracks whether it is
 * fogged, starting fogged and raising an event only when that state actually changes.
 */
using System;
using Bravator.Core.Common;
using Bravator.Core.Domain.Contracts;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Wonders;
using Bravator.Core.GameData.Interfaces;

namespace Bravator.Core.Domain
{
    public class MonstersLairBuilding : BaseBuilding, IContractTarget, IFoggedEntity
    {
        public MonstersLairBuilding(IBuildingModel buildingModel, Point location, IAttackWonder attackWonder) : base(buildingModel, location, null)
        {
            AttackWonder = attackWonder;
        }

        public IAttackWonder AttackWonder { get; }
        public IContract Contract { get; set; }

        public event Action<bool> OnIsFoggedChanged;

        public bool IsFogged { get; private set; } = true;

        public void UpdateFog(bool isFogged)
        {
            // Returning early on an unchanged value keeps OnIsFoggedChanged from firing for
            // repeated updates with the same state.
            if (IsFogged == isFogged)
            {
                return;
            }

            IsFogged = isFogged;
            OnIsFoggedChanged?.Invoke(isFogged);
        }

        /// <summary>
        /// Returns the same object as the Contract property, which is null until one is assigned.
        /// </summary>
        public IContract GetContract()
        {
            return Contract;
        }
    }
}
