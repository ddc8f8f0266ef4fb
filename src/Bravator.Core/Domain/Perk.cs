/*
 * Wraps a perk model with a freshly generated identifier, so two perks built from the same model
 * stay distinct. All other properties read through to the model.
 */
using System;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain
{
    public class Perk
    {
        public Perk(PerkModel model)
        {
            Model = model;
            Id = Guid.NewGuid();
        }

        public PerkModel Model { get; }
        public Guid Id { get; }
        public string Code => Model.Code;
        public string TitleTranslation => Model.TitleTranslation;
        public string DescriptionTranslation => Model.DescriptionTranslation;
        public string Image => Model.Image;
        public bool IsHidden => Model.IsHidden;
        public PerkCategory PerkCategory => Model.PerkCategory;
    }
}
