/*
 * A building that holds a relic, a collectable wonder and an optional contract, and tracks both
 * fog and a relic state. The constructor creates the relic, which points back at this building.
 * State starts as Disactivated and becomes Destroyed through a handler on OnDestroyed. State and
 * fog each raise their event only on a real change.
 */
using System;
using Bravator.Core.Common;
using Bravator.Core.Domain.Contracts;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Wonders;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;

namespace Bravator.Core.Domain.Relics
{
    public class RelicBuilding : BaseBuilding, IContractTarget, IFoggedEntity
    {
        private RelicBuildingState _state = RelicBuildingState.Disactivated;

        public RelicBuilding(IBuildingModel buildingModel, Point location, ElementCode element, ICollectableWonder collectableWonder)
            : base(buildingModel, location, null)
        {
            CollectableWonder = collectableWonder;
            // If the model is not an IBuildingModel<string>, or its code is null, the relic's keys
            // are built from "relic".
            Relic = new Relic((buildingModel as IBuildingModel<string>)?.Code ?? "relic", element, this);
            OnDestroyed += (_, _) => State = RelicBuildingState.Destroyed;
        }

        public event Action OnStateChanged;

        public IRelic Relic { get; }
        public ICollectableWonder CollectableWonder { get; }
        public IContract Contract { get; set; }

        public RelicBuildingState State
        {
            get => _state;
            set
            {
                // Assigning the current state again raises no OnStateChanged.
                if (_state == value)
                {
                    return;
                }
                _state = value;
                OnStateChanged?.Invoke();
            }
        }

        public event Action<bool> OnIsFoggedChanged;

        public bool IsFogged { get; private set; } = true;

        /// <summary>
        /// Repeating the current fog state raises no OnIsFoggedChanged.
        /// </summary>
        public void UpdateFog(bool isFogged)
        {
            if (IsFogged == isFogged)
            {
                return;
            }

            IsFogged = isFogged;
            OnIsFoggedChanged?.Invoke(isFogged);
        }

        public IContract GetContract()
        {
            return Contract;
        }
    }
}
