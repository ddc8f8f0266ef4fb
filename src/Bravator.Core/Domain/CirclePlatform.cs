/*
 * A circle on the map with a ring of relic slots and an optional perk. It becomes active only once
 * the circle has been created and every slot holds a relic. Both CreateCircle and InstallRelic
 * recheck this and raise OnCircleActiveStatusChanged only when the state flips.
 */
using System;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Relics;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain
{
    public class CirclePlatform : BaseEntity
    {
        private bool _isActive;

        public CirclePlatform(CircleModel model, Point location, PerkModel perkTemplateModel, int relicSlotCount)
        {
            Model = model;
            Location = location;
            PerkTemplateModel = perkTemplateModel;
            // Slots are spaced evenly on a circle of radius 0.5 around the point. With 4 slots
            // they sit at (X+0.5, Y), (X, Y+0.5), (X-0.5, Y) and (X, Y-0.5).
            RelicSlots = Enumerable.Range(0, relicSlotCount)
                .Select(i => new RelicSlot(new Vector2(location.X + 0.5f * (float)Math.Cos(2 * Math.PI * i / relicSlotCount), location.Y + 0.5f * (float)Math.Sin(2 * Math.PI * i / relicSlotCount))))
                .ToArray();
        }

        public event Action OnCircleCreated;
        public event Action OnCircleActiveStatusChanged;
        public event Action<Guid> OnRelicInstalledInSlot;

        public CircleModel Model { get; }
        public string TitleTranslation => Model.Code + "_title";
        public string CircleActiveImage => Model.Code + "_active";
        public string CircleInactiveImage => Model.Code + "_inactive";
        public PerkModel PerkTemplateModel { get; }
        /// <summary>
        /// Each read builds a new Perk from the template, or gives null when there is none.
        /// </summary>
        public Perk CirclePerk => PerkTemplateModel == null ? null : new Perk(PerkTemplateModel);
        public RelicSlot[] RelicSlots { get; }
        public bool CircleCreated { get; private set; }
        public int InstalledRelicsCount => RelicSlots.Count(x => x.Relic != null);
        public int ActiveRelicsCount => RelicSlots.Count(x => x.IsActive);
        /// <summary>
        /// With zero slots this is true, so creating the circle activates it at once.
        /// </summary>
        public bool AllRelicsInstalled => InstalledRelicsCount == RelicSlots.Length;
        public bool IsActive => _isActive;

        public int GetCirclePerkMultiplier()
        {
            // Never below 1: zero active relics yield 1, three yield 3.
            return Math.Max(1, ActiveRelicsCount);
        }

        public void CreateCircle()
        {
            if (CircleCreated)
            {
                return;
            }
            CircleCreated = true;
            OnCircleCreated?.Invoke();
            UpdateActive();
        }

        public bool InstallRelic(IRelic relic)
        {
            // Fills the first empty slot; returns false when all slots are taken.
            var slot = RelicSlots.FirstOrDefault(x => x.Relic == null);
            if (slot == null)
            {
                return false;
            }
            slot.Install(relic);
            OnRelicInstalledInSlot?.Invoke(slot.Id);
            UpdateActive();
            return true;
        }

        private void UpdateActive()
        {
            var active = CircleCreated && AllRelicsInstalled;
            if (active == _isActive)
            {
                return;
            }
            _isActive = active;
            OnCircleActiveStatusChanged?.Invoke();
        }
    }
}
