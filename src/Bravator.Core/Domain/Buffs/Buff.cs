/*
 * Wraps a buff definition together with the attribute upgrades of its linked perk, which units
 * apply when they read attributes.
 */
using System.Collections.Generic;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.Buffs
{
    public class Buff : IBuff
    {
        public Buff(BuffModel model, PerkModel perk)
        {
            Model = model;
            // Without a perk the upgrade list is empty, so the buff changes no attributes.
            Upgrades = perk?.Upgrades ?? new AttributeUpgradeModel[0];
        }

        public string Code => Model.Code;
        public string EffectPrefabName => Model.EffectPrefabName;
        public BuffModel Model { get; }
        public IReadOnlyList<AttributeUpgradeModel> Upgrades { get; }

        public static Buff Create(string buffCode, IGameDataManager gameDataManager)
        {
            // An unknown or null buff code yields null, while a missing perk still yields a buff.
            if (!gameDataManager.Buffs.TryGetItem(buffCode ?? string.Empty, out var model))
            {
                return null;
            }

            gameDataManager.Perks.TryGetItem(model.PerkCode ?? string.Empty, out var perk);
            return new Buff(model, perk);
        }
    }
}
