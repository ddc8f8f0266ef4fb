/*
 * Names a building model by its string code when the model has one, and by its title translation
 * otherwise.
 */
using Bravator.Core.GameData.Interfaces;

namespace Bravator.Core.Domain
{
    public static class BuildingModelExtensions
    {
        public static string GetBuildingCodeString(this IBuildingModel buildingModel)
        {
            // A null model gives null, and so does a string-coded model whose Code and title are
            // both null.
            return (buildingModel as IBuildingModel<string>)?.Code ?? buildingModel?.TitleTranslation;
        }
    }
}
