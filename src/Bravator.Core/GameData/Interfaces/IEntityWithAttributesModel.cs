/*
 * Models carrying a list of EntityAttributeModel entries; both BaseUnitModel and IBuildingModel
 * implement it.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.GameData.Interfaces
{
    public interface IEntityWithAttributesModel
    {
        List<EntityAttributeModel> Attributes { get; }
    }
}
