/*
 * A building that carries a collectable wonder and a contract that can be assigned, and is hidden
 * by fog from the start.
 */
using System;
using Bravator.Core.Common;
using Bravator.Core.Domain.Contracts;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Wonders;
using Bravator.Core.GameData.Interfaces;

namespace Bravator.Core.Domain
{
    public class TreasureBuilding : BaseBuilding, IContractTarget, IFoggedEntity
    {
        public TreasureBuilding(IBuildingModel buildingModel, Point location, ICollectableWonder collectableWonder) : base(buildingModel, location, null)
        {
            CollectableWonder = collectableWonder;
        }

        public ICollectableWonder CollectableWonder { get; }
        public IContract Contract { get; set; }
        public string Title => BuildingModel.TitleTranslation;

        public event Action<bool> OnIsFoggedChanged;

        public bool IsFogged { get; private set; } = true;

        public void UpdateFog(bool isFogged)
        {
            // The event fires only on a real change, so repeated updates with the same value stay
            // silent; because IsFogged starts true, the first update to false fires.
            if (IsFogged == isFogged)
            {
                return;
            }

            IsFogged = isFogged;
            OnIsFoggedChanged?.Invoke(isFogged);
        }

        /// <summary>
        /// Returns the same value as the Contract property, which is null until it is set.
        /// </summary>
        public IContract GetContract()
        {
            return Contract;
        }
    }
}
